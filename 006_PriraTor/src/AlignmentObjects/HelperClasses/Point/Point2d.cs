using System;
using System.ComponentModel;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.Point
{
    /// <summary>
    /// Tracks a 2D point with epsilon-aware change notifications.
    /// </summary>
    [Serializable]
    public class Point2d : IPoint, INotifyPropertyChanged, IEquatable<IPoint>
    {
        private const double Epsilon = .0001;

        private double _x;
        private double _y;

        /// <summary>
        /// Occurs when the X or Y location changes beyond the configured epsilon.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler PointLocationChanged;

        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        public double X
        {
            get
            {
                return _x;
            }
            set
            {
                if (_x != value && Math.Abs(_x - value) > Epsilon)
                {
                    _x = value;
                    PointLocationChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged(nameof(X));
                }
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        public double Y
        {
            get
            {
                return _y;
            }
            set
            {
                if (_y != value && Math.Abs(_y - value) > Epsilon)
                {
                    _y = value;
                    PointLocationChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged(nameof(Y));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2d"/> class at the origin.
        /// </summary>
        public Point2d()
        {
            _x = 0;
            _y = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2d"/> class at the supplied coordinates.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public Point2d(double x, double y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2d"/> class from an existing point.
        /// </summary>
        /// <param name="initialPoint">Source point.</param>
        public Point2d(Point2d initialPoint)
        {
            NullCheckHelper.ThrowIfNullArg(initialPoint);
            _x = initialPoint.X;
            _y = initialPoint.Y;
        }

        /// <summary>
        /// Converts the point to an <see cref="Xform_3d_type"/> transform.
        /// </summary>
        /// <returns>Transform representing the point.</returns>
        public Xform_3d_type ConvertToXform3dType()
        {
            return PointHelperClass.CreateXform3dTypeFromPoint((float)X, (float)Y, 0);
        }

        /// <summary>
        /// Creates a deep copy of the point.
        /// </summary>
        /// <returns>New point instance.</returns>
        public IPoint DeepCopy()
        {
            return new Point2d(this);
        }

        /// <summary>
        /// Applies a transformation to the point and returns the transformed point.
        /// </summary>
        /// <param name="transformation">Transformation to apply.</param>
        /// <returns>New transformed point.</returns>
        public Point2d GetTransformedPoint(Xform_3d_type transformation)
        {
            Xform_3d_type combinedTransformation = GetCombinedTransformation(transformation);
            return new Point2d(combinedTransformation.Dx, combinedTransformation.Dy);
        }

        /// <summary>
        /// Combines the current point transformation with an external transformation.
        /// </summary>
        /// <param name="transformation">Transformation to combine.</param>
        /// <returns>Resulting transformation.</returns>
        public Xform_3d_type GetCombinedTransformation(Xform_3d_type transformation)
        {
            return PointHelperClass.GetCombinedTransformation(this, transformation);
        }

        /// <summary>
        /// Notifies listeners when a property value changes.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the X and Y coordinates with an offset and transformation applied.
        /// </summary>
        /// <param name="x">X coordinate before transformation.</param>
        /// <param name="y">Y coordinate before transformation.</param>
        /// <param name="offsetX">X offset to subtract.</param>
        /// <param name="offsetY">Y offset to subtract.</param>
        /// <param name="Pix2WorkXform">Pixel-to-work transformation.</param>
        internal void SetXY(double x, double y, double offsetX, double offsetY, devDept.Geometry.Transformation Pix2WorkXform)
        {
            Point2d cleanPoint = HelperMethods.TransformPoint(new Point2d(x - offsetX, y - offsetY), Pix2WorkXform);
            X = Math.Round(cleanPoint.X, 4);
            Y = Math.Round(cleanPoint.Y, 4);
        }

        #region Interface Methods
        /// <inheritdoc />
        IPoint IPoint.GetTransformedPoint(Xform_3d_type transformation)
        {
            return GetTransformedPoint(transformation);
        }
        #endregion

        #region Object Overrides
        /// <summary>
        /// Determines whether another point has the same coordinates.
        /// </summary>
        /// <param name="other">Other point.</param>
        /// <returns><c>true</c> when coordinates are equal; otherwise, <c>false</c>.</returns>
        public bool Equals(IPoint other)
        {
            if (other == null)
                return false;

            var pointCastAttempt = other as Point2d;

            return pointCastAttempt != null
                && (_x == pointCastAttempt.X)
                && (_y == pointCastAttempt.Y);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var pointCastAttempt = obj as IPoint;

            return pointCastAttempt != null && Equals(pointCastAttempt);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (13 * 7 + _x.GetHashCode()) * 7 + _y.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"({X}, {Y})";
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
