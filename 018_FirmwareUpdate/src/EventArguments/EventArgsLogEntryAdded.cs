/*
 * Carries one log entry to event handlers; the constructor stores it in LogEntry, which has a
 * private setter.
 */
using System;
using FirmwareUpdate.ViewModels.LogEntries;

namespace FirmwareUpdate.EventArguments
{
    public class EventArgsLogEntryAdded : EventArgs
    {
        public ViewModelLogEntry LogEntry { get; private set; }

        public EventArgsLogEntryAdded(ViewModelLogEntry logEntry)
        {
            LogEntry = logEntry;
        }
    }
}
