using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.Point
{
    /// <summary>
    /// Provides common helper methods for point transformations and conversions.
    /// </summary>
    /// <remarks>
    /// Method Summary:
    /// - CreateXform3dTypeFromPoint: Builds a translation-only <see cref="Xform_3d_type"/> from point coordinates.
    /// - GetCombinedTransformation: Multiplies a point transform with an external transform using the ScanPackHelper math library.
    /// </remarks>
    internal class PointHelperClass
    {
        /// <summary>
        /// Creates an <see cref="Xform_3d_type"/> representing only translation.
        /// </summary>
        /// <param name="x">X translation.</param>
        /// <param name="y">Y translation.</param>
        /// <param name="z">Z translation.</param>
        /// <returns>Translation-only 3D transform.</returns>
        internal static Xform_3d_type CreateXform3dTypeFromPoint(float x, float y, float z)
        {
            return new Xform_3d_type() { Xx = 1, Yy = 1, Zz = 1, Dx = x, Dy = y, Dz = z };
        }

        /// <summary>
        /// Combines a point's transform with another transform.
        /// </summary>
        /// <param name="point">Point whose transform should be combined.</param>
        /// <param name="transformation">External transform to combine.</param>
        /// <returns>Combined transform result.</returns>
        internal static Xform_3d_type GetCombinedTransformation(IPoint point, Xform_3d_type transformation)
        {
            Xform_3d_type pointXform = point.ConvertToXform3dType();
            Xform_3d_type combinedXform = new Xform_3d_type();
            ScanPackLib.spk_mult_xform(ref transformation, ref pointXform, ref combinedXform);
            return combinedXform;
        }
    }
}
