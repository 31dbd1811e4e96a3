/*
 * Describes a region by its center location, its size and an array of bound points.
 */
using PriraTor.AlignmentObjects.HelperClasses.Dimensions;
using PriraTor.AlignmentObjects.HelperClasses.Location;
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.AlignmentObjects.HelperClasses.SpatialRegion
{
	public interface ISpatialRegion
	{
		ILocation GetCenterLocation();
		ISize GetSize();
		IPoint[] GetBounds();
	}
}
