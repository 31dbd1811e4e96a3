/*
 * Runs a report through its send and save steps on a background task and reports the outcome
 * through FileOperationCompleted. ProcessReport writes the report file, and when sending it
 * creates an Azure DevOps entry, builds the zip, attaches screen captures, adds a comment listing
 * the user attachments and uploads the zipped files. When saving it then runs SaveFile. Send and
 * save errors are held until both steps have been tried, then turned into one event with success
 * or the exception. OnWindowClosing depends on the report and bug id that ProcessReport stored:
 * with a nonzero id it uploads the renamed log, then deletes the working files and sets the
 * ManualResetEvent.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BugReportingUtilityModules.Model;
using ZenroFen.Model;
using NLog;

namespace BugReportingUtilityModules.ViewModel
{
    internal class ReportProcessor
    {
        /// <summary>
        /// Line width passed to StringLengthMonitor when building the attachment-list comment;
        /// breaks are added only once a line reaches this length.
        /// </summary>
        private const int MAX_ATTACHMENT_COMMENT_LINE_LENGTH = 40;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The file operations
        /// </summary>
        private FileOperations fileOperations;
        /// <summary>
        /// The azure dev ops processed report identifier
        /// </summary>
        private int azureDevOpsProcessedReportBugId;
        /// <summary>
        /// Kept so OnWindowClosing can find the report's file names after processing has finished.
        /// </summary>
        private Report processedReport;
        private ReportViewModel reportViewModel;
        /// <summary>
        /// Stored by ProcessReport so the final log upload in OnWindowClosing can use the same
        /// token.
        /// </summary>
        private CancellationToken cancellationToken;

        /// <summary>
        /// Occurs when [file operation completed].
        /// </summary>
        public event EventHandler<EventArgsFileOperationCompleted> FileOperationCompleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportProcessor" /> class.
        /// </summary>
        /// <param name="fileOperations">The file operations.</param>
        /// <param name="reportViewModel"></param>
        internal ReportProcessor(FileOperations fileOperations, ReportViewModel reportViewModel)
        {
            this.reportViewModel = reportViewModel;
            this.fileOperations = fileOperations;
        }

        /// <summary>
        /// Returns the failure instead of throwing, so the caller can decide which error wins; a
        /// null or empty path does nothing and returns null. The capture is renamed in its own
        /// folder to the report file name without extension, then Definitions.Space, then
        /// ScreenCapture.png or ScreenCaptureAlternative.png; for example a report named
        /// Report1.brpt turns the capture into Report1, the space, and ScreenCapture.png.
        /// </summary>
        private Exception AddScreenCapture(AzureDevOps azureDevOps, Report report, string screenCaptureFilePath, bool isAlternate, CancellationToken cancellationToken)
        {
            Exception rv = null;
            string suffix = isAlternate ? " Alternate" : string.Empty;
            if (!string.IsNullOrEmpty(screenCaptureFilePath))
            {
                try
                {
                    string screenCaptureFileName = (isAlternate ? "ScreenCaptureAlternative.png" : "ScreenCapture.png");
                    string sourceFile = screenCaptureFilePath;    // the current full screen capture path+filename
                    screenCaptureFilePath = Path.Combine(Path.GetDirectoryName(screenCaptureFilePath), Path.GetFileNameWithoutExtension(report.ReportFileName) + Definitions.Space + screenCaptureFileName);

                    // rename the file
                    File.Move(sourceFile, screenCaptureFilePath);

                    // The new path is written back to report.FileOperations, so later code refers
                    // to the renamed file rather than the original capture.
                    if (isAlternate)
                    {
                        report.FileOperations.ScreenCaptureFilePathAlternative = screenCaptureFilePath;
                    }
                    else
                    {
                        report.FileOperations.ScreenCaptureFilePath = screenCaptureFilePath;
                    }

                    // Uses the bug id stored by ProcessReport, so CreateEntry must already have
                    // run.
                    azureDevOps.AddAttachment(screenCaptureFilePath, azureDevOpsProcessedReportBugId, "image/png", "Captured Screen Image", "Screen Capture", cancellationToken);
                }
                catch (Exception ex)
                {
                    logger.Error(ex.ConstructExceptionDescription("Exception caught sending" + suffix + " screen capture to Azure DevOps.", true));
                    rv = new Exception("Azure DevOps Exception Attaching Screen Capture" + suffix, ex);
                }
            }

            return rv;
        }

        /// <summary>
        /// Processes the report.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="isUnhandledExceptionReport"></param>
        /// <param name="ssoBox"></param>
        /// <param name="cancellationToken"></param>
        public void ProcessReport(Report report, bool isUnhandledExceptionReport, SendSaveOptionsBox ssoBox, CancellationToken cancellationToken)
        {
            // Stored before the task starts so OnWindowClosing can still reach the report after
            // this method returns.
            processedReport = report;
            this.cancellationToken = cancellationToken;

            // The whole pipeline runs inside Task.Run and the method returns at once; callers
            // learn the outcome only from FileOperationCompleted, raised exactly once by either
            // the success path or the outer catch.
            Action action = () =>
            {
                bool saveIsSucceeded = true;
                bool fileMoved = true;
                Exception sendingException = null;
                Exception savingException = null;

                try
                {
                    fileOperations.CreateReportFile(report, isUnhandledExceptionReport);

                    // Both flags are cleared here so each is true only once its own step has
                    // finished.
                    report.IsSent = false;
                    report.IsSaved = false;

                    AzureDevOps azureDevOps = AzureDevOps.Instance;

                    try
                    {
                        // With sending off the id is 0, which OnWindowClosing takes to mean no
                        // entry exists and so skips the log upload.
                        azureDevOpsProcessedReportBugId = ssoBox.IsSend
                                                            ? azureDevOps.CreateEntry(report, isUnhandledExceptionReport, this.cancellationToken)
                                                            : 0;
                    }
                    catch (Exception ex1)
                    {
                        sendingException = new Exception("Azure DevOps Exception caught while Creating the Problem Report", ex1);
                        // When saving is also requested, a failed entry creation is only recorded
                        // so the save can still run; otherwise it goes straight to the outer
                        // catch.
                        if (!ssoBox.IsSave)
                        {
                            throw sendingException;
                        }
                    }

                    // The zip is always built: with the bug id when an entry exists, and without
                    // it when only saving or when entry creation failed.
                    try
                    {
                        if (ssoBox.IsSend && (sendingException == null))
                        {
                            fileOperations.CreateZipFile(report, azureDevOpsProcessedReportBugId, isUnhandledExceptionReport);
                        }
                        else
                        {
                            fileOperations.CreateZipFile(report, isUnhandledExceptionReport);
                        }
                    }
                    catch (Exception ex2)
                    {
                        // A zip failure aborts everything, including a requested save, because it
                        // is thrown straight to the outer catch.
                        throw new Exception("Zip File Creation Exception", ex2);
                    }

                    if (ssoBox.IsSend && (sendingException == null))
                    {
                        try
                        {
                            // Each capture is tried unless its capture method failed, and the
                            // alternate is tried even when the primary upload failed. When both
                            // fail, the primary error is kept.
                            sendingException = fileOperations.OriginalCaptureScreenMethodFailed ? null : AddScreenCapture(azureDevOps, report, fileOperations.ScreenCaptureFilePath, false, cancellationToken);
                            Exception sendingExceptionAlternateMethod = fileOperations.AlternativeCaptureScreenMethodFailed ? null : AddScreenCapture(azureDevOps, report, fileOperations.ScreenCaptureFilePathAlternative, true, cancellationToken);
                            if (sendingException == null)
                            {
                                sendingException = sendingExceptionAlternateMethod;
                            }

                            if (sendingException == null)
                            {
                                // Builds a comment such as the prefix "The 2 user-attached files
                                // in the attached archive are: ", then a.txt, b.log and a closing
                                // period. Because the prefix alone exceeds 40 characters, a line
                                // break is placed before the first name.
                                if (report?.Attachments?.Count > 0)
                                {
                                    int count = report.Attachments.Count;
                                    string prefix = count == 1
                                                        ? "The one user-attached file in the attached archive is: "
                                                        : $"The {count} user-attached files in the attached archive are: ";

                                    StringLengthMonitor rv = new StringLengthMonitor(MAX_ATTACHMENT_COMMENT_LINE_LENGTH, prefix);
                                    bool firstTime = true;
                                    foreach (var item in report.Attachments)
                                    {
                                        rv.AppendListItem(item.FileName, firstTime);
                                        firstTime = false;
                                    }

                                    // An empty final item with the period as substitute puts the
                                    // period after the last name in place of a comma; if that line
                                    // is already full, the period comes before a line break.
                                    rv.AppendListItem(string.Empty, false, Definitions.PeriodAsCharacter);
                                    // The line breaks and spaces are converted to HTML breaks and
                                    // HTML spaces before the comment is posted to the entry.
                                    azureDevOps.AddComment(azureDevOpsProcessedReportBugId, AzureDevOps.ReplaceSpaceWithHTMLSpace(AzureDevOps.ReplaceNewLinesWithHTMLBreaks(rv.ToString())), this.cancellationToken);
                                }
                            }

                            if (sendingException == null)
                            {
                                // IsSent becomes true only after the zipped upload succeeds; the
                                // attachment title depends on whether the parent view model marks
                                // this as a crash report.
                                azureDevOps.AddZippedAttachment(report, azureDevOpsProcessedReportBugId, this.reportViewModel.IsCrashReport ? "Crash Report Files" : "Problem Report Files", this.cancellationToken);
                                report.IsSent = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Wraps any failure from the captures, the comment or the zipped
                            // upload as the single sending error.
                            sendingException = new Exception("Azure DevOps Exception Attaching Main Attachment", ex);
                        }
                    }

                    // Saving runs even when sending failed, because sending errors were held
                    // rather than thrown.
                    if (ssoBox.IsSave)
                    {
                        try
                        {
                            Exception saveException = null;
                            SaveFile sf = new SaveFile();
                            // SaveReport returns false when the user closes the save dialog
                            // without confirming, which is reported below as a cancellation.
                            saveIsSucceeded = sf.SaveReport(report, isUnhandledExceptionReport, out fileMoved, out saveException);
                            if (saveException != null)
                            {
                                saveIsSucceeded = false;
                                throw new Exception("File Save Exception", saveException);
                            }

                            if (!saveIsSucceeded)
                            {
                                throw new Exception("User Cancelled from File Save Dialog.");
                            }
                        }
                        catch (Exception ex)
                        {
                            savingException = new Exception("Saving Exception", ex);
                        }
                    }

                    // Both failures are raised together as an AggregateException; otherwise
                    // whichever one occurred is thrown alone. Any of these reaches the outer catch
                    // and is reported with success false.
                    if ((sendingException != null) && (savingException != null))
                    {
                        throw new AggregateException(sendingException, savingException);
                    }

                    if (sendingException != null)
                    {
                        throw sendingException;
                    }

                    if (savingException != null)
                    {
                        throw savingException;
                    }

                    // Success is reported as false if cancellation was requested, even though no
                    // step threw.
                    FileOperationCompleted?.Invoke(this, new EventArgsFileOperationCompleted(report,
                                                                                                !cancellationToken.IsCancellationRequested,
                                                                                                ssoBox.SuccessDialogTitle,
                                                                                                ssoBox.FailureDialogTitle,
                                                                                                null,
                                                                                                ssoBox));
                }
                catch (Exception ex)
                {
                    // Catches the early throws (entry creation without save, zip creation) as well
                    // as the combined send and save errors, logs them and passes the exception in
                    // the event.
                    logger.Error(ex);
                    FileOperationCompleted?.Invoke(this, new EventArgsFileOperationCompleted(report,
                                                                                                false,
                                                                                                ssoBox.SuccessDialogTitle,
                                                                                                ssoBox.FailureDialogTitle,
                                                                                                ex,
                                                                                                ssoBox));
                }
            };

            Task.Run(action);
        }

        /// <summary>
        /// Called when [window closing].
        /// </summary>
        /// <param name="mre"></param>
        /// <returns></returns>
        public async Task OnWindowClosing(ManualResetEvent mre)
        {
            // Logging is closed first so the log file is no longer being written while it is moved
            // and uploaded.
            fileOperations?.CloseNLog(false);

            // Defaults to the original log path, so the delete below still gets a file name when
            // no upload happens.
            string movedLogPath = fileOperations.BRULogPath;

            // The final log is uploaded only when a report was processed, its log file exists and
            // an entry was created, that is, when the bug id is nonzero.
            if (this.processedReport != null &&
                    !string.IsNullOrEmpty(this.processedReport.GeneratedReportFileName) &&
                    (fileOperations != null) &&
                    (!string.IsNullOrEmpty(fileOperations.BRULogPath)) &&
                    File.Exists(fileOperations.BRULogPath) &&
                    (this.azureDevOpsProcessedReportBugId != 0))
            {
                var azureDevOps = AzureDevOps.Instance;

                if (azureDevOps != null)
                {
                    await Task.Run(() =>
                    {
                        try
                        {
                            // Making this a foreground thread keeps the process alive until the
                            // upload finishes, even if the window's closing lets the application
                            // exit.
                            Thread.CurrentThread.IsBackground = false;
                            string logDescription = "Final BRULog";
                            string attachmentFilePath = this.processedReport.ReportFileName;
                            if (!string.IsNullOrEmpty(attachmentFilePath))
                            {
                                // The log is renamed into the current directory as the report file
                                // name plus " BRU.log"; for example Report1.brpt gives
                                // "Report1.brpt BRU.log".
                                movedLogPath = Path.Combine(fileOperations.CurrentDirectory, Path.GetFileName(attachmentFilePath) + " BRU.log");
                                File.Move(fileOperations.BRULogPath, movedLogPath);
                            }

                            // If the report file name is empty, the log is uploaded from its
                            // original path. Any failure here is swallowed so that cleanup below
                            // still runs.
                            azureDevOps.AddAttachment(movedLogPath, this.azureDevOpsProcessedReportBugId, "text/plain", logDescription, "Bug Report Log", cancellationToken);
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
            }

            // Runs whether or not the upload happened, passing the moved log's file name along
            // with the report.
            fileOperations.DeleteAllFiles(processedReport, Path.GetFileName(movedLogPath));
            // Signals the waiting caller only after cleanup has finished.
            mre?.Set();
        }
    }
}
