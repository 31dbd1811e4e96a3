/*
 * Overall alignment outcome: None, Pass and Fail, then failure causes for a sensor, operator or
 * detector, results outside limits, and cancellation. The numbers are explicit, so reordering the
 * members does not change their values. Each member's display text comes from a localized resource
 * key checked at compile time through nameof.
 */
using Resources = PriraTor.Properties.Resources;

namespace PriraTor.AlignmentObjects
{
    public enum AlignmentStatus
    {
        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_None))]
        None = 0,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_Pass))]
        Pass = 1,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_Fail))]
        Fail = 2,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_SensorFailed))]
        SensorFailed = 3,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_OperatorFailed))]
        OperatorFailed = 4,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_DetectorFailed))]
        DetectorFailed = 5,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_OutsideLimits))]
        OutsideLimits = 6,

        [DescriptionLocalizedML(typeof(Resources), nameof(Resources.AlignmentStatus_Canceled))]
        Canceled = 7
    }
}
