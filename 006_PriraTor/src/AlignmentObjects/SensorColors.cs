/*
 * Two color polarity options with localized names. Their explicit values make the numeric form 0
 * or 255, not 0 or 1.
 */
using Resources = PriraTor.Properties.Resources;

namespace PriraTor.AlignmentObjects
{
    public enum SensorColors
    {
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.SensorColors_BlackOnWhiteBackground))]
        BlackOnWhiteBackground = 0,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.SensorColors_WhiteOnBlackBackground))]
        WhiteOnBlackBackground = 255
    }
}
