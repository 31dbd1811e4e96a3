/*
 * Chooses how buffered items are handled: newest only, or oldest first.
 */
namespace PriraTor.AlignmentObjects.Components.Sensors
{
    public enum BufferHandlingMode
    {
        NewestOnly = 0,
        OldestFirst = 1,
    }
}
