/*
 * Keeps the log for one firmware record. Each entry goes into a locked queue and raises
 * LogEntryAdded, and unless flagged it is also forwarded as formatted text to the shared logging
 * window taken from the parent record. Errors additionally go to that window's Error channel using
 * the error-dialog configuration. The queue can be copied to the clipboard or written to a file in
 * the Logs subfolder of the accessible folder, with each line formatted as a bracketed time
 * followed by the message. Every queue access inside this class locks the queue object itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FirmwareUpdate.ViewModels.LogEntries;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Interfaces;
using FirmwareUpdateUtilities.ViewModels;
using ScanPackHelper;

namespace FirmwareUpdate.ViewModels
{
    public class ViewModelLogControl : ViewModelBase, ILoggingWindow
    {
        #region Fields

        LoggingWindowsConfigurationSet loggingWindowsConfigurationSet;
        int maximumDisplayableLogEntries;
        ILoggingWindow loggingWindow;
        ViewModelFirmwareRecord parent;
        Queue<ViewModelLogEntry> logEntries;
        bool faultsHaveBeenWrittenToTheControllerSpecificLog;

        #endregion
        #region Constructors
        public ViewModelLogControl(ViewModelFirmwareRecord parent)
        {
            this.parent = parent;
            loggingWindow = parent.LoggingWindow;
            // The parent's logging window must implement ILoggingWindowsConfigurationSet;
            // otherwise the as-cast gives null and this line throws NullReferenceException.
            loggingWindowsConfigurationSet = (loggingWindow as ILoggingWindowsConfigurationSet).LoggingWindowsConfigurationSet;
            maximumDisplayableLogEntries = 250;
            // The value 250 is passed only as the queue's initial capacity.
            logEntries = new Queue<ViewModelLogEntry>(maximumDisplayableLogEntries);
        }
        #endregion
        #region Methods

        /// <summary>
        /// The entry is first queued and normally forwarded through LogMsg. The same entry is then
        /// sent to the window's Error method, formatted with ConfigurationErrorDialog instead of
        /// the logging-window configuration.
        /// </summary>
        public void Error(ViewModelLogEntryError vm)
        {
            LogMsg(vm);
            loggingWindow.Error(vm.DisplayString(loggingWindowsConfigurationSet.ConfigurationErrorDialog));
        }

        public void Error(string format, params object[] args)
        {
            Error(new ViewModelLogEntryError(parent, format, args));
        }


        public void Error(string message)
        {
            Error(new ViewModelLogEntryError(parent, message));
        }
        public string ScanPackFailedMessage(SPK_RC rc)
        {
            return loggingWindow.ScanPackFailedMessage(rc);
        }
 
        #region LogMsgs
        public void LogMsg(string logString, ThreeDScanning.EventsMsgType messageType, bool dontTellTheMainLog)
        {
            LogMsg(new ViewModelLogEntry(parent, logString,  messageType, dontTellTheMainLog));
         }

        public void LogMsg(string logString, ThreeDScanning.EventsMsgType messageType)
        {
            LogMsg(logString, messageType, false);  
        }
        /// <summary>
        /// Only the enqueue runs under the lock. LogEntryAdded and the forwarding run afterwards on
        /// the caller's thread, so two concurrent calls may raise their events in a different order
        /// than they enqueued.
        /// </summary>
        public void LogMsg(ViewModelLogEntry logEntry)
        {
            lock (logEntries)
            {
                logEntries.Enqueue(logEntry);
            }

            LogEntryAdded?.Invoke(this, new EventArguments.EventArgsLogEntryAdded(logEntry));

            if (!logEntry.DontTellTheMainLog)
            {
                // A null configuration set passes null to DisplayString, which then sends the bare
                // message.
                loggingWindow.LogMsg(logEntry.DisplayString(loggingWindowsConfigurationSet?.ConfigurationLoggingWindow), logEntry.MessageType);
            }

        }

        #endregion

        #region Queue Management
        public void ClearLogEntries()
        {
            lock (logEntries)
            {
                LogEntries.Clear();
            }
        }
        public event EventHandler<EventArguments.EventArgsLogEntryAdded> LogEntryAdded;


 

        #endregion

        #region Dump to clipboard
     
        /// <summary>
        /// For example, 14:05:09.042 becomes "[14:05:09.042]". These brackets differ from the
        /// unbracketed stamp that DisplayString produces.
        /// </summary>
        private string InceptionDateTime(DateTime dateTime)
        {
            return  "[" + dateTime.ToString("HH:mm:ss.fff")+ "]";
        }
        public void CopyToClipboard()
        

        {
            try
            {


                StringBuilder stringBuilder = new StringBuilder();
                // The text is built under the lock, and the clipboard call is made after the lock
                // is released, so writers are not held up by it.
                lock (logEntries)
                {
                    foreach (var entry in logEntries)
                    {

                        stringBuilder.Append(InceptionDateTime(entry.InceptionDateTime)).Append(" ");
                        stringBuilder.Append(entry.Message).Append(Environment.NewLine);

                    }
                }
                // Clipboard.SetText rejects an empty string and needs an STA thread. Such failures
                // reach the catch and are ignored, so an empty log copies nothing and the caller
                // gets no signal.
                System.Windows.Forms.Clipboard.SetText(stringBuilder.ToString());
                
            }
            catch (Exception)
            {
                // eat exception
              
            }

        }
   


   



 

        #endregion

        #region Save to file
        public string SaveToFile()
        {
            ViewModelLogEntry logEntry = null;
            string saveToFileName = string.Empty;
            try
            {
                string logPrefix = parent.Name;
                string folderString = Path.Combine(UtilityMethods.GetAccessibleFolder(), "Logs");
                if(!Directory.Exists(folderString))
                {
                    Directory.CreateDirectory(folderString);
                }
                // The name is the record's name, an underscore, the current tick count and ".log",
                // e.g. "Ctrl1_<ticks>.log". FileMode.CreateNew throws if that file already exists,
                // which ends in the catch.
                saveToFileName = Path.Combine(folderString, logPrefix + "_" + DateTime.Now.Ticks.ToString() + ".log");
              
                using (var fileWriter = new StreamWriter(new FileStream(saveToFileName, FileMode.CreateNew, FileAccess.Write)))
                {
                    lock (logEntries)
                    {
                        foreach (var entry in logEntries)
                        {
                            fileWriter.Write(InceptionDateTime(entry.InceptionDateTime));
                            fileWriter.Write(" ");
                            fileWriter.Write(entry.Message + Environment.NewLine);

                        }
                    }
                }
                // The outcome entry is queued only after the file is closed, so it is not in the
                // saved file but is forwarded like any other entry.
                logEntry = new ViewModelLogEntry(parent, string.Format(Resources.ResourceSharedControls.LogsSavedToFile, saveToFileName), ThreeDScanning.EventsMsgType.Info);
            }
            catch (Exception e)

            {
                // On failure the error entry names the path and the exception; the path is empty
                // if the failure came before the name was built. The method then returns an empty
                // string, which lets callers tell failure from success.
                logEntry = new ViewModelLogEntryError(parent, Resources.ResourceSharedControls.LogsSavedToFileException, new object[] { saveToFileName, e });
                saveToFileName = string.Empty;
            }
                LogMsg(logEntry);
                return saveToFileName;


        }
        #endregion
        #endregion

        #region Queues and Views

        /// <summary>
        /// Returns the live queue, not a copy; code in this class locks this same object around
        /// every access.
        /// </summary>
        public Queue<ViewModelLogEntry> LogEntries
        {
            get
            {
                return logEntries;
            }
            private set
            {
                if (logEntries != value)
                {
                    logEntries = value;
                    OnPropertyChanged("LogEntries");
                }
            }
        }
        public int MaximumDisplayableLogEntries
        {
            get
            {
                return maximumDisplayableLogEntries;

            }
            private set
            {
                if (maximumDisplayableLogEntries != value)
                {
                    maximumDisplayableLogEntries = value;
                    OnPropertyChanged("MaximumDisplayableLogEntries");
                }
            }
        }


        public LoggingWindowsConfigurationSet LoggingWindowsConfigurationSet
        {
            get
            {
                return loggingWindowsConfigurationSet;
            }
            private set
            {
                if (loggingWindowsConfigurationSet != value)
                {
                    loggingWindowsConfigurationSet = value;
                    OnPropertyChanged("LoggingWindowsConfigurationSet");
                }
            }
        }

        /// <summary>
        /// A flag kept for callers; setting it raises change notification only when the value
        /// flips.
        /// </summary>
        public bool FaultsHaveBeenWrittenToTheControllerSpecificLog 
        { 
            get
            {
                return faultsHaveBeenWrittenToTheControllerSpecificLog;
            }
            set
            {
                if(faultsHaveBeenWrittenToTheControllerSpecificLog!=value)
                {
                    faultsHaveBeenWrittenToTheControllerSpecificLog = value;
                    OnPropertyChanged("FaultsHaveBeenWrittenToTheControllerSpecificLog");
                }
            }
        }

        #endregion

        #region BoundProperties
        #endregion
    }
}
