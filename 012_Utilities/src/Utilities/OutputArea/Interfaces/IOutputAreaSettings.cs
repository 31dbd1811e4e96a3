/*
 * Settings an output area reads for font size, logging, and batching delay.
 */
namespace Utilities.OutputArea.Interfaces
{
    public interface IOutputAreaSettings
    {
        double FontSize { get; set; }
        bool WriteLogEntries { get; set; }
        uint QuiescentInsertionIntervalMilliseconds { get; set; }
    }
}
