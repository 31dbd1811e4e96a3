/*
 * Alignment run stages in order; NotStarted is zero and so the default.
 */
namespace PriraTor.AlignmentObjects
{
    public enum AlignmentExecutionState
    {
        NotStarted = 0,
        Started = 1,
        Completed = 2
    }
}
