/*
 * Drives a problem-report form: it holds the user's name, company, email and problem details as
 * validated fields, keeps a list of attachments, and turns the form into a report that a
 * ReportProcessor sends, saves or both. The constructor wires field monitoring and the six
 * commands, and starts a self-rescheduling timer that writes server reachability into
 * IsSendReportEnabled; the commands' can-execute checks read IsFormValidated,
 * IsFileOperationPending, ArchiveGenerated and IsExiting. TheReport must be assigned before
 * attachments or report generation can work, because its setter loads autofill data and hooks
 * progress and archive events. A send or save runs GenerateReportExecute, then PrepareReport, then
 * the processor, whose completion event arrives in Rp_FileOperationCompleted to show the result
 * and clear the pending flag. OnWindowClosing asks before discarding edits, waits for any active
 * processor and releases the semaphore.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BugReportingUtilityModules.EventArgsObjects;
using BugReportingUtilityModules.Events;
using BugReportingUtilityModules.Exceptions;
using BugReportingUtilityModules.Model;
using ZenroFen.Model;
using NLog;
using Timer = System.Timers.Timer;

namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// Derived classes must supply IsCrashReport and SetReportSpecificFields, and may override
    /// ProblemReportUsedAsFormField, IsReportModified, SetExceptionText and OnLoadAutoFillData.
    /// </summary>
    public abstract class ReportViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private const string HTMLLineBreak = "<br>";
        /// <summary>
        /// Holds the items selected in the attachments list; RemoveAttachment is enabled only while
        /// this holds at least one item.
        /// </summary>
        private ObservableCollection<IArticulatedFilePath> selectedItems;
        private string communicationsConditionText;
        /// <summary>
        /// One-shot timer (AutoReset is false) that is restarted after every check, so each
        /// interval can depend on the result of the previous check.
        /// </summary>
        private Timer communicationsCheckTimer;
        private bool isExiting;
        private bool fileOperationSucceeded;
        private bool hasAnyTextBeenEnteredInValidatedField;
        private bool isAttachmentsDescriptionVisible;
        private bool archiveGenerated;
        /// <summary>
        /// Display list of attachments with the newest first, kept in step with the report's own
        /// attachment list by the add and remove helpers.
        /// </summary>
        private ObservableCollection<ViewModelArticulatedFilePath> attachmentsAdded;

        private const int MaxFileNames = 5;

        /// <summary>
        /// Stays null until TheReport is assigned; IsReportModified uses that null to choose how it
        /// detects user edits.
        /// </summary>
        private AutoFillData autoFillData;

        /// <summary>
        /// Starts unsignalled; OnWindowClosing sets it directly only when no report processor
        /// exists, otherwise it is handed to the processor's OnWindowClosing.
        /// </summary>
        public ManualResetEvent IsExitOK { get; private set; } = new ManualResetEvent(false);

        /// <summary>
        /// Any exception thrown while wiring is logged and swallowed, so construction still returns
        /// an instance even when part of the setup failed.
        /// </summary>
        public ReportViewModel(Logger logger)
        {
            try
            {
                // Send starts enabled; the first availability check on the background task
                // overwrites this value.
                this.isSendReportEnabled = true;
                this.communicationsConditionText = "Our problem report server is not online now. Please save the report, then\r\nemail it to your EVRARIA Photonics contact or Service (support@vendor.example).";
                this.SetFileOperationSucceededToDefault();
                this.addAttachmentViewModel = new AddAttachmentViewModel(this);
                this.attachmentsAdded = new ObservableCollection<ViewModelArticulatedFilePath>();
                this.logger = logger;
                if (string.IsNullOrEmpty(this.version) == false)
                {
                    logger.Info("BRU " + version);
                }

                this.company = new ValidatedField();
                this.fromEmailAddress = new ValidatedField();
                this.name = new ValidatedField();
                this.problemDetails = new ValidatedField();
                this.systemInformationCollectionProgress = new SystemInformationCollectionProgress(); 

                // Each monitored field reports its changes to ValidatedField_PropertyChanged,
                // which recomputes IsFormValidated over all monitored fields.
                this.MonitorValidatedField(this.fromEmailAddress);
                this.MonitorValidatedField(this.name);
                this.MonitorValidatedField(this.company);
                // This virtual property runs the derived override before the derived constructor
                // body has run, so an override must not depend on derived instance state.
                if (this.ProblemReportUsedAsFormField == true)
                {
                    this.MonitorValidatedField(this.ProblemDetails);
                }

                // Shared can-execute for the two commands that send: the form must be valid, the
                // server reachable, no send or save running and the window not closing.
                Func<object, bool> isValidated = (x => (this.IsFormValidated && this.IsSendReportEnabled && !this.IsFileOperationPending && !this.IsExiting));
                this.SendReport = new Utilities.Command(this, (x => this.GenerateReportExecute(new SendSaveOptionsBox(SendSaveOptionsBox.SendSaveOptions.Send, "Send Report Succeeded", "Send Report Failure"))), isValidated);
                // Saving leaves out the IsSendReportEnabled test, so a report can still be saved
                // while the server is unreachable.
                this.SaveReport = new Utilities.Command(this, (x => this.GenerateReportExecute(new SendSaveOptionsBox(SendSaveOptionsBox.SendSaveOptions.Save, "Save Report Succeeded", "Save Report Failure"))), x => this.IsFormValidated && !this.IsFileOperationPending && !this.IsExiting);
                this.SendAndSaveReport = new Utilities.Command(this, (x => this.GenerateReportExecute(new SendSaveOptionsBox(SendSaveOptionsBox.SendSaveOptions.SendAndSave, "Send & Save Report Succeeded", "Send & Save Report Failure"))), isValidated);
                // Sets IsCancellingUpload before signalling the token, so the completion handler
                // sees it and keeps the window open.
                this.CancelReport = new Utilities.Command(this, delegate (object x)
                {
                    this.IsCancellingUpload = true;
                    this.cancellationTokenSource.Cancel();
                }, x => !this.IsExiting);

                // Asks the user for a file through the attachment view model, lets the report's
                // file operations accept it, then copies the returned paths into the report and
                // the visible list. A file already in the report raises
                // ExceptionAddingAttachedFile, which is caught before the general handler so it
                // gets its own message.
                this.AddAttachment = new Utilities.Command(this, delegate (object x)
                {
                    try
                    {
                        AddToListOfAttachments(this.theReport.FileOperations.AddAttachment(this.addAttachmentViewModel.AddAttachment(this.window)));
                    }
                    catch (ExceptionAddingAttachedFile af)
                    {
                        string ErrPref = "Error: This file is already included in the Problem Report: ";
                        logger.Error(af.ConstructExceptionDescription(ErrPref, true));
                        MessageBox.Show(this.window, ErrPref + af.Message, "File already included in Problem Report", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    catch (Exception ex)
                    {
                        string ErrPref = "Exception caught while adding attachment: ";
                        logger.Error(ex.ConstructExceptionDescription(ErrPref, true));
                        MessageBox.Show(this.window, ErrPref + ex.Message, "Exception caught!", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }, (o => (this.theReport != null) && !this.IsFileOperationPending && !this.ArchiveGenerated && !this.IsExiting));

                // Removes the selected items through the report's file operations, then drops the
                // returned items from both attachment lists.
                this.RemoveAttachment = new Utilities.Command(this, delegate (object x)
                {
                    try
                    {
                        this.RemoveFromListOfAttachments(this.theReport.FileOperations.RemoveAttachment(this.selectedItems));
                    }
                    catch (Exception ex)
                    {
                        string ErrPref = "Exception caught while removing attachments: ";
                        logger.Error(ex.ConstructExceptionDescription(ErrPref, true));
                        MessageBox.Show(this.window, ErrPref + ex.Message, "Exception caught!", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }, (o => (this.theReport != null) && !this.IsFileOperationPending && !this.ArchiveGenerated && !this.IsExiting && ((this.selectedItems?.Count ?? 0) > 0)));


                // Runs the first availability check, which supplies the timer's initial interval,
                // off the constructing thread.
                Task.Run(() =>
                {
                    // The interval is in milliseconds: 10000 after a successful check and 2000
                    // after a failed one.
                    communicationsCheckTimer = new Timer(CheckForServerAvailability()) { AutoReset = false };
                    communicationsCheckTimer.Elapsed += CommunicationsCheckTimer_Elapsed;
                    communicationsCheckTimer.Start();
                });
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// A reachable server is rechecked every 10 s and an unreachable one every 2 s, so a
        /// restored connection is noticed within about 2 seconds.
        /// </summary>
        private readonly int checkForServerAvailabilityTimeConnected = (1000 * 10);
        private readonly int checkForServerAvailabilityTimeNotConnected = (1000 * 2);

        /// <summary>
        /// Recomputes the interval from a fresh check and restarts the timer; because AutoReset is
        /// false, checks never overlap and the next one is scheduled only after this one returns.
        /// </summary>
        private void CommunicationsCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.communicationsCheckTimer.Interval = CheckForServerAvailability();
            this.communicationsCheckTimer.Start();
        }

        /// <summary>
        /// Writes the reachability result into IsSendReportEnabled, which raises a property change
        /// and feeds the send commands' can-execute; any exception counts as unreachable. Returns
        /// the delay until the next check in milliseconds.
        /// </summary>
        private int CheckForServerAvailability()
        {
            try
            {
                AzureDevOps azureDevOps = AzureDevOps.Instance;

                logger.Info("Calling IsDefectManagementSystemAvailable.");
                // Times the call, so the log records how long the accessibility test took together
                // with its result and server type.
                DateTime before = DateTime.Now;
                AzureDevOps.ServerType serverType = AzureDevOps.ServerType.AzureDevOpsService;
                IsSendReportEnabled = azureDevOps.IsDefectManagementSystemAccessible(out serverType);
                TimeSpan timeElapsed = DateTime.Now - before;
                logger.Info(string.Format("IsDefectManagementSystemAccessible [{0}, {1}] took {2}.", IsSendReportEnabled, serverType, timeElapsed.ToString()));
            }
            catch (Exception)
            {
                IsSendReportEnabled = false;
            }

            return (IsSendReportEnabled) ? this.checkForServerAvailabilityTimeConnected : this.checkForServerAvailabilityTimeNotConnected;
        }

        /// <summary>
        /// Completes an asynchronous delegate call started by DisplayMessageBoxAsynchronously; the
        /// delegate travels in AsyncState, so EndInvoke is called on the same instance that began
        /// the call.
        /// </summary>
        private void EndInvokeCallback(IAsyncResult result)
        {
            EventHandler<EventArgsMessageBoxParameters> caller = (EventHandler<EventArgsMessageBoxParameters>)result.AsyncState;
            caller.EndInvoke(result);
        }

        /// <summary>
        /// Raises DisplayMessageBoxEvent without waiting for its handlers; nothing happens when no
        /// handler is attached.
        /// </summary>
        public void DisplayMessageBoxAsynchronously(object sender, EventArgsMessageBoxParameters args)
        {
            this.DisplayMessageBoxEvent?.BeginInvoke(sender, args, new AsyncCallback(EndInvokeCallback), DisplayMessageBoxEvent);
        }

        /// <summary>
        /// Raised after a successful send or save, unless the user had asked to cancel the upload.
        /// </summary>
        public event System.EventHandler CloseWindow;

        public event System.EventHandler<EventArgsMessageBoxParameters> DisplayMessageBoxEvent;

        /// <summary>
        /// Raised from OnWindowClosing after the semaphore has been released and closed.
        /// </summary>
        public event System.EventHandler BruSemaphoreClosed;

        /// <summary>
        /// Passed to ReportProcessor.ProcessReport with each send or save.
        /// </summary>
        public abstract bool IsCrashReport { get; }

        /// <summary>
        /// Called first by PrepareReport, before the shared customer fields are filled in.
        /// </summary>
        protected abstract void SetReportSpecificFields();

        /// <summary>
        /// Severity and priority are written into every report that PrepareReport fills in.
        /// </summary>
        public readonly string DefaultSeverity = "1 - Critical";

        public readonly int DefaultPriority = 1;

        private ValidatedField company;
        public ValidatedField Company
        {
            get
            {
                return this.company;
            }
            set
            {
                if (value != this.company)
                {
                    this.company = value;
                    this.OnPropertyChanged("Company");
                }
            }
        }

        private System.Drawing.Bitmap errorIcon;
        public System.Drawing.Bitmap ErrorIcon
        {
            get
            {
                return this.errorIcon;
            }
            set
            {
                if (this.errorIcon != value)
                {
                    this.errorIcon = value;
                    this.OnPropertyChanged(nameof(this.ErrorIcon));
                }
            }
        }

        private ValidatedField fromEmailAddress;
        public ValidatedField FromEmailAddress
        {
            get
            {
                return this.fromEmailAddress;
            }
            set
            {
                if (value != this.FromEmailAddress)
                {
                    this.fromEmailAddress = value;
                    this.OnPropertyChanged("FromEmailAddress");
                }
            }
        }

        private bool isCancellingUpload;
        public bool IsCancellingUpload
        {
            get
            {
                return this.isCancellingUpload;
            }
            set
            {
                if (value != this.isCancellingUpload)
                {
                    this.isCancellingUpload = value;
                    this.OnPropertyChanged("IsCancellingUpload");
                }
            }
        }

        private bool isFormValidated;
        public bool IsFormValidated
        {
            get
            {
                return this.isFormValidated;
            }
            set
            {
                if (value != this.isFormValidated)
                {
                    this.isFormValidated = value;
                    this.OnPropertyChanged("IsFormValidated");
                }
            }
        }

        /// <summary>
        /// Counts as modified when text was entered in a validated field or while attachments are
        /// listed. Before autofill data exists, any non-empty name, company or email also counts;
        /// after that, only changes reported by the autofill data do. OnWindowClosing uses this to
        /// decide whether to ask before discarding.
        /// </summary>
        public virtual bool IsReportModified
        {
            get
            {
                Boolean isReportModified = this.hasAnyTextBeenEnteredInValidatedField;

                if (this.autoFillData == null)
                {
                    isReportModified |= string.IsNullOrEmpty(Name.FieldValue) == false;
                    isReportModified |= string.IsNullOrEmpty(Company.FieldValue) == false;
                    isReportModified |= string.IsNullOrEmpty(FromEmailAddress.FieldValue) == false;
                }
                else
                {
                    isReportModified |= this.autoFillData.IsAutoFillDataChanged();
                }

                isReportModified |= this.IsAttachmentsDescriptionVisible;
                return isReportModified;
            }
        }

        /// <summary>
        /// Set true after a successful send or save; while true, OnWindowClosing skips the discard
        /// prompt.
        /// </summary>
        private bool isReportSentOrSaved;
        public bool IsReportSentOrSaved
        {
            get
            {
                return this.isReportSentOrSaved;
            }
            set
            {
                if (this.isReportSentOrSaved != value)
                {
                    this.isReportSentOrSaved = value;
                    this.OnPropertyChanged("IsReportSentOrSaved");
                }
            }
        }

        /// <summary>
        /// Written both from the constructor and from the background availability checks, which run
        /// on the thread-pool task and in timer callbacks.
        /// </summary>
        private bool isSendReportEnabled;
        public bool IsSendReportEnabled
        {
            get
            {
                return this.isSendReportEnabled;
            }
            set
            {
                if (value != this.isSendReportEnabled)
                {
                    this.isSendReportEnabled = value;
                    this.OnPropertyChanged("IsSendReportEnabled");
                }
            }
        }

        private ValidatedField name;
        public ValidatedField Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (value != this.name)
                {
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }


        private ValidatedField problemDetails;
        public ValidatedField ProblemDetails
        {
            get
            {
                return this.problemDetails;
            }
            set
            {
                if (value != this.problemDetails)
                {
                    this.problemDetails = value;
                    this.OnPropertyChanged("ProblemDetails");
                }
            }
        }

        /// <summary>
        /// The base form does not require problem details; an override returning true adds
        /// ProblemDetails to the monitored fields in the constructor.
        /// </summary>
        public virtual bool ProblemReportUsedAsFormField
        {
            get
            {
                return false;
            }
        }
        public ICommand AddAttachment { get; internal set; }

        public ICommand RemoveAttachment { get; internal set; }

        public ICommand SendAndSaveReport { get; internal set; }

        public ICommand CancelReport { get; internal set; }

        public ICommand SaveReport { get; internal set; }

        public ICommand SendReport { get; internal set; }

        private Report theReport;
        /// <summary>
        /// Every assignment, even of the same report, reloads autofill data, reconnects the
        /// progress object, subscribes to ArchiveGenerated and refreshes the exception text. The
        /// new report is dereferenced right away, so it must not be null.
        /// </summary>
        public Report TheReport
        {
            get
            {
                return this.theReport;
            }
            set
            {
                this.theReport = value;
                this.autoFillData = LoadAutoFillData();
                this.theReport.FileOperations.SetSystemInformationCollectionProgress(this.systemInformationCollectionProgress);
                this.theReport.FileOperations.ArchiveGenerated += FileOperations_ArchiveGenerated;
                this.SetExceptionText(this.TheReport?.ProvidedException?.ToString() ?? string.Empty);
                this.OnPropertyChanged("TheReport");
            }
        }

        /// <summary>
        /// Once the archive exists, the add and remove attachment commands become unavailable.
        /// </summary>
        private void FileOperations_ArchiveGenerated(object sender, EventArgsArchiveGenerated e)
        {
            this.ArchiveGenerated = e.ArchiveGenerated;
        }

        private string version;
        public string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                if (this.version != value)
                {
                    this.version = value;
                    logger.Log(LogLevel.Info, "Bug Reporting Utility: " + this.version);
                    this.OnPropertyChanged("Version");
                }
            }
        }

        /// <summary>
        /// Ignores null; the list is created on first use, and a field passed twice gets two
        /// handlers and two list entries.
        /// </summary>
        protected void MonitorValidatedField(ValidatedField validatedField)
        {
            if (validatedField != null)
            {
                validatedField.PropertyChanged += new PropertyChangedEventHandler(this.ValidatedField_PropertyChanged);
                if (this.monitoredValidatedFields == null)
                {
                    this.monitoredValidatedFields = new List<ValidatedField>();
                }

                this.monitoredValidatedFields.Add(validatedField);
            }
        }

        /// <summary>
        /// Hook that receives the provided exception's text each time TheReport is set; the base
        /// ignores it.
        /// </summary>
        protected virtual void SetExceptionText(string exceptionText)
        {
            // Do nothing.
        }

        /// <summary>
        /// Copies the form into TheReport, rebuilding Description from empty so that repeated sends
        /// do not pile up text. For example, name "Ann" with an empty company and email and details
        /// "Crash" gives "Name: Ann", a newline, a blank line, then "Crash" and a newline. The
        /// method either returns true or logs and rethrows, so callers never see false.
        /// </summary>
        private bool PrepareReport()
        {
            Boolean isPrepared = false;
            try
            {
                this.SetReportSpecificFields();

                // Append Name, Company and Email to the Description
                this.TheReport.Description = string.Empty;
                if (string.IsNullOrEmpty(Name.FieldValue) == false)
                {
                    this.TheReport.CustomerName = this.Name.FieldValue;
                    this.TheReport.Description += "Name: " + this.Name.FieldValue + Environment.NewLine;
                }

                if (string.IsNullOrEmpty(Company.FieldValue) == false)
                {
                    this.TheReport.Description += "Company: " + this.Company.FieldValue + Environment.NewLine;
                }

                if (string.IsNullOrEmpty(FromEmailAddress.FieldValue) == false)
                {
                    this.TheReport.CustomerEmail = this.FromEmailAddress.FieldValue;
                    this.TheReport.Description += "Email: " + this.FromEmailAddress.FieldValue + Environment.NewLine;
                }

                if (!string.IsNullOrEmpty(Company.FieldValue))
                {
                    this.TheReport.CustomerCompany = Company.FieldValue;
                }

                this.TheReport.Description += (Environment.NewLine + this.ProblemDetails.FieldValue + Environment.NewLine);
                this.TheReport.Version = "1.0.0.X";

                this.TheReport.Op_sys = "Windows";
                this.TheReport.Platform = "PC";
                this.TheReport.Priority = this.DefaultPriority;
                this.TheReport.Severity = this.DefaultSeverity;

                isPrepared = true;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }

            return isPrepared;
        }

        /// <summary>
        /// Handles the processor's completion event. Each of the three outcomes (success, failure
        /// with an exception, failure without one) queues its dialog and state changes through
        /// BeginInvoke at Normal priority and clears IsFileOperationPending there. Afterwards the
        /// progress object is closed out with a status line built from the send and save results.
        /// </summary>
        private void Rp_FileOperationCompleted(object sender, EventArgsFileOperationCompleted e)
        {
            string errorMessage = string.Empty;
            string reportSavedFilePath = e?.Report?.FileNameToWhichTheReportMayHaveBeenMoved;
            // A stage that was not requested gets an empty text, so ConstructDialogErrorMessage
            // leaves it out.
            string sentMessage = e.SsoBox.IsSend ? (e.Report.IsSent ? $"Report Sent!" : "Report NOT Sent!") : string.Empty;
            string savedMessage = e.SsoBox.IsSave ? (e.Report.IsSaved ? $"Report Saved: {((string.IsNullOrEmpty(reportSavedFilePath) == false) ? reportSavedFilePath : string.Empty)}" : "Report NOT Saved!") : string.Empty;
            // FileOperationSucceeded is set at once, before the queued UI work runs.
            this.FileOperationSucceeded = e.Succeeded;

            if (e.Succeeded == true)
            {
                this.BeginInvoke(new System.Action(() =>
                {
                    StringBuilder dialogMessage = new StringBuilder();
                    if (e.SsoBox.IsSend)
                    {
                        dialogMessage.Append("Report Sent!");
                    }

                    if (e.SsoBox.IsSave)
                    {
                        if (dialogMessage.Length > 0)
                        {
                            dialogMessage.Append("\r\n");
                        }

                        dialogMessage.Append("Report Saved");
                        if (!string.IsNullOrEmpty(e?.Report?.FileNameToWhichTheReportMayHaveBeenMoved))
                        {
                            dialogMessage.Append($": {e.Report.FileNameToWhichTheReportMayHaveBeenMoved}");
                        }
                    }

                    string dlgMessage = dialogMessage.ToString();
                    MessageBox.Show(this.window, dlgMessage, e.SuccessDialogTitle);
                    this.IsReportSentOrSaved = true;
                    // If the user pressed Cancel, the window stays open even though the operation
                    // finished successfully.
                    if (this.isCancellingUpload == false)
                    {
                        this.CloseWindow?.Invoke(this, EventArgs.Empty);
                    }

                    this.IsFileOperationPending = false;
                }), DispatcherPriority.Normal);
            }
            else if (e.ExceptionCaught != null)
            {
                StringBuilder sb = new StringBuilder();
                // An AggregateException is unwrapped so each inner exception is written
                // separately, each up to the depth of 4 passed to AppendException.
                AggregateException aggrException = e.ExceptionCaught as AggregateException;
                int levelsToLookInto = 4;
                if (aggrException != null)
                {
                    foreach (Exception ex in aggrException.InnerExceptions)
                    {
                        sb.AppendException(ex, levelsToLookInto);
                    }
                }
                else
                {
                    sb.AppendException(e.ExceptionCaught, levelsToLookInto);
                }

                errorMessage = sb.ToString();
                this.BeginInvoke(new System.Action(() =>
                {
                    logger.Error(e.ExceptionCaught);
                    this.IsReportSentOrSaved = false;
                    MessageBox.Show(this.window, this.ConstructDialogErrorMessage(errorMessage, sentMessage, savedMessage), e.FailureDialogTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    this.IsFileOperationPending = false;
                }), DispatcherPriority.Normal);
            }
            else
            {
                // With no exception to report, the failure dialog title is the only error text
                // available.
                errorMessage = e.FailureDialogTitle;
                this.BeginInvoke(new System.Action(() =>
                {
                    string message = this.ConstructDialogErrorMessage(errorMessage, sentMessage, savedMessage);
                    logger.Error(message);
                    this.IsReportSentOrSaved = false;
                    MessageBox.Show(this.window, message, e.FailureDialogTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    this.IsFileOperationPending = false;
                }), DispatcherPriority.Normal);
            }

            string sent = e.SsoBox.IsSend ? (e.Report.IsSent ? $"Sent" : "Not Sent") : string.Empty;
            string saved = e.SsoBox.IsSave ? (e.Report.IsSaved ? $"Saved" : "Not Saved") : string.Empty;
            string stage1 = string.Empty;
            string stage2 = string.Empty;
            // A failed send is moved after the other stage so the status leads with what worked.
            // For example, a failed send with a successful save gives "Done (Saved/Not Sent)", and
            // a save-only run gives "Done (Saved)" because the empty send stage adds no slash.
            if (sent.Contains("Not"))
            {
                stage1 = saved;
                stage2 = sent;
            }
            else
            {
                stage1 = sent;
                stage2 = saved;
            }

            StringBuilder sb2 = new StringBuilder($"Done ({stage1}");
            if (string.IsNullOrEmpty(stage1) == false && string.IsNullOrEmpty(stage2) == false)
            {
                sb2.Append("/");
            }

            sb2.Append($"{stage2})");
            // Failures append the error text; a failed send with no exception gives "Done (Not
            // Sent) (Error: Send Report Failure)".
            if (e.Succeeded == false)
            {
                string addAppend = $" (Error: {errorMessage})";
                sb2.Append(addAppend);
            }

            this.SystemInformationCollectionProgress.Cleanup(sb2.ToString());
        }

        /// <summary>
        /// Joins the non-empty parts with CRLF; ("Send Report Failure", "Report NOT Sent!", "")
        /// gives two lines.
        /// </summary>
        private string ConstructDialogErrorMessage(string errorMessage, string sentMessage, string savedMessage)
        {
            string message = errorMessage;
            if(string.IsNullOrEmpty(sentMessage) == false)
            {
                message += "\r\n" + sentMessage;
            }

            if(string.IsNullOrEmpty(savedMessage) == false)
            {
                message += "\r\n" + savedMessage;
            }

            return message;
        }
        /// <summary>
        /// Depends on TheReport having been set, because autoFillData is only created in that
        /// setter.
        /// </summary>
        private void SaveAutofillData()
        {
            this.autoFillData.Save(this);
        }

        /// <summary>
        /// OnLoadAutoFillData runs after Load has finished, so derived classes see the loaded
        /// values.
        /// </summary>
        private AutoFillData LoadAutoFillData()
        {
            AutoFillData af = new AutoFillData();
            af.Load(this);
            this.OnLoadAutoFillData();
            return af;
        }

        protected virtual void OnLoadAutoFillData()
        {
            // Do nothing
        }

        /// <summary>
        /// Entry point of the three send and save commands; ssob is the SendSaveOptionsBox bound in
        /// the constructor. Autofill data is saved and the pending flag raised before preparation,
        /// so the commands' can-execute checks fail for the whole run. Any exception shows a dialog
        /// titled with the option's failure title and clears the pending flag.
        /// </summary>
        private void GenerateReportExecute(object ssob)
        {
            this.SystemInformationCollectionProgress.ProgressBarMessage = string.Empty;
            string failureTitle = "Failure Generating Report";
            this.SaveAutofillData();
            this.SetFileOperationSucceededToDefault();
            this.IsFileOperationPending = true;
            this.SystemInformationCollectionProgress.Initialize();
            try
            {
                SendSaveOptionsBox sendSaveOptionsBox = ssob as SendSaveOptionsBox;
                if (sendSaveOptionsBox == null)
                {
                    throw new Exception("Internal Software Error: GenerateReportExecute was invoked with an improper argument.");
                }

                failureTitle = sendSaveOptionsBox.FailureDialogTitle;
                if (this.PrepareReport() == true)
                {
                    // The previous processor is detached first, so its completion event can no
                    // longer reach this view model.
                    if (this.currentReportProcessor != null)
                    {
                        this.currentReportProcessor.FileOperationCompleted -= this.Rp_FileOperationCompleted;
                    }

                    this.currentReportProcessor = new ReportProcessor(this.TheReport.FileOperations, this);
                    this.currentReportProcessor.FileOperationCompleted += this.Rp_FileOperationCompleted;
                    this.IsFileOperationPending = true;
                    // A fresh token source is created for each run; CancelReport signals it.
                    cancellationTokenSource = new CancellationTokenSource();
                    this.currentReportProcessor.ProcessReport(this.TheReport, this.IsCrashReport, sendSaveOptionsBox, cancellationTokenSource.Token);                   
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                MessageBox.Show(this.window, ex.Message, failureTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                this.IsReportSentOrSaved = false;
                this.IsFileOperationPending = false;
            }
        }

        /// <summary>
        /// When the changed field is valid and non-empty, IsFormValidated is recomputed from every
        /// monitored field; otherwise it is cleared. For example, a valid name with a company that
        /// is not valid yields false.
        /// </summary>
        private void ValidatedField_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidatedField validatedField = sender as ValidatedField;
            if (validatedField != null)
            {
                if (validatedField.IsValidated && string.IsNullOrEmpty(validatedField.FieldValue) == false)
                {
                    bool isFormValid = (this.monitoredValidatedFields.Count > 0);
                    foreach (ValidatedField v in this.monitoredValidatedFields)
                    {
                        isFormValid = isFormValid && v.IsValidated;
                        if (isFormValid == false)
                        {
                            break;
                        }
                    }

                    this.IsFormValidated = isFormValid;
                }
                else
                {
                    this.IsFormValidated = false;
                }
            }
        }

        private bool isFileOperationPending;
        /// <summary>
        /// Any change to the pending state also clears IsCancellingUpload, so a cancel request
        /// never carries over into the next run.
        /// </summary>
        public bool IsFileOperationPending
        {
            get
            {
                return this.isFileOperationPending;
            }
            set
            {
                if (this.isFileOperationPending != value)
                {
                    this.IsCancellingUpload = false;
                    this.isFileOperationPending = value;
                    this.OnPropertyChanged(nameof(this.IsFileOperationPending));
                }
            }
        }

        /// <summary>
        /// Returns true when closing should be cancelled. If the report was neither sent nor saved
        /// and looks modified, a Yes/No dialog that defaults to No is shown through Invoke, so
        /// cancelClosing is settled before it is read. Once closing is confirmed, the method sets
        /// IsExiting, which disables every command, waits for any active processor, then releases
        /// and closes the semaphore.
        /// </summary>
        public async Task<bool> OnWindowClosing()
        {
            Boolean cancelClosing = false;

            try
            {
                if ((IsReportSentOrSaved == false) && this.IsReportModified)
                {
                    this.Invoke(new System.Action(() =>
                    {
                        if (MessageBox.Show(this.window, "Do you want to close this window?" + Environment.NewLine + "You will lose any information you entered.", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.No)
                        {
                            cancelClosing = true;
                        }
                    }), DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            if (cancelClosing == false)
            {
                this.IsExiting = true;
                logger.Info($"Problem Report Utility Window Closing.");
            }

            // Decided before the processor reference is cleared: when a processor exists, IsExitOK
            // is handed to it instead of being set here.
            Boolean letTheUIThreadExit = cancelClosing == false && this.currentReportProcessor == null;
            if (cancelClosing == false && this.currentReportProcessor != null)
            {
                await this.currentReportProcessor.OnWindowClosing(this.IsExitOK);
                this.currentReportProcessor.FileOperationCompleted -= this.Rp_FileOperationCompleted;
                this.currentReportProcessor = null;
            }

            if (cancelClosing == false && this.bruSemaphore != null)
            {
                this.bruSemaphore.Release();
                this.bruSemaphore.Close();
                this.BruSemaphoreClosed?.Invoke(this, new System.EventArgs());
            }

            if (letTheUIThreadExit == true)
            {
                this.IsExitOK?.Set();
            }

            return cancelClosing;
        }

        private SystemInformationCollectionProgress systemInformationCollectionProgress;
        public SystemInformationCollectionProgress SystemInformationCollectionProgress
        {
            get
            {
                return this.systemInformationCollectionProgress;
            }
            set
            {
                if (value != this.systemInformationCollectionProgress)
                {
                    this.systemInformationCollectionProgress = value;
                    this.OnPropertyChanged(nameof(this.SystemInformationCollectionProgress));
                }
            }
        }

        /// <summary>
        /// Success is the default, so the flag reads true at the start of each run until a
        /// completion reports otherwise.
        /// </summary>
        private void SetFileOperationSucceededToDefault()
        {
            this.FileOperationSucceeded = true;
        }
        private Window window;
        public Window Window
        {
            get
            {
                return this.window;
            }
            set
            {
                if (value != this.window)
                {
                    this.window = value;
                    this.OnPropertyChanged(nameof(this.Window));
                }
            }
        }
        private Semaphore bruSemaphore;
        public Semaphore BruSemaphore
        {
            get
            {
                return this.bruSemaphore;
            }
            set
            {
                if (value != this.bruSemaphore)
                {
                    this.bruSemaphore = value;
                    this.OnPropertyChanged(nameof(this.BruSemaphore));
                }
            }
        }
        public bool IsAttachmentsDescriptionVisible
        {
            get
            {
                return this.isAttachmentsDescriptionVisible;
            }
            set
            {
                if (value != this.isAttachmentsDescriptionVisible)
                {
                    this.isAttachmentsDescriptionVisible = value;
                    this.OnPropertyChanged(nameof(this.IsAttachmentsDescriptionVisible));
                }
            }
        }


        /// <summary>
        /// Skips a null list, null entries and empty paths; each accepted path goes to the top of
        /// the visible list and makes the attachment description visible.
        /// </summary>
        private void AddToListOfAttachments(List<ArticulatedFilePath> fileNames)
        {
            if ((fileNames != null) && (fileNames.Count > 0))
            {
                foreach (ArticulatedFilePath afp in fileNames)
                {
                    if (string.IsNullOrEmpty(afp?.FullPath) == false)
                    {
                        this.theReport.Attachments.Add(afp);
                        this.attachmentsAdded.Insert(0, new ViewModelArticulatedFilePath(afp));
                        this.IsAttachmentsDescriptionVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first item matching the predicate, if there is one.
        /// </summary>
        private void RemoveItem<T>(Func<IArticulatedFilePath, bool> predicate, ObservableCollection<T> items) where T : class, IArticulatedFilePath
        {
            T obj = items.Where(predicate).FirstOrDefault() as T;
            if (obj != null)
            {
                items.Remove(obj);
            }
        }

        /// <summary>
        /// Paths are matched ordinally, and so case-sensitively, then removed from both the
        /// report's attachments and the visible list; the description is hidden once the visible
        /// list is empty.
        /// </summary>
        private void RemoveFromListOfAttachments(ObservableCollection<IArticulatedFilePath> itemsToBeRemoved)
        {
            if ((itemsToBeRemoved?.Count ?? 0) > 0)
            {
                foreach (IArticulatedFilePath afp in itemsToBeRemoved)
                {
                    if (string.IsNullOrEmpty(afp?.FullPath) == false)
                    {
                        Func<IArticulatedFilePath, bool> filePathMatch = (x => (string.CompareOrdinal(x.FullPath, afp.FullPath) == 0));
                        this.RemoveItem(filePathMatch, this.theReport.Attachments);
                        this.RemoveItem(filePathMatch, this.attachmentsAdded);
                        this.IsAttachmentsDescriptionVisible = (attachmentsAdded.Count > 0);
                    }
                }
            }
        }

        private Logger logger;

        private AddAttachmentViewModel addAttachmentViewModel;

        private List<ValidatedField> monitoredValidatedFields;

        private ReportProcessor currentReportProcessor;

        private CancellationTokenSource cancellationTokenSource;
        public bool HasAnyTextBeenEnteredInValidatedField
        {
            get
            {
                return this.hasAnyTextBeenEnteredInValidatedField;
            }
            set
            {
                if (value != this.hasAnyTextBeenEnteredInValidatedField)
                {
                    this.hasAnyTextBeenEnteredInValidatedField = value;
                    this.OnPropertyChanged(nameof(this.HasAnyTextBeenEnteredInValidatedField));
                }
            }
        }

        public bool FileOperationSucceeded
        {
            get
            {
                return this.fileOperationSucceeded;
            }
            set
            {
                if (value != this.fileOperationSucceeded)
                {
                    this.fileOperationSucceeded = value;
                    this.OnPropertyChanged(nameof(this.FileOperationSucceeded));
                }
            }
        }

        /// <summary>
        /// Set once closing is confirmed; from then on, the can-execute check of every command
        /// returns false.
        /// </summary>
        public bool IsExiting
        {
            get
            {
                return this.isExiting;
            }
            set
            {
                if (value != this.isExiting)
                {
                    this.isExiting = value;
                    this.OnPropertyChanged(nameof(this.IsExiting));
                }
            }
        }

        public string CommunicationsConditionText
        {
            get
            {
                return this.communicationsConditionText;
            }
            set
            {
                if (value != this.communicationsConditionText)
                {
                    this.communicationsConditionText = value;
                    this.OnPropertyChanged("CommunicationsConditionText");
                }
            }
        }

        public ObservableCollection<ViewModelArticulatedFilePath> AttachmentsAdded
        {
            get { return this.attachmentsAdded; }
            set
            {
                if (value != this.attachmentsAdded)
                {
                    this.attachmentsAdded = value;
                    this.OnPropertyChanged("AttachmentsAdded");
                }
            }
        }

        /// <summary>
        /// Updated from the file operations' ArchiveGenerated event; while true, attachments can be
        /// neither added nor removed.
        /// </summary>
        public bool ArchiveGenerated
        {
            get { return this.archiveGenerated; }
            set
            {
                if (value != this.archiveGenerated)
                {
                    this.archiveGenerated = value;
                    this.OnPropertyChanged("ArchiveGenerated");
                }
            }
        }

        public ObservableCollection<IArticulatedFilePath> SelectedItems
        {
            get { return this.selectedItems; }
            set
            {
                if (value != this.selectedItems)
                {
                    this.selectedItems = value;
                    this.OnPropertyChanged("SelectedItems");
                }
            }
        }
    }
}
