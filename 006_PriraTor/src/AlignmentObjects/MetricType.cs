/*
 * Four statistics: Min, Max, Avg and StdDev; Min is zero and the default.
 */
namespace PriraTor.AlignmentObjects
{
    public enum MetricType
    {
        Min,
        Max,
        Avg,
        StdDev,
    }
}
