/*
 * Before or after; Before is zero and so the default.
 */
namespace PriraTor.AlignmentObjects
{
    public enum RelativePosition
    {
        Before,
        After
    }
}
