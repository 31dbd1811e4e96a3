/*
 * Logging modes: never, a set number of runs, circular buffer, or always.
 */
namespace PriraTor.AlignmentObjects
{
    public enum LoggingConfigurations
    {
        Never,
        SpecificNumberOfRuns,
        CircularBuffered,
        Always
    }
}
