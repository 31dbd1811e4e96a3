/*
 * Adds the scanner's name to the log event arguments; the message text and type go unchanged to
 * the base constructor, and the name can only be set there.
 */
namespace Utilities.Logging
{
    public class EventArgsScannerMaintenanceMessage : LogEventArgs
    {
        public string ScannerName { get; private set; }

        public EventArgsScannerMaintenanceMessage(string scannerName, string msg, EventsMsgType msgType)
            : base(msg, msgType)
        {
            ScannerName = scannerName;
        }
    }
}
