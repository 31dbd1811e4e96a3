using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.HelperClasses.ReferenceOffset;
using PriraTor.AlignmentObjects.UIControls;
using PriraTor.AlignmentObjects.UITypeEditors;
using PriraTor.EVRARIACommon;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.Location
{
    /// <summary>
    /// Represents a location that can be optionally transformed by a reference offset.
    /// </summary>
    [Serializable]
    public abstract class LocationBase<TPoint> : EVRARIACommonBase, ILocation where TPoint : class, IPoint
    {
        private TPoint _point;
        private ReferenceOffsetWrapper _referenceOffsetWrapper;

        /// <summary>
        /// Gets the number of location dimensions.
        /// </summary>
        [Browsable(false)]
        public abstract int Dimensions { get; }

        /// <summary>
        /// Creates a point instance from transformed point coordinates.
        /// </summary>
        /// <param name="offsetPointXform">Transformed offset point.</param>
        /// <returns>Created point instance.</returns>
        protected abstract TPoint CreatePoint(Xform_3d_type offsetPointXform);

        /// <summary>
        /// Gets or sets whether the reference offset transformation should be used.
        /// </summary>
        [XmlIgnore]
        [DisplayNameLocalizedML(typeof(Properties.Resources), ("UseReferenceOffset"))]
        public bool UseReferenceOffset
        {
            get
            {
                ThrowIfDisposed();
                return _referenceOffsetWrapper.UseReferenceOffset;
            }
            set
            {
                _referenceOffsetWrapper.UseReferenceOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the reference offset transform index.
        /// </summary>
        [TypeConverter(typeof(TransformsConverter))]
        [Editor(typeof(UITypeEditors.TransformsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), ("ReferenceOffset"))]
        public int ReferenceOffset
        {
            get
            {
                ThrowIfDisposed();
                return _referenceOffsetWrapper.ReferenceOffset;
            }
            set
            {
                _referenceOffsetWrapper.ReferenceOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the raw point value before transformation.
        /// </summary>
        [XmlIgnore]
        [Editor(typeof(UIControls.LocationSelectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(CommonDataConverter))]
        public TPoint Point
        {
            get
            {
                ThrowIfDisposed();
                return _point;
            }
            set
            {
                _point = value;
            }
        }

        /// <summary>
        /// Gets the point after optional reference offset transformation is applied.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public TPoint EffectivePoint
        {
            get
            {
                ThrowIfDisposed();
                return CalculateEffectivePoint();
            }
        }

        /// <summary>
        /// Gets the effective rotation angle, in degrees.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public float EffectiveRotation
        {
            get
            {
                ThrowIfDisposed();
                return CalculateEffectiveRotation();
            }
        }

        /// <summary>
        /// Gets the combined transformation matrix for the location.
        /// </summary>
        [Browsable(false)]
        public Xform_3d_type TransformationMatrix
        {
            get
            {
                return CalculateTransformationMatrix();
            }
        }

        #region Constructor Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationBase{TPoint}"/> class.
        /// </summary>
        /// <param name="useReferenceLocation">Indicates whether the location is built from a reference location.</param>
        /// <param name="referenceOffset">Reference offset transform index.</param>
        /// <param name="initialPoint">Initial location point.</param>
        internal LocationBase(bool useReferenceLocation, int referenceOffset, TPoint initialPoint)
        {
            NullCheckHelper.ThrowIfNullArg(referenceOffset);
            NullCheckHelper.ThrowIfNullArg(initialPoint);

            Point = initialPoint;
            _referenceOffsetWrapper = new ReferenceOffsetWrapper(referenceOffset, useReferenceLocation);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Calculates the effective rotation angle, in degrees.
        /// </summary>
        /// <returns>Rotation in degrees.</returns>
        private float CalculateEffectiveRotation()
        {
            ThrowIfDisposed();
            if (UseReferenceOffset)
            {
                float heading = 0;
                float pitch = 0;
                float bank = 0;
                Xform_3d_type referenceOffsetTransform;
                if (!DataInterface.DataInterface.Instance.Configuration.Transforms[_referenceOffsetWrapper.ReferenceOffset].TryWaitAndGetValue(out referenceOffsetTransform))
                {
                    return 0;
                }
                ScanPackLib.spk_xform_2_eul_zyx(ref bank, ref pitch, ref heading, ref referenceOffsetTransform);

                //convert the Angle to Degress 180 / Pi is approximately 57.2957795130823
                bank = (float)((bank) * 57.2957795130823);

                return bank;

            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Calculates the location point after optional reference offset transformation.
        /// </summary>
        /// <returns>Field-of-view vector position.</returns>
        private TPoint CalculateEffectivePoint()
        {
            ThrowIfDisposed();
            TPoint calculatedPoint;
            if (UseReferenceOffset)
            {
                Xform_3d_type referenceOffsetTransform;
                if (!DataInterface.DataInterface.Instance.Configuration.Transforms[_referenceOffsetWrapper.ReferenceOffset].TryWaitAndGetValue(out referenceOffsetTransform))
                {
                    return (TPoint)(Point.DeepCopy());
                }

                calculatedPoint = (TPoint)(this.Point.GetTransformedPoint(referenceOffsetTransform));
            }
            else
            {
                calculatedPoint = (TPoint)(Point.DeepCopy());
            }
            return calculatedPoint;
        }

        /// <summary>
        /// Calculates the combined transformation matrix for the location.
        /// </summary>
        /// <returns>Combined 3D transformation.</returns>
        private Xform_3d_type CalculateTransformationMatrix()
        {
            if (UseReferenceOffset)
            {
                Xform_3d_type referenceOffsetTransform;
                if (!DataInterface.DataInterface.Instance.Configuration.Transforms[_referenceOffsetWrapper.ReferenceOffset].TryWaitAndGetValue(out referenceOffsetTransform))
                {
                    return EffectivePoint.ConvertToXform3dType();
                }

                return this.Point.GetCombinedTransformation(referenceOffsetTransform);
            }
            else
            {
                return EffectivePoint.ConvertToXform3dType();
            }
        }
        #endregion

        #region Interface Methods
        /// <inheritdoc />
        IPoint ILocation.Point
        {
            get
            {
                return this.Point;
            }
        }

        /// <inheritdoc />
        IPoint ILocation.EffectivePoint
        {
            get
            {
                return EffectivePoint;
            }
        }

        #endregion
    }
}
