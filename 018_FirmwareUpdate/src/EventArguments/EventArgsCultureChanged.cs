/*
 * Carries no data, so raising the event is the whole signal.
 */
using System;

namespace FirmwareUpdate.EventArguments
{
    public class EventArgsCultureChanged : EventArgs
    {
        public EventArgsCultureChanged() : base() { }
    }
}
