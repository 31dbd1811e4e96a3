/*
 * Carries one firmware record to event handlers; only the constructor sets Record, which is
 * read-only outside the class.
 */
using FirmwareUpdate.ViewModels;
using System;

namespace FirmwareUpdate.EventArguments
{
    public class EventArgsDataRecordIsScannerEmulatorValueChanged : EventArgs
    {
        public ViewModelFirmwareRecord Record { get; private set; }
        public EventArgsDataRecordIsScannerEmulatorValueChanged(ViewModelFirmwareRecord record)
        {
            Record = record;
        }
    }
}
