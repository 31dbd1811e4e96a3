/*
 * Exposes a component's area of interest as a read-only 2D spatial region.
 */
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;

namespace PriraTor.AlignmentObjects.Components.Interfaces
{
    interface IAoiComponent
    {
        SpatialRegion2d Aoi
        {
            get;
        }
    }
}
