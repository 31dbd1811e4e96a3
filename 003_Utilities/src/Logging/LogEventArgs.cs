namespace Utilities.Logging
{
    using System;

    /// <summary>
    /// This class is used to pass event arguments from the logging systems/tools.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        /// <summary>
        /// log text
        /// </summary>
        private string LogText;

        /// <summary>
        /// The message type.
        /// </summary>
        private EventsMsgType MessageType;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogEventArgs"/> class.
        /// This is the only way to construct these.
        /// </summary>
        /// <param name="msg">
        /// The msg.
        /// </param>
        /// <param name="msgType">
        /// The msg type.
        /// </param>
        public LogEventArgs(string msg, EventsMsgType msgType)
        {
            this.LogText = msg;
            this.MessageType = msgType;
        }

        /// <summary>
        /// Get the log text.
        /// </summary>
        /// <returns>the log text</returns>
        public string GetLogText()
        {
            return this.LogText;
        }

        /// <summary>
        /// The get message type.
        /// </summary>
        /// <returns>
        /// The Utilities.Logging.EventsMsgType.
        /// </returns>
        public EventsMsgType GetMessageType()
        {
            return this.MessageType;
        }
    }
}
