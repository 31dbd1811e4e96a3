/*
 * Carries the message text to show the user in a message box when emulator configuration fails;
 * the text is fixed at construction.
 */
using System;

namespace SCEmuConfig.Events
{
    public class EventArgsConfigurationErrorOccurred : System.EventArgs
    {
        public string UserFriendlyMessageBoxContents { get; private set; }

        public EventArgsConfigurationErrorOccurred(string userFriendlyMessageBoxContents)
        {
            UserFriendlyMessageBoxContents = userFriendlyMessageBoxContents;
        }
    }

}   // end of namespace SCEmuConfig.Events
