/*
 * Carries a status text for the configuration progress; the setter is public, so handlers can
 * change it.
 */
using System;

namespace SCEmuConfig.Events
{
    public class EventArgsConfigurationStatusChanged : EventArgs
    {
        public String Status { get; set; }

        public EventArgsConfigurationStatusChanged(String status)
        {
            Status = status;
        }

    }   // end of class EventArgsConfigurationStatusChanged

}   // end of namespace SCEmuConfig.Events
