/*
 * Carries log text and its message type to event handlers through getter methods; the scanner
 * maintenance variant adds the scanner name. All values are set once by the constructors and have
 * no setters.
 */
using System;
using ThreeDScanning;

namespace ThreeDScanning
{
    public class LogEventArgs : EventArgs
    {
        private string LogText;
        private EventsMsgType MessageType;

        public LogEventArgs(string msg, EventsMsgType msgType)
        {
            LogText = msg;
            MessageType = msgType;
        }
        public string GetLogText()
        {
            return (LogText);
        }

        public EventsMsgType GetMessageType()
        {
            return (MessageType);
        }
    }
    public class EventArgsScannerMaintenanceMessage : LogEventArgs
    {
        public String ScannerName { get; private set; }
        public EventArgsScannerMaintenanceMessage(String scannerName, String msg, EventsMsgType msgType)
            : base(msg, msgType)
        {
            ScannerName = scannerName;
        }
    }
}
