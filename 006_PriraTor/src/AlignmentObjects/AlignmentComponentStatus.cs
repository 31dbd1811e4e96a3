/*
 * Three-state component outcome; None, at zero, is the default.
 */
namespace PriraTor.AlignmentObjects
{
    public enum AlignmentComponentStatus
    {
        None = 0,
        Pass = 1,
        Fail = 2
    }
}
