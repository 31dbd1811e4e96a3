/*
 * Holds a statistical analysis, a logging configuration and that configuration's number as
 * settable properties.
 */
namespace PriraTor.AlignmentObjects
{
    public class AlignmentAnalytics
    {
        public StatisticalAnalysis StatisticalAnalysis { get; set; }
        public LoggingConfigurations LoggingConfiguration { get; set; }
        public int LoggingConfigurationNumber { get; set; }
    }
}
