/*
 * Represents one log line tied to a firmware record. The constructor stamps the local creation
 * time, and DisplayString builds the visible text, prefixing the time and the record's name when a
 * LoggingWindowConfiguration asks for them. The bound properties raise change notification only
 * when a value actually changes. DontTellTheMainLog tells the log control whether to forward the
 * entry beyond its own queue.
 */
using ScanPackHelper;
using System;
using System.Linq;
using System.Text;
using FirmwareUpdate.ViewModels;
using FirmwareUpdateUtilities.ViewModels;
using FirmwareUpdateUtilities;

namespace FirmwareUpdate.ViewModels.LogEntries
{
    public class ViewModelLogEntry : ViewModelBase
    {
        #region Constructors/Destructors
        //Constructors
        public ViewModelLogEntry(ViewModelFirmwareRecord record, string message, ThreeDScanning.EventsMsgType messageType) :
            this(record, message, messageType, false)
        {

        }
        /// <summary>
        /// The timestamp comes from DateTime.Now here, so it is local time at construction, not at
        /// display. The three-argument overload passes false, so entries are forwarded to the main
        /// log unless a caller opts out.
        /// </summary>
        public ViewModelLogEntry(ViewModelFirmwareRecord record, string message, ThreeDScanning.EventsMsgType messageType, bool dontTellTheMainLog)
        {
            inceptionDateTime = DateTime.Now;
            this.record = record;
            this.message = message;
            this.messageType = messageType;
            this.dontTellTheMainLog = dontTellTheMainLog;
           
        }
    #endregion
        #region Methods
        /// <summary>
        /// The text is built prefix by prefix: with both flags set, time 14:05:09.042, record
        /// "Ctrl1" and message "Done", the result is "14:05:09.042 Ctrl1 Done". A null
        /// configuration yields only the message.
        /// </summary>
        public string DisplayString(LoggingWindowConfiguration configuration)
        {
            StringBuilder sb = new StringBuilder();

            if (configuration?.IsDisplayTimeStamp == true)
            {
                sb.Append(InceptionDateTime.ToString("HH:mm:ss.fff"));
                sb.Append(" ");
            }
            // record.Name is read only when this flag is true, so an entry created with a null
            // record can still be displayed as long as the flag stays off.
            if (configuration?.IsDisplayControllerName == true)
            {
                sb.Append(record.Name);
                sb.Append(" ");
            }
            sb.Append(message);
            return sb.ToString();

        }
        #endregion

        #region BoundFields

        public string Message
        {
            get
            {
                return message;
            }
            // The setter is private, so outside callers get the text exactly as the constructor
            // stored it.
            private set
            {
                if (message != value)
                {
                    message = value;
                    OnPropertyChanged("Message");
                }
            }
        }
        public ThreeDScanning.EventsMsgType MessageType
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

        public DateTime InceptionDateTime
        {
            get
            {
                return inceptionDateTime;
            }
            set
            {
                if (inceptionDateTime != value)
                {
                    inceptionDateTime = value;
                    OnPropertyChanged("InceptionDateTime");
                }
            }
        }

        public bool DontTellTheMainLog
        {
            get
            {
                return dontTellTheMainLog;
            }
            set
            {
                if (dontTellTheMainLog != value)
                {
                    dontTellTheMainLog = value;
                    OnPropertyChanged("DontTellTheMainLog");
                }
            }
        }
        #endregion
        #region Fields
        //Fields
        ViewModelFirmwareRecord record;
        DateTime inceptionDateTime;
        string message;
        ThreeDScanning.EventsMsgType messageType;
        bool dontTellTheMainLog;
        #endregion
    }
}
