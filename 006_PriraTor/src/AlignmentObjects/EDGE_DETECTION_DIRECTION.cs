/*
 * Edge polarity to search for, either dark to light or light to dark, each with a localized
 * display name.
 */
using Resources = PriraTor.Properties.Resources;

namespace PriraTor.AlignmentObjects
{
    public enum EDGE_DETECTION_DIRECTION
    {
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.EDGE_DETECTION_DIRECTION_DARK_TO_LIGHT))]
        DARK_TO_LIGHT,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.EDGE_DETECTION_DIRECTION_LIGHT_TO_DARK))]
        LIGHT_TO_DARK
    }
}
