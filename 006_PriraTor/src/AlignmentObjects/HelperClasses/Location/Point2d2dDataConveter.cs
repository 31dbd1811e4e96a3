/*
 * An empty internal class with no members, fields or behavior.
 */
namespace PriraTor.AlignmentObjects.HelperClasses.Location
{
    internal class Point2d2dDataConveter
    {
    }
}
