/*
 * Adapts the ILoggingWindow interface onto a supplied NLog logger, so LogMsg writes each message
 * at the NLog level its message type maps to.
 */
namespace ZenroFen.Model
{
    public class LoggingWindowNLogAdapter : Utilities.Logging.Interfaces.ILoggingWindow
    {
        private NLog.Logger logger = null;

        public LoggingWindowNLogAdapter(NLog.Logger logger)
        {
            this.logger = logger; 
        }

        public void LogMsg(string msg, Utilities.Logging.EventsMsgType msgType)
        {
            // The logger is not null-checked, so the constructor must receive a non-null logger
            // before LogMsg is called.
            logger.Log(msgType.ToNLogLevel(), msg);
        }

        public void Error(string message)
        {
        }

        public string ScanPackFailedMessage(ScanPackHelper.SPK_RC rc)
        {
            return "Unimplemented."; 
        }
    }
}
