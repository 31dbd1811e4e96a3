/*
 * Writes DisplayMessages to an appended log file on a background ThreadQueue. AddItemLog queues a
 * message when logging is enabled. The queue's callback passes it to LogMessageProcessor, which
 * writes it with or without an added line end. The log is opened in the constructor, or whenever
 * IsEnabled is switched on. Shutdown waits until the queue is empty and idle, then disables
 * logging and closes the writer.
 */
using System;
using System.IO;
using System.Threading;

using Utilities;

namespace Utilities.OutputArea
{
    public class OutputAreaLogger
    {
        public ThreadQueue<DisplayMessage> LoggingQueue { get; private set; }

        /// <summary>
        /// Switching on opens the log. Switching off only stops further writes, because the writer
        /// stays open until CloseLog or Shutdown.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (IsEnabled != value)
                {
                    isEnabled = value;

                    if (isEnabled)
                    {
                        OpenLog();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the log directory if it is missing. An empty or null thread name becomes
        /// "DisplayMessage Logger".
        /// </summary>
        public OutputAreaLogger(string logPath, string logFileName, string loggingThreadName = null, bool isEnabled = true)
        {
            this.loggingThreadName = !string.IsNullOrEmpty(loggingThreadName) ? loggingThreadName : "DisplayMessage Logger";
            this.isEnabled = isEnabled;
            this.logPath = logPath;
            this.logFileName = logFileName;

            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }

            LoggingQueue = new ThreadQueue<DisplayMessage>( (DisplayMessage dm) =>
            {
                LogMessageProcessor(dm);
            }, this.loggingThreadName, ThreadPriority.Normal);

            if (isEnabled)
            {
                OpenLog();
            }
        }

        public void CloseLog()
        {
            if (streamWriter != null)
            {
                streamWriter.WriteLine(DateTime.Now.Timestamp("Log Closed.", false, true, false));
                streamWriter.Flush();
                streamWriter.Close();
                streamWriter.Dispose();
                streamWriter = null;
            }
        }

        /// <summary>
        /// Returns true at once if a writer is already open. The file is opened for appending, with
        /// AutoFlush on. Any failure turns logging off and returns false.
        /// </summary>
        public bool OpenLog()
        {
            if (streamWriter == null)
            {
                try
                {
                    streamWriter = new StreamWriter(Path.Combine(logPath, logFileName), true);
                    streamWriter.AutoFlush = true;
                    streamWriter.WriteLine(DateTime.Now.Timestamp("Log Opened.", false, true, false));
                }
                catch (Exception)
                {
                    IsEnabled = false;
                }
            }

            return streamWriter != null;
        }

        /// <summary>
        /// Messages passed while logging is disabled are dropped rather than queued.
        /// </summary>
        public void AddItemLog(DisplayMessage dm)
        {
            if (IsEnabled)
            {
                LoggingQueue.AddItem(dm, false);
            }
        }

        public void Shutdown()
        {
            // The messages still queued are written before logging stops.
            while (LoggingQueue != null && (LoggingQueue.Count > 0 || LoggingQueue.CurrentItem != null))
            {
                // Polls every 10 ms until the queue has no pending or current item.
                Thread.Sleep(10);
            }
            // Disabling first makes LogMessageProcessor skip anything that reaches it while the
            // writer is closing.
            IsEnabled = false;
            streamWriter?.Flush();
            streamWriter?.Close();
            LoggingQueue?.Shutdown(true, -1);
        }

        /// <summary>
        /// CRLF messages already end with a line break, so they are written as they are; others get
        /// one from WriteLine. Write exceptions are caught so a failed write does not reach the
        /// queue thread.
        /// </summary>
        private void LogMessageProcessor(DisplayMessage dm)
        {
            if (IsEnabled && streamWriter != null && dm != null)
            {
                try
                {
                    if (dm.IsDisplayMessageWithCRLF)
                    {
                        streamWriter.Write(dm.Text);
                    }
                    else
                    {
                        streamWriter.WriteLine(dm.Text);
                    }
                }
                catch (Exception ){}
            }
        }

        private string loggingThreadName;
        private bool isEnabled;
        private string logPath;
        private string logFileName;
        private StreamWriter streamWriter;

    }
}
