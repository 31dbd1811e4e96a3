using System;
using System.ComponentModel;
using PriraTor.AlignmentObjects.HelperClasses.ReferenceOffset;
using PriraTor.AlignmentObjects.UITypeEditors;
using PriraTor.AlignmentObjects.UIControls;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.Location
{
    /// <summary>
    /// Represents a 3D location with optional reference offset support.
    /// </summary>
    /// <remarks>
    /// Method Summary:
    /// - Dimensions: Exposes the number of location dimensions (3).
    /// - Origin: Returns the default zero-origin location.
    /// - Location3d constructor: Creates the 3D wrapper and validated point instance.
    /// - CreatePoint: Builds a <see cref="Point3d"/> instance from offset point transform.
    /// </remarks>
    [Serializable]
    public class Location3d : LocationBase<Point3d>
    {
        /// <summary>
        /// Gets the number of location dimensions.
        /// </summary>
        [Browsable(false)]
        public override int Dimensions
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Location3d"/> class.
        /// </summary>
        /// <param name="useReferenceOffset">Indicates whether reference offset should be applied.</param>
        /// <param name="offsetTransform">Reference offset transform index.</param>
        /// <param name="initialPoint">Initial 3D point.</param>
        public Location3d(bool useReferenceOffset, int offsetTransform, Point3d initialPoint)
            : base(useReferenceOffset, offsetTransform, initialPoint)
        {
        }

        /// <summary>
        /// Gets a zero origin location.
        /// </summary>
        public static Location3d Origin
        {
            get
            {
                return new Location3d(false, 1, new Point3d(0, 0, 0));
            }
        }

        /// <summary>
        /// Creates a <see cref="Point3d"/> instance from the transformed offset point coordinates.
        /// </summary>
        /// <param name="offsetPointXform">Transformed offset point.</param>
        /// <returns>Created point instance.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="Location3d"/> has been disposed.</exception>
        protected override Point3d CreatePoint(Xform_3d_type offsetPointXform)
        {
            ThrowIfDisposed();
            return new Point3d(offsetPointXform.Dx, offsetPointXform.Dy, offsetPointXform.Dz);
        }
    }
}
