/*
 * Carries the firmware record that was added to event handlers; only the constructor sets Record.
 */
using FirmwareUpdate.ViewModels;
using System;

namespace FirmwareUpdate.EventArguments
{
    public class EventArgsControllerRecordAdded : EventArgs
    {
        public ViewModelFirmwareRecord Record { get; private set; }

        public EventArgsControllerRecordAdded(ViewModelFirmwareRecord record)
        {
            Record = record;
        }
    }
}
