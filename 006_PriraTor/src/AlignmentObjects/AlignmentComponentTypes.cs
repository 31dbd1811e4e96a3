/*
 * Four component kinds, with None as the zero default.
 */
namespace PriraTor.AlignmentObjects
{
    public enum AlignmentComponentTypes
    {
        None = 0,
        Sensor = 1,
        Operator = 2,
        Detector = 3
    }
}
