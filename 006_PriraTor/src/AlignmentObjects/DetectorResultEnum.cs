/*
 * Detector outcome; None, at zero, is also the parameters' not-set marker.
 */
namespace PriraTor.AlignmentObjects
{
    public enum DetectorResultEnum
    {
        None = 0,
        Pass = 1,
        Fail = 2
    }
}
