/*
 * Builds one line of output text for the output areas and carries its display category. The
 * constructor puts together an origin prefix, an optional foreign port in brackets, and the
 * caller's text. It passes that string and the creation time to Extensions.Timestamp and stores
 * the result as Text. For example, origin Commands, port 5000 and text "hi" build "CCC [5000] hi"
 * before timestamping. The CRLF subclass adds "\r\n" to the text before the base constructor runs.
 * It also reports that it did, so the logger knows not to add another line end.
 */
using System;
using System.Text;

namespace Utilities.OutputArea
{
    public class DisplayMessage : ViewModelBaseDispatcher
    {
        public enum MessageOrigin
        {
            System,
            Commands,
            Messages,
            Status,
            WebServer,
            SignalMonitor,
            Main,
            Application
        }

        /// <summary>
        /// Pass this as foreignPort to leave out the bracketed port part.
        /// </summary>
        public const int UnspecifiedForeignPort = -1;
        public enum MessageSource
        {
            Default,
            IncomingCommands,
            IncomingMessages,
            IncomingStatus,
            Outgoing,
            System,
            SystemHighlight,
            SystemHighlightFaded,
            ErrorTextProper,
            ExceptionText,
            WebServer,
            IncomingSignalMonitor,
            Assertion,
            Bonjour,
            Connection,
            Disconnection,
            ScanControllerEmulator,
            WriteLine
        }
        /// <summary>
        /// Text is computed once here; the Text setter is private, so it cannot change after
        /// construction.
        /// </summary>
        public DisplayMessage(int foreignPort, MessageOrigin messageOriginator, string text, MessageSource messageType)
		{
            StringBuilder sb = new StringBuilder();
            this.messageOriginator = messageOriginator;

			creationTime = DateTime.Now;
            this.foreignPort = foreignPort;

            // Origins with no case below, such as Main and Application, keep this default prefix.
            string prefix = "... ";

            switch (messageOriginator)
            {

                case MessageOrigin.System:
                    prefix = "--- ";
                    break;

                case MessageOrigin.Commands:
                    prefix = "CCC ";
                    break;

                case MessageOrigin.Messages:
                    prefix = "MMM ";
                    break;

                case MessageOrigin.Status:
                    prefix = "SSS ";
                    break;

                case MessageOrigin.WebServer:
                    prefix = "WEB ";
                    break;

                case MessageOrigin.SignalMonitor:
                    prefix = "SIG ";
                    break;

            }

            sb.Append(prefix);

            // For example, port 5000 adds "[5000] " after the prefix, while -1 adds nothing.
            if (foreignPort != UnspecifiedForeignPort)
            {
                sb.Append("[");
                sb.Append(foreignPort);
                sb.Append("] ");
            }

            sb.Append(text);

			// The prefixed text and creationTime are passed to Extensions.Timestamp, and its
			// result becomes the stored Text.
			this.text = Extensions.Timestamp(creationTime, sb.ToString(), false, true, false);
			this.messageType = messageType;
		}

		public MessageSource MessageType
		{
			get
			{
				return messageType;
			}

			set
			{
				if (messageType != value)
				{
					messageType = value;
					OnPropertyChanged("MessageType");
				}
			}
		}

		public string Text
		{
			get
			{
				return text;
			}

			private set
			{
				if (text != value)
				{
					text = value;
					OnPropertyChanged("Text");
				}
			}
		}
        public MessageOrigin MessageOriginator
        {
            get
            {
                return messageOriginator;
            }

            set
            {
                if (messageOriginator != value)
                {
                    messageOriginator = value;
                    OnPropertyChanged("MessageOriginator");
                }
            }
        }

        /// <summary>
        /// OutputAreaLogger reads this to choose between Write and WriteLine for the message text.
        /// </summary>
        public virtual bool IsDisplayMessageWithCRLF { get => false; }

        private int foreignPort;
        private DateTime creationTime;
        private string text;

        private MessageOrigin messageOriginator;
        private MessageSource messageType;
    }

    public class DisplayMessageWithCRLF : DisplayMessage
    {
        /// <summary>
        /// The "\r\n" is added to the caller's text before the base constructor builds the prefix
        /// and timestamp.
        /// </summary>
        public DisplayMessageWithCRLF(int foreignPort, MessageOrigin msgOrigin, string text, MessageSource messageType) : base(foreignPort, msgOrigin, new StringBuilder(text).Append("\r\n").ToString(), messageType)
        { }
        public override bool IsDisplayMessageWithCRLF => true;
    }

}
