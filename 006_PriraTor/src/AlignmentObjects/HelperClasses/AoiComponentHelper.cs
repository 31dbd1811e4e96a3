/*
 * Builds the starting area of interest for a component: a 5 by 5 region placed at point 0, 0, with
 * rotation allowed or not as the caller chooses.
 */
using PriraTor.AlignmentObjects.HelperClasses.Dimensions;
using PriraTor.AlignmentObjects.HelperClasses.Location;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;

namespace PriraTor.AlignmentObjects.HelperClasses
{
	static class AoiComponentHelper
	{
        /// <summary>
        /// Create a default AOI in the middle and at the origin page, 5x5mm
        /// </summary>
        /// <param name="rotationAllowed">Whether to allow rotation of the AOI</param>
        /// <returns>A default AOI</returns>
        internal static SpatialRegion2d CreateDefaultAoi(bool rotationAllowed)
        {
            var point = new Point2d(0.0, 0.0);
            var size = new Size2d(5.0, 5.0);
            var loc = new Location2d(false, 1, point);

            // Every call returns new objects, so a caller can change its region without affecting
            // anyone else's.
            return new SpatialRegion2d(loc, size, rotationAllowed);
        }
    }
}
