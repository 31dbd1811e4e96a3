using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses.Dimensions;
using PriraTor.AlignmentObjects.HelperClasses.Location;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.Properties;
using ScanPackHelper;
using System;
using System.ComponentModel;
using System.Drawing;

namespace PriraTor.AlignmentObjects.HelperClasses.SpatialRegion
{
    [Serializable]
    public class SpatialRegion2d : ISpatialRegion
    {
        #region Members
        private Location2d _centerLocation;
        private Size2d _size;

        [field: NonSerialized]
        public event EventHandler RotationChanged;

        private double _rZ;
        private bool _rotationAllowed;
        #endregion

        #region Properties
        [TypeConverter(typeof(LocationConverter))]
        [DisplayNameLocalizedML(typeof(Resources), "Center")]
        public Location2d CenterLocation
        {
            get
            {
                return _centerLocation;
            }

            set
            {
                _centerLocation = value;
            }
        }

        [TypeConverter(typeof(CommonDataConverter))]
        [DisplayNameLocalizedML(typeof(Resources), "Size")]
        public Size2d Size
        {
            get
            {
                return _size;
            }

            set
            {
                _size = value;
            }
        }

        [DisplayNameLocalizedML(typeof(Resources), "AngleRz")]
        public double AngleRz
        {
            get
            {
                return _rZ;
            }

            set
            {
                //_rotationAllowed is set in construction and is constant 
                if (_rotationAllowed == false)
                {
                    throw new InvalidOperationException(Resources.RotationNotAllowed);
                }
                else
                {
                    _rZ = Math.Round(value, 2);
                    RotationChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public bool RotationAllowed
        {
            get
            {
                return _rotationAllowed;
            }
        }
        #endregion

        public SpatialRegion2d(Location2d centerLocation, Size2d size, bool rotationAllowed)
        {
            NullCheckHelper.ThrowIfNullArg(centerLocation);
            NullCheckHelper.ThrowIfNullArg(size);

            CenterLocation = centerLocation;
            Size = size;

            _rZ = 0.0d;
            _rotationAllowed = rotationAllowed;
        }

        /// <summary>
        /// Returns an array containing the four corner points of the spatial region represented by this instance.
        /// </summary>
        /// <returns>An array of <see cref="Point2d"/> objects representing the corners in the standard model space(not relative to CenterLocation), 
        /// including their AngleRz parameter and reference offset transformation.</returns>
        public Point2d[] GetCorners()
        {            
            Point2d[] corners = new Point2d[]
            {
               new Point2d(-Size.Width/2, Size.Height/2),
               new Point2d(Size.Width/2, Size.Height/2),
               new Point2d(Size.Width/2,-Size.Height/2),
               new Point2d(-Size.Width/2, -Size.Height/2)
            };            

            //Apply Xform
            Xform_3d_type trnf = GetRegionAsTransformationMatrix();

            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = corners[i].GetTransformedPoint(trnf);
            }

            return corners;            
        }

        /// <summary>
        /// Gets the transformation matrix representing the spatial region in the XY plane that includes the reference offset.
        /// </summary>
        /// <returns>An <see cref="Xform_3d_type"/> structure representing the region's transformation matrix.</returns>
        public Xform_3d_type GetRegionAsTransformationMatrix()
        {
            Xform_3d_type trnf = GetAngleAsTransform();
            trnf.Dx = (float)CenterLocation.Point.X;
            trnf.Dy = (float)CenterLocation.Point.Y;
            // Apply reference offset
            if (CenterLocation.UseReferenceOffset)
            {
                
                if (!Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[CenterLocation.ReferenceOffset].TryWaitAndGetValue(out var offset, -1))
                {
                    return trnf;
                }

                Xform_3d_type offsetTrnf = new Xform_3d_type();
                ScanPackLib.spk_mult_xform(ref offset, ref trnf, ref offsetTrnf);

                return offsetTrnf;
            }

            return trnf;
        }

        /// <summary>
        /// Get the transform of the angle.
        /// </summary>
        /// <returns>The transform containing <see cref="Xform_3d_type.Em00"/>
        /// and <see cref="Xform_3d_type.Em01"/></returns>
        private Xform_3d_type GetAngleAsTransform()
        {
            Xform_3d_type offsetTrnf = new Xform_3d_type();            
            ScanPackLib.spk_eul_2_xform_zyx((float)(this.AngleRz * (Math.PI / 180.0)), 0, 0, ref offsetTrnf);
            return offsetTrnf;
        }

        /// <summary>
        /// Gets the axis-aligned bounding box (AABB) of the spatial region.
        /// </summary>
        /// <returns>A <see cref="RectangleF"/> representing the minimum and maximum x/y coordinates of the region.</returns>
        public RectangleF GetAabbBoundingBox()
        {
            Point2d[] corners = this.GetCorners();

            double minX = corners[0].X;
            double maxX = corners[0].X;
            double minY = corners[0].Y;
            double maxY = corners[0].Y;

            for (int i = 0; i < corners.Length; i++)
            {
                if (corners[i].X < minX) minX = corners[i].X;
                if (corners[i].X > maxX) maxX = corners[i].X;
                if (corners[i].Y < minY) minY = corners[i].Y;
                if (corners[i].Y > maxY) maxY = corners[i].Y;
            }

            float rectX = (float)minX;
            float rectY = (float)maxY;
            float rectWidth = (float)(maxX - minX);
            float rectHeight = (float)(maxY - minY);

            return new RectangleF(rectX, rectY, rectWidth, rectHeight);
        }

        #region ISpatialRegion Implementation

        IPoint[] ISpatialRegion.GetBounds()
        {
            return GetCorners();
        }

        ILocation ISpatialRegion.GetCenterLocation()
        {
            return this.CenterLocation;
        }

        ISize ISpatialRegion.GetSize()
        {
            return this.Size;
        }

        #endregion
    }
}
