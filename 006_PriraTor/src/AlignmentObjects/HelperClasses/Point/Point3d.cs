using System;
using System.ComponentModel;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.Point
{
    /// <summary>
    /// Represents a 3D point and raises change notifications for property updates.
    /// </summary>
    [Serializable]
    public class Point3d : IPoint, INotifyPropertyChanged, IEquatable<IPoint>
    {
        private float _x;
        private float _y;
        private float _z;

        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        public float X
        {
            get
            {
                return _x;
            }
            set
            {
                if (_x != value)
                {
                    _x = value;
                    OnPropertyChanged(nameof(X));
                }
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        public float Y
        {
            get
            {
                return _y;
            }
            set
            {
                if (_y != value)
                {
                    _y = value;
                    OnPropertyChanged(nameof(Y));
                }
            }
        }

        /// <summary>
        /// Gets or sets the Z coordinate.
        /// </summary>
        public float Z
        {
            get
            {
                return _z;
            }
            set
            {
                if (_z != value)
                {
                    _z = value;
                    OnPropertyChanged(nameof(Z));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance at the origin (0, 0, 0).
        /// </summary>
        public Point3d()
        {
            _x = 0;
            _y = 0;
            _z = 0;
        }

        /// <summary>
        /// Initializes a new instance with the supplied coordinates.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <param name="z">Z coordinate.</param>
        public Point3d(float x, float y, float z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// Initializes a new instance by copying an existing point.
        /// </summary>
        /// <param name="initialPoint">Source point.</param>
        public Point3d(Point3d initialPoint)
        {
            NullCheckHelper.ThrowIfNullArg(initialPoint);
            _x = initialPoint.X;
            _y = initialPoint.Y;
            _z = initialPoint.Z;
        }

        /// <summary>
        /// Converts the point to an <see cref="Xform_3d_type"/> transform.
        /// </summary>
        /// <returns>Transform representing the point.</returns>
        public Xform_3d_type ConvertToXform3dType()
        {
            return PointHelperClass.CreateXform3dTypeFromPoint(X, Y, Z);
        }

        /// <summary>
        /// Applies a transformation to the point and returns the transformed point.
        /// </summary>
        /// <param name="transformation">Transformation to apply.</param>
        /// <returns>New transformed point.</returns>
        public Point3d GetTransformedPoint(Xform_3d_type transformation)
        {
            Xform_3d_type combinedTransformation = GetCombinedTransformation(transformation);
            return new Point3d(combinedTransformation.Dx, combinedTransformation.Dy, combinedTransformation.Dz);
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
        /// Creates a deep copy of the point.
        /// </summary>
        /// <returns>New point instance.</returns>
        public IPoint DeepCopy()
        {
            return new Point3d(this);
        }

        /// <summary>
        /// Notifies listeners when a property value changes.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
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

            var pointCastAttempt = other as Point3d;

            return pointCastAttempt != null
                && (_x == pointCastAttempt.X)
                && (_y == pointCastAttempt.Y)
                && (_z == pointCastAttempt.Z);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current point.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns><c>true</c> when equal; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            var pointCastAttempt = obj as IPoint;

            return pointCastAttempt != null && Equals(pointCastAttempt);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return ((13 * 7 + _x.GetHashCode()) * 7 + _y.GetHashCode()) * 7 + _z.GetHashCode();
        }

        /// <summary>
        /// Returns a readable representation of the point.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return $"({X}, {Y}, {Z})";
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
