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
    /// Represents a 2D location with optional reference offset support.
    /// </summary>
    /// <remarks>
    /// Method Summary:
    /// - Dimensions: Exposes the number of location dimensions (2).
    /// - Location2d constructor: Creates the 2D wrapper and validated point instance.
    /// - CreatePoint: Builds a <see cref="Point2d"/> instance from offset point transform.
    /// </remarks>
    [Serializable]
    public class Location2d : LocationBase<Point2d>
    {
        /// <summary>
        /// Gets the number of location dimensions.
        /// </summary>
        [Browsable(false)]
        public override int Dimensions
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Location2d"/> class.
        /// </summary>
        /// <param name="useReferenceOffset">Indicates whether reference offset should be applied.</param>
        /// <param name="offsetTransform">Reference offset transform index.</param>
        /// <param name="initialPoint">Initial 2D point.</param>
        public Location2d(bool useReferenceOffset, int offsetTransform, Point2d initialPoint)
            : base(useReferenceOffset, offsetTransform, initialPoint)
        {
        }

        /// <summary>
        /// Creates a <see cref="Point2d"/> instance from the transformed offset point coordinates.
        /// </summary>
        /// <param name="offsetPointXform">Transformed offset point.</param>
        /// <returns>Created point instance.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="Location2d"/> has been disposed.</exception>
        protected override Point2d CreatePoint(Xform_3d_type offsetPointXform)
        {
            ThrowIfDisposed();
            return new Point2d(offsetPointXform.Dx, offsetPointXform.Dy);
        }
    }
}
