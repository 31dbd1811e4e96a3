/*
 * Defines what a logging window must offer: error reporting, typed message logging, and turning a
 * result code into failure text.
 */
using Utilities.Logging;
using ScanPackHelper;

namespace Utilities.Logging.Interfaces
{
    public interface ILoggingWindow
    {
        void Error(string message);

        void LogMsg(string msg, EventsMsgType msgType);

        string ScanPackFailedMessage(SPK_RC rc);
    }
}
