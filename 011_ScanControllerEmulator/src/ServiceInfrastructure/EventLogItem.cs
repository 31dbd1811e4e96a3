/*
 * One entry for the emulator service's event log: its type and its text.
 */
using System.Diagnostics;

namespace ScanControllerEmulator.ServiceInfrastructure
{
    public class EventLogItem
    {
        public EventLogItem(EventLogEntryType entryType, string message)
        {
            EntryType = entryType;
            Message = message;
        }

        public EventLogEntryType EntryType { get; private set; }

        public string Message { get; private set; }
    }
}
