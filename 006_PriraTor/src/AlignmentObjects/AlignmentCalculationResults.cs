/*
 * Stores an alignment's total time in microseconds and exposes it in milliseconds and as text,
 * e.g. 1500 µs gives 1.5 ms and "1.5".
 */
namespace PriraTor.AlignmentObjects
{
    public class AlignmentCalculationResults
    {
        public double TotalAlignmentTimeUs { get; protected internal set; }
        public double TotalAlignmentTimeMs { get { return TotalAlignmentTimeUs / 1000; } }
        public string TotalAlignmentTimeMsStr { get { return TotalAlignmentTimeMs.ToString("0.###"); } }
    }
}
