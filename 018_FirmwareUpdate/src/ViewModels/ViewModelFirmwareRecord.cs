/*
 * Grid-row view model for one scan controller in a firmware update window. It tracks the
 * controller's reported version and the version derived from its installed RPMs, filters the
 * versions the row may move to, and runs an update job that copies files to the controller, waits
 * for it to take them in, waits for the expected version to appear, then restores scanner files.
 * Subclasses choose the operation by supplying the files to process, the button cell, the message
 * formats and whether this is a firmware upgrade. Most setters raise PropertyChanged and recompute
 * enablement flags so the grid follows state changes. A background HTTP fetch refreshes installed
 * RPMs and then the current version; squelch deadlines and a pause flag throttle or stop those
 * fetches while a job runs. Native ScanPack calls are serialized on a lock object shared with the
 * parent view model.
 */
using FirmwareUpdate.Exceptions;
using FirmwareUpdate.Extensions;
using FirmwareUpdate.Resources;
using FirmwareUpdate.ViewModels.LogEntries;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.ViewModels;
using ScanPackHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CA1707 // Naming Styles
namespace FirmwareUpdate.ViewModels
{
    /// <summary>
    /// Implements the logging interfaces by forwarding to its own ViewModelLogControl or to the
    /// parent's logging window. Each instance takes an id from a static seed with Interlocked, so
    /// ids are distinct across threads and the first record gets 0.
    /// </summary>
    public abstract class ViewModelFirmwareRecord : ViewModelBase, FirmwareUpdateUtilities.Interfaces.ILoggingWindow, FirmwareUpdateUtilities.Interfaces.ILoggingWindowsConfigurationSet
    {
        /// <summary>
        /// False while a job is running; passed to the squelch setters, where it decides whether
        /// the long estimated processing interval applies.
        /// </summary>
        private bool updateCompleted;
        /// <summary>
        /// Direction of the whole job, set by SetUpgradeVariables; when both flags are false the
        /// versions are equal and FetchSelectedString picks the patch wording.
        /// </summary>
        private bool isOverallUpgrade;
        private bool isOverallDowngrade;
        /// <summary>
        /// Version captured at job start and compared against finalVersionDesired to fix the job
        /// direction.
        /// </summary>
        private CanonicalVersionNumber initialCurrentVersion;
        private CanonicalVersionNumber finalVersionDesired;
        /// <summary>
        /// Remember the last RPM fetch outcome so the log gets one debug line when requests
        /// recover, not one per poll.
        /// </summary>
        private bool webResponseUnsuccessfulLastTime;
        private bool webResponseTimedOutLastTime;
        private readonly int recordId;
        /// <summary>
        /// Number of RPM fetches in flight, changed with Interlocked; FetchInstalledRPMs lets at
        /// most one run, and PauseUpdatesAndWaitForNotFetching spins until it falls to zero.
        /// </summary>
        private int fetchCount;
        private SortOrderProgressCell progressColumnSortOrder;
        private bool recordProcessed;
        public const string TotalUpgradeProgressFileName = "total-upgrade-progress";
        public const string PathRemoteDbVar = "/var/db/";
        /// <summary>
        /// Stored copy of the abstract IsAvailable, taken by SetIsAvailableProxy, so bindings and
        /// ButtonClicked read a stored value instead of calling the override.
        /// </summary>
        private bool isAvailableProxy;
        /// <summary>
        /// Created fresh by ProcessJob for each job; UpgradeScanController, Restore and the pause
        /// wait use it for cancellation checks and aborts, so they rely on ProcessJob having run
        /// first.
        /// </summary>
        private ViewModelAbortContext abortContext;
        /// <summary>
        /// Seconds between post-install version checks, for a full EVRARIA image and for RPMs
        /// respectively.
        /// </summary>
        private const int EVRARIAFileCheckTimeSeconds = 15;
        private const int RPMFileCheckTimeSeconds = 5;
        private const int EVRARIAFileUpgradeTimeMinutesDefault = 25;   // An arbitrary (and conservative) period... off optical tests with under-1.2GB files
        private const int RPMFileUpgradeTimeMinutesDefault = 5;    // An arbitrary (and conservative) period... RPM upgrades have ran off indicators at 3s
        public const int EstimatedTimeMinutesUpgradeFirmwareDefault = 20;    // An arbitrary estimate of EVRARIA upgrade times
        public const int EstimatedTimeMinutesApplyRPMDefault = 05;    // An arbitrary estimate of RPM upgrade times
        private bool syncDomainNotFound;
        private bool syncDomainFoundButVersionInfoNotFound;
        public const string SyncDomainFoundButVersionInfoNotFoundFieldName = "SyncDomainFoundButVersionInfoNotFound";
        private ViewModelProgressCell progressInformation;
        private ViewModelDisableButtonCell buttonStateInformation;
        private BootFaults bootFaults;
        /// <summary>
        /// RPMs parsed from the controller's HTTP listing. The list object is also the lock for its
        /// refresh and for both RPM checks, so any code that reads or rewrites it must take the
        /// same lock.
        /// </summary>
        private List<ViewModelFileDescriptorRPM> installedRPMs;
        /// <summary>
        /// Passed as the first argument to the ScanPackLib calls in this class; zeroed by
        /// UnlockAndCloseSyncDomain, and a nonzero value clears SyncDomainNotFound.
        /// </summary>
        private uint sdh;
        private bool isScannerEmulator;
        public const string IsScannerEmulatorFieldName = nameof(IsScannerEmulator);
        private bool isVersionSelectionComboBoxEnabled;
        private bool isControllerSelectedForUpgrade;
        private bool isCustomerVersionPresent;
        private bool isEngineeringVersionSelected;
        private bool isEngineeringVersionEnabled;
        private ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus connectionStatus;
        private ScanPackLib.SyncDomainInformation scannerInfo;
        private string selectedVersion;
        private CanonicalVersionNumber selectedCanonicalVersionTruncated;
        private string name;
        private ViewModelBoardType boardType;
        private string pendingControllerTypeDisplayName;
        private string controllerTypeDisplayName;
        private string buttonName;
        private CanonicalVersionNumber currentVersionNumberCanonical;
        private CanonicalVersionNumber scannerReportedVersionNumberCanonical;
        private string currentVersion;
        /// <summary>
        /// availableVersionsOriginal keeps every version in the parent's map for this board part,
        /// while availableVersions is the filtered list shown in the combo box;
        /// AdjustAvailableVersions rebuilds the second from the first each time.
        /// </summary>
        public BindingList<string> availableVersions;
        public List<string> availableVersionsOriginal;
        private bool upgrading;
        private bool finished;
        private CancellationTokenSource tokenSourceJob;
        private object scanPackLock;
        private VersionFilesMap mapVersionsFiles;
        /// <summary>
        /// selectedMapRecord follows the combo box selection; capturedSelectedMapRecord is the last
        /// entry of the job's files, taken at job start and used to word the success message.
        /// </summary>
        KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> selectedMapRecord;
        KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> capturedSelectedMapRecord;
        private ViewModelFirmwareUpgrade parent;
        private uint outgoingIPAddress;
        private FirmwareUpdateUtilities.Interfaces.ILoggingWindow loggingWindow;
        private uint statScanner;
        public const string IsDisabledByUnavailabilityFieldName = nameof(IsDisabledByUnavailability);
        private bool isDisabledByUnavailability;
        private ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus decodedStatsScanner;
        private byte[] decodedStatsImage;
        private string statusLog;
        private ViewModelLogControl viewModelLogControl;
        private FirmwareUpdateUtilities.Interfaces.IScanControllers iScanControllers;
        public static string AvailableVersionsFieldName = nameof(AvailableVersions);
        private List<FirmwareUpdateUtilities.ControllerVersionInfo> controllerVersionInfo;
        /// <summary>
        /// Versions below this mark a row too low to upgrade, but SetCurrentVersion applies the
        /// rule only to board types flagged IsAlteraBoardType.
        /// </summary>
        public static ControllerVersionInfo MinimumUpgradableVersion = new ControllerVersionInfo(
            string.Empty, string.Empty, string.Empty, "3.7", false);
        private bool currentVersionSetUsingFetchedRPMs;
        private bool isRowDisabled;
        private bool isConnectedAtStart;
        private bool pollingThreadRecord;
        private bool isVisible;
        private bool isDisabledByVersion;
        private bool isDisabledByVersionTooLow;
        /// <summary>
        /// Set while a downgrade is processed; a fetch task that sees it returns at once without
        /// touching installedRPMs or the current version.
        /// </summary>
        private bool isPausedVersionUpdates;
        private bool isProcessingUpgrade;

        /// <summary>
        /// Subclass hooks: IsAvailable feeds IsAvailableProxy, GetFilesToProcess supplies the
        /// ordered versions a job walks, the two format members word the enqueue and cancel log
        /// lines, and IsUpgradeFirmware switches firmware rules in enablement, version checks and
        /// squelch timing.
        /// </summary>
        public abstract bool IsAvailable { get; }

        protected abstract string OperationTypeDescription { get; }

        public abstract ViewModelDisableButtonCell InstantiateDisableButtonCell();

        public abstract SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> GetFilesToProcess();

        public abstract string GetFormatJobEnqueueInfo();

        protected abstract string GenerateOperationCancelledMessageFormat { get; }

        public abstract bool IsUpgradeFirmware { get; }

        /// <summary>
        /// Records whether the controller was READY when a transfer began; UnlockAndCloseSyncDomain
        /// disconnects and unlocks only in that case.
        /// </summary>
        public void SetIsConnectedAtStartFlag()
        {
            isConnectedAtStart = DecodedStatsScanner == ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus.READY;
        }

        /// <summary>
        /// Null when the parent's logging window does not implement the configuration interface.
        /// </summary>
        public FirmwareUpdateUtilities.LoggingWindowsConfigurationSet LoggingWindowsConfigurationSet
        {
            get
            {
                return (loggingWindow as FirmwareUpdateUtilities.Interfaces.ILoggingWindowsConfigurationSet)?.LoggingWindowsConfigurationSet;
            }
        }

        /// <summary>
        /// Copies the parent's lock, logging window, boot faults and scan controller interface
        /// before building the log control and progress cell. InstantiateDisableButtonCell is an
        /// override called from this base constructor, so it runs before any subclass constructor
        /// body. The row starts disabled by unavailability and by version until status and version
        /// information arrive.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Seems like something easily and effectively solved")]
        public ViewModelFirmwareRecord(ViewModelFirmwareUpgrade parent, string name)
        {
            this.pendingControllerTypeDisplayName = ResourceSharedControls.ControllerTypeDisplayName;
            this.ControllerTypeDisplayName = this.pendingControllerTypeDisplayName;
            this.bootFaults = parent.GetBootFaults();
            pollingThreadRecord = parent.PollingThreadViewModelFirmwareUpgrade;
            this.recordId = Interlocked.Increment(ref recordSeed);
            this.installedRPMs = new List<ViewModelFileDescriptorRPM>();
            this.parent = parent;
            // Lets downgrade permission and job-in-progress changes on the parent reach this row
            // through Parent_PropertyChanged.
            parent.PropertyChanged += this.Parent_PropertyChanged;
            this.scanPackLock = parent.ScanPackLock;
            this.loggingWindow = parent.LoggingWindow;
            this.iScanControllers = parent.GetIScanControllers();
            this.decodedStatsImage = parent.ImgUnAvail;   // Know this will be valid after off loop initialization built the view model for the grid
            this.viewModelLogControl = new ViewModelLogControl(this);
            this.isVisible = true;
            this.isDisabledByUnavailability = true;
            this.progressInformation = new ViewModelProgressCell();
            this.progressInformation.PropertyChanged += this.ProgressInformation_PropertyChanged;
            // Gives the progress column a sort value from the new cell's state before any progress
            // event fires.
            SetProgressBarSortField(this.progressInformation);
            this.buttonStateInformation = this.InstantiateDisableButtonCell();
            buttonName = "Upgrade!";
            this.name = name;
            this.currentVersion = string.Empty;
            this.availableVersions = new BindingList<string>();
            this.availableVersionsOriginal = new List<string>();
            // Going through the setter runs UpdateIsUpgradeCheckBoxEnabled, which already reads
            // the parent's flags and the IsUpgradeFirmware override.
            this.IsDisabledByVersion = true;
        }

        /// <summary>
        /// Runs on the UI thread via Invoke; reloads the map for the board part and copies its
        /// keys, in map order, into both version lists. The first map entry becomes the selected
        /// record, and selectedVersion is written to the field so the SelectedVersion setter's side
        /// effects do not run. A null or empty map leaves lists and selection as they were.
        /// </summary>
        private void SetAvailableVersions()
        {
            Invoke(() =>
            {
                mapVersionsFiles = parent.GetMapVersionsFiles(boardType?.Part);
                if (mapVersionsFiles?.Keys?.Count > 0)
                {
                    var availableVersions = mapVersionsFiles.Keys.Select(x => x.VersionCanonical);
                    availableVersionsOriginal.Clear();
                    this.availableVersions.Clear();

                    foreach (var version in availableVersions)
                    {
                        availableVersionsOriginal.Add(version);
                        this.availableVersions.Add(version);
                    }
                    selectedMapRecord = mapVersionsFiles.FirstOrDefault();
                    selectedVersion = selectedMapRecord.Key.VersionCanonical;
                    SetIsEngineeringVersionEnabled(selectedMapRecord);

                    // Replays a job-in-progress change so check box enablement is recomputed
                    // against the new lists.
                    Parent_PropertyChanged(null, new PropertyChangedEventArgs(nameof(parent.IsAtLeastOneJobInProgress)));
                }
            });
        }

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to AllowDowngrading refilters the versions against the current version
            // string without forcing the selection to the top; job-in-progress and
            // check-box-column changes recompute enablement; any other property is ignored.
            if (string.Compare(e.PropertyName, nameof(parent.AllowDowngrading), StringComparison.Ordinal) == 0)
            {
                AdjustAvailableVersions(currentVersion, false);
            }
            else
            {
                if (string.Compare(e.PropertyName, nameof(parent.IsAtLeastOneJobInProgress), StringComparison.Ordinal) == 0
                    || string.Compare(e.PropertyName, nameof(parent.IsCheckBoxColumnsEnabled), StringComparison.Ordinal) == 0)
                {
                    UpdateIsUpgradeCheckBoxEnabled();
                }
            }
        }

        /// <summary>
        /// Skips an entry with no files, such as the default pair FirstOrDefault returns when
        /// nothing matches. A customer build clears the engineering choice, and the engineering
        /// option is enabled when the files contain an engineering build.
        /// </summary>
        void SetIsEngineeringVersionEnabled(KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> kvp)
        {
            if (kvp.Value != null)
            {
                IsCustomerVersionPresent = kvp.Value.IsCustomerPresent;
                if (IsCustomerVersionPresent)
                {
                    IsEngineeringVersionSelected = false;
                }
                IsEngineeringVersionEnabled = kvp.Value.IsEngineeringPresent;
            }
        }

        /// <summary>
        /// Fixes the job direction. Example: initial 4.1 and desired 4.2 gives an upgrade; desired
        /// 4.1 sets neither flag and is reported as a patch. With no selected record or no desired
        /// version, as for non-firmware jobs, it assumes an upgrade.
        /// </summary>
        private void SetUpgradeVariables()
        {
            if (selectedMapRecord.Key?.VersionNumberCanonical != null && finalVersionDesired != null)
            {
                isOverallUpgrade = finalVersionDesired > initialCurrentVersion;
                isOverallDowngrade = finalVersionDesired < initialCurrentVersion;
            }
            else
            {
                isOverallUpgrade = true;
                isOverallDowngrade = !isOverallUpgrade;
            }
        }

        /// <summary>
        /// Finds the map entry whose canonical version string equals the selection; with no match
        /// the default pair is stored and the engineering flags keep their values, since
        /// SetIsEngineeringVersionEnabled skips a null value. Without a map the engineering option
        /// is turned off.
        /// </summary>
        void SetSelectedMapRecord(string value)
        {
            if (this.mapVersionsFiles != null)
            {
                selectedMapRecord = this.mapVersionsFiles.FirstOrDefault(x => x.Key.VersionCanonical == value);
                SetIsEngineeringVersionEnabled(selectedMapRecord);
            }
            else
            {
                IsEngineeringVersionEnabled = false;
            }
        }

        /// <summary>
        /// Maps the cell's state to a sort key in priority order: in progress, then failure text
        /// (Cancelled or Failed by IsCancelled), then done, else Idle. A null cell gives
        /// Unassigned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "DoNotCare")]
        private void SetProgressBarSortField(ViewModelProgressCell progressCell)
        {
            SortOrderProgressCell newSortValue = SortOrderProgressCell.Unassigned;

            if (progressCell != null)
            {
                if (progressCell.IsInProgress)
                {
                    newSortValue = SortOrderProgressCell.InProgress;
                }
                else if (!string.IsNullOrEmpty(progressCell.FailedText))
                {
                    newSortValue = progressCell.IsCancelled ? SortOrderProgressCell.Cancelled : SortOrderProgressCell.Failed;
                }
                else if (progressCell.IsDone)
                {
                    newSortValue = SortOrderProgressCell.Complete;
                }
                else
                {
                    newSortValue = SortOrderProgressCell.Idle;
                }
            }

            ProgressColumnSortOrder = newSortValue;
        }

        private void ProgressInformation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises each cell change under a prefixed name, e.g. IsInProgress becomes
            // ProgressInformationIsInProgress, the value of
            // ProgressInformationIsInProgressIsInProgressFieldName, then refreshes the sort key.
            this.OnPropertyChanged(ProgressInformationFieldName + e.PropertyName);
            SetProgressBarSortField(sender as ViewModelProgressCell);
        }

        public void SetIsAvailableProxy()
        {
            this.IsAvailableProxy = this.IsAvailable;
        }
 
        protected bool IsOverallUpgrade => isOverallUpgrade;

        protected bool IsOverallDowngrade => isOverallDowngrade;

        public bool RecordProcessed
        {
            get
            {
                return recordProcessed;
            }

            set
            {
                if (recordProcessed != value)
                {
                    recordProcessed = value;
                    OnPropertyChanged(RecordProcessedFieldName);
                }
            }
        }

        /// <summary>
        /// Entering processing restarts the processing squelch deadline and leaving it restarts the
        /// idle one, so the next RPM fetch waits from the state change rather than from an older
        /// deadline.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Seems like something easily and effectively solved")]
        public bool IsProcessingUpgrade
        {
            get
            {
                return this.isProcessingUpgrade;
            }

            set
            {
                if (isProcessingUpgrade != value)
                {
                    this.isProcessingUpgrade = value;
                    OnPropertyChanged();
                    if (this.isProcessingUpgrade)
                    {
                        this.SetSquelchingIntervalProcessing(this.updateCompleted);
                    }
                    else
                    {
                        this.SetSquelchingIntervalIdle(this.updateCompleted);
                    }
                }
            }
        }

        public bool IsAvailableProxy
        {
            get
            {
                return this.isAvailableProxy;
            }

            set
            {
                if (this.isAvailableProxy != value)
                {
                    this.isAvailableProxy = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts a job only when the progress cell is already in progress and the controller is
        /// available; every other case tells the parent this controller is finished and stops the
        /// bar. StartProgressBar must run first, because JobStart reads the token source it
        /// creates.
        /// </summary>
        public void ButtonClicked()
        {
            if (this.ProgressInformation.IsInProgress)
            {
                if (this.IsAvailableProxy)
                {
                    this.JobStart();
                }
                else
                {
                    parent.CompleteControllerUpdate(this);
                    this.StopProgressBar();
                }
            }
            else
            {
                parent.CompleteControllerUpdate(this);
                this.StopProgressBar();
            }
        }

        /// <summary>
        /// Logs one INFO line naming each version the job will apply. Only the last entry takes the
        /// row's engineering choice and earlier ones are set to non-engineering; with three
        /// versions, counts 0 and 1 get false and count 2, equal to maxCount - 1, gets
        /// IsEngineeringVersionSelected.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "DoNotCare")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "DoNotCare")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:Specify StringComparison")]
        private void PrepareJob(SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> filesToProcess)
        {
            string formatJobEnqueueInfo = GetFormatJobEnqueueInfo();
            bool isFirst = true;
            int count = 0;
            int maxCount = filesToProcess.Count();
            var builder = new StringBuilder();
            if (filesToProcess != null && filesToProcess.Count() > 0)
            {
                foreach (var version in filesToProcess)
                {
                    if (!isFirst)
                    {
                        builder.Append(", ");
                    }
                    isFirst = false;
                    version.Value.IsEngineeringSelected = (count == maxCount - 1) ? IsEngineeringVersionSelected : false;

                    builder.Append(string.Format(formatJobEnqueueInfo, version.Key.VersionCanonical, version.Value));
                    count++;
                }
                LogMsg(builder.ToString(), ThreeDScanning.EventsMsgType.INFO);
            }
            else
            {
                // An empty dictionary is logged as fatal but not thrown, so ProcessJob still runs
                // and goes straight to Restore.
                LogMsg(new ViewModelLogEntryFatal(this, filesToProcess == null ? ResourceSharedControls.FilesToProcessIsNull : ResourceSharedControls.FilesToProcessIsZero));
            }
        }

        /// <summary>
        /// Holds the shared ScanPack lock for the whole restore. When the scan controllers object
        /// also implements IScannerMaintenance, its cancellable restore is used and its messages
        /// are forwarded to this row's log during the call; otherwise the plain restore runs. A
        /// false result becomes an exception.
        /// </summary>
        public void Restore(CancellationToken cancellationToken)
        {
            var scannerMaintenance = iScanControllers as FirmwareUpdateUtilities.Interfaces.IScannerMaintenance;
            try
            {
                LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FormatRestoreStarting, Name));
                lock (this.scanPackLock)
                {
                    if (scannerMaintenance != null)
                    {
                        scannerMaintenance.ScannerMaintenanceMessageEvent += IScannerMaintenenance_ScannerMaintenanceMessageEvent;
                    }
                    // The conditional picks the restore call; its boolean result decides between
                    // the finished entry and the exception below.
                    if ((scannerMaintenance != null) ?
                        scannerMaintenance.RestoreAllScannerFilesAfterFirmwareUpdate(Name, this, cancellationToken) :
                        this.iScanControllers.RestoreAllScannerFiles(this.Name, this))
                    {
                        LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FormatRestoreFinished, Name));
                    }
                    else
                    {
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, ResourceSharedControls.FormatRestoreCouldntLockScanner, Name));
                    }
                }
            }
            catch (System.OperationCanceledException)
            {
                // Cancellation goes through the abort context, which ProcessJob must have created,
                // before it is rethrown.
                this.abortContext.CheckCancellation();
                throw;
            }
            catch (Exception ex)
            {
                // Other failures, including the could-not-lock exception above, are logged as
                // fatal and rethrown to the caller.
                LogMsg(new ViewModelLogEntryFatal(this, ResourceSharedControls.FormatRestoreFinishedExceptionCaught, Name, ex.Message));
                throw;
            }
            finally
            {
                // The handler is removed in finally so a later restore does not log each
                // maintenance message twice.
                if (scannerMaintenance != null)
                {
                    scannerMaintenance.ScannerMaintenanceMessageEvent -= IScannerMaintenenance_ScannerMaintenanceMessageEvent;
                }
            }
        }

        void IScannerMaintenenance_ScannerMaintenanceMessageEvent(object sender, ThreeDScanning.EventArgsScannerMaintenanceMessage e)
        {
            // Filters on scanner name so messages about other controllers stay out of this row's
            // log.
            if (string.CompareOrdinal(e.ScannerName, Name) == 0)
            {
                this.LogMsg(new ViewModelLogEntry(this, e.GetLogText(), e.GetMessageType()));
            }
        }

        /// <summary>
        /// Returns the exception instead of throwing, so the caller decides whether to continue;
        /// null means the backup call returned normally. The outcome is logged in finally in both
        /// cases.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "DoNotCare")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "DoNotCare")]
        public Exception Backup()
        {
            Exception ex = null;

            try
            {
                LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FormatBackupStarting));
                this.iScanControllers.BackupAllScannerFiles(this.Name, this);
            }
            catch (Exception exc)
            {
                ex = exc;
            }
            finally
            {
                if (ex != null)
                {
                    LogMsg(new ViewModelLogEntryFatal(this, ResourceSharedControls.FormatBackupFinishedExceptionCaught, ex.Message));
                }
                else
                {
                    LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FormatBackupFinished));
                }
            }
            return ex;
        }

        public void StartProgressBar()
        {
            // Creates the job's token source; JobStart and IsJobCancellationRequested read it, so
            // this has to run before ButtonClicked starts a job.
            this.tokenSourceJob = new CancellationTokenSource();
            this.progressInformation.SetEnabled(true, false);
        }

        public void StopProgressBar(bool setToFullWidth = false)
        {
            this.progressInformation.SetEnabled(false, setToFullWidth);
        }

        /// <summary>
        /// Runs the whole update on a thread-pool task and returns at once. The task captures the
        /// starting version, rejects a firmware job with no selected record, fixes the direction,
        /// then runs PrepareJob and ProcessJob. Its finally block tells the parent the job ended,
        /// resets squelching, clears processing, re-enables the button and sets the progress cell
        /// to failed or, on success, to full width with a success message.
        /// </summary>
        private void JobStart()
        {
            CancellationToken cancellationToken = tokenSourceJob.Token;
            bool isCancelled = false;
            bool isFailed = false;
            // Disabled before the task is scheduled, so the button is already off when this method
            // returns.
            ButtonStateInformation.IsEnabled = false;
            System.Threading.Tasks.Task.Run(() =>
            {
                SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> filesToProcess = null;

                try
                {
                    initialCurrentVersion = this.CurrentVersionNumberCanonical;
                    if (selectedMapRecord.Key == null && IsUpgradeFirmware)
                    {
                        throw new Exception(ResourceSharedControls.ExceptionMapsNotBuildFixBoardTypeMapFile ?? "");
                    }
                    // Non-firmware jobs have no target version, which makes SetUpgradeVariables
                    // treat them as upgrades.
                    finalVersionDesired = IsUpgradeFirmware ? selectedMapRecord.Key.VersionNumberCanonical : null;
                    SetUpgradeVariables();

                    IsProcessingUpgrade = true;

                    ButtonStateInformation.IsEnabled = false;

                    filesToProcess = this.GetFilesToProcess();

                    // Last entry in the dictionary's key order; its key words the success message
                    // in finally.
                    capturedSelectedMapRecord = filesToProcess.LastOrDefault();

                    // Because of "bug" in GetFilesToProcess if the SelectedVersion is not set when the grid row is added,
                    // and an update of the available versions causes the SelectedVersion to be set, the SelectedMapRecord will be null
                    if (capturedSelectedMapRecord.Key == null)
                    {
                        DebuggingMessage("No Last file to process...");
                    }

                    // Marks the job as running and restarts both squelch deadlines; for a
                    // same-version job the processing deadline now stretches to the board's
                    // estimated duration.
                    updateCompleted = false;
                    SetSquelchingIntervalProcessing(updateCompleted);
                    SetSquelchingIntervalIdle(updateCompleted);

                    this.PrepareJob(filesToProcess);
                    this.ProcessJob(this.scanPackLock, cancellationToken, filesToProcess);
                }
                catch (ExceptionOperationCancelled ex)
                {
                    // Cancelled and aborted jobs get different wording, and only aborts add the
                    // power-cycle instruction.
                    string message = ex.IsCancelled ?
                        ResourceSharedControls.FormatOperationCancelled : ResourceSharedControls.FormatOperationAborted;
                    LogMsg(new ViewModelLogEntryFatal(
                        this,
                        message, OperationTypeDescription, GenerateOperationCancelledMessage(filesToProcess)));
                    if (!string.IsNullOrEmpty(ex.Message))
                    {
                        LogMsg(new ViewModelLogEntryFatal(this, ex.Message));
                    }
                    if (!ex.IsCancelled)
                    {
                        LogMsg(new ViewModelLogEntryFatal(this, ResourceSharedControls.PowerCycleToContinueOperation));
                    }
                    string s2 = ex.IsCancelled ? ResourceSharedControls.ProgressBarCancelledText : ResourceSharedControls.ProgressBarFailedText;
                    // Sets the cancelled or failed text now; for a user cancel isFailed stays
                    // false, so finally leaves this text in place, while an abort is overwritten
                    // with the failed text.
                    progressInformation.SetFailed(s2, true);
                    isCancelled = ex.IsCancelled;
                    isFailed = !isCancelled;
                }
                catch (ExceptionHingeVersionNotPresent)
                {
                    // Logs the current and selected versions; the progress cell is set to failed
                    // in finally.
                    var s1 = string.Format(ResourceSharedControls.FormatExceptionHingeVersionNotPresent, Name, CurrentVersion, SelectedVersion);
                    LogMsg(s1, ThreeDScanning.EventsMsgType.ERR);
                    isFailed = true;
                }
                catch (Exception ex)
                {
                    isFailed = true;
                    string msg = string.Format(ResourceSharedControls.FormatExceptionCaughtProcessingJob, ex.Message);
                    LogMsg(msg, ThreeDScanning.EventsMsgType.ERR);
                }
                finally
                {
                    // Runs after success, cancellation or failure so the parent always learns that
                    // this controller's job ended.
                    parent.CompleteControllerUpdate(this);
                    updateCompleted = true;
                    SetSquelchingIntervalProcessing(updateCompleted);
                    SetSquelchingIntervalIdle(updateCompleted);
                    IsProcessingUpgrade = false;
                    ButtonStateInformation.IsEnabled = true;
                    if (isFailed)
                    {
                        progressInformation.SetFailed(ResourceSharedControls.ProgressBarFailedText, false);
                    }
                    else if (!isCancelled)
                    {
                        // A key flagged DefaultConstructed gets the apply-RPM success text;
                        // otherwise the text follows the job direction. The truncated version of
                        // the last entry fills the format, or an empty string when there was none.
                        bool version = capturedSelectedMapRecord.Key != null && capturedSelectedMapRecord.Key.DefaultConstructed;
                        var ghost = capturedSelectedMapRecord.Key != null ? capturedSelectedMapRecord.Key.VersionNumberCanonical.Truncated.ToString() : string.Empty;
                        var message = version ?
                            ResourceSharedControls.ControllerSuccessfullyUpgradedByApplyingRPM : FetchUpgradeDowngradeNoGradeFormatString();

                        LogMsg(new ViewModelLogEntryInfo(this, message, ghost));
                        progressInformation.SetEnabled(false, true);
                    }
                    // Clearing the selection also clears an engineering choice when a customer
                    // build exists.
                    IsControllerSelectedForUpgrade = false;
                }
            });
        }

        /// <summary>
        /// Picks one of three texts from the direction set by SetUpgradeVariables: upgrade is
        /// checked first, then downgrade, and the third text covers equal versions. The Fetch
        /// helpers below each pass three matching resource strings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "DoNotCare")]
        private string FetchSelectedString(string upgrade, string downgrade, string patch)
        {
            string displayedText = string.Empty;

            if (isOverallUpgrade)
            {
                displayedText = upgrade;
            }
            else if (isOverallDowngrade)
            {
                displayedText = downgrade;
            }
            else
            {
                displayedText = patch;
            }
            return displayedText;
        }

        private string FetchFormatTimedOutWaitingForFileIngestion()
        {
            return FetchSelectedString(
                ResourceSharedControls.FormatTimedOutWaitingForFileIngestionUpgrade,
                ResourceSharedControls.FormatTimedOutWaitingForFileIngestionDowngrade,
                ResourceSharedControls.FormatTimedOutWaitingForFileIngestionPatch);
        }

        private string FetchWaitingforInstall()
        {
            return FetchSelectedString(
                ResourceSharedControls.WaitingforInstallUpgrade,
                ResourceSharedControls.WaitingforInstallDowngrade,
                ResourceSharedControls.WaitingforInstallPatch);
        }

        private string FetchIngestionCompleteMessage()
        {
            return FetchSelectedString(
                ResourceSharedControls.FormatFileIngestionCompleteUpgrade,
                ResourceSharedControls.FormatFileIngestionCompleteDowngrade,
                ResourceSharedControls.FormatFileIngestionCompletePatch);
        }

        private string FetchPerformingMessage()
        {
            return FetchSelectedString(
                ResourceSharedControls.PerformingFullUpgrade,
                ResourceSharedControls.PerformingFullDowngrade,
                ResourceSharedControls.PerformingFullPatch);
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "DoNotCare")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Concat(System.Object,System.Object,System.Object)", Justification = "DoNotCare")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Concat(System.Object,System.Object)", Justification = "DoNotCare")]
        private String FetchUpgradeDowngradeNoGradeFormatString()
        {
            return FetchSelectedString(
                    ResourceSharedControls.ControllerSuccessfullyUpgraded,
                    ResourceSharedControls.ControllerSuccessfullyDowngraded,
                    ResourceSharedControls.ControllerSuccessfullyRetrograded);
        }

        private void UnlockAndCloseSyncDomain()
        {
            // Acts only when the controller was READY at transfer start. The disconnect runs under
            // the shared lock and the unlock notice on the UI thread; failures from both are
            // swallowed so the job can continue to its version wait, and Sdh is zeroed afterwards.
            if (isConnectedAtStart)
            {
                lock (this.scanPackLock)
                {
                    try
                    {
                        this.iScanControllers?.DisconnectAndClose(Name);
                    }
                    catch (Exception)
                    {
                    }
                }

                this.Invoke(() =>
                {
                    try
                    {
                        this.iScanControllers?.ScannerHasBeenUnlocked();
                    }
                    catch (Exception)
                    {
                    }
                });
                Sdh = 0;
            }
        }

        #pragma warning disable CA1062 // Validate arguments of public methods -- No issue with this. It is internal and not exposed
        /// <summary>
        /// Builds one line per failed file, e.g. the pair (name-failed, " reason ") becomes
        /// name-failed: (reason) followed by CRLF.
        /// </summary>
        private string ConcatenatedFailedFiles(Dictionary<string, string> failedFiles)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var entry in failedFiles)
            {
                builder.Append(entry.Key).Append(": (");
                builder.Append(entry.Value.Trim());
                builder.Append(")" +
                    "\r\n");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Applies one group of files in four stages: copy each file to the controller under the
        /// lock, poll the controller's directory until none of the copied names remain, close the
        /// connection, then wait until the controller shows the expected version and RPMs. The
        /// parent's version polling is off during transfer, on during the final wait and off again
        /// in finally, which also deletes the temporary folder. The final loop returns once its
        /// checks pass and otherwise hands each timeout result to abortContext.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1821:RemoveEmptyFinalizers", Justification = "Planning on including logic")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "DoNotCare"),
            SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "DoNotCare") ]
        public void UpgradeScanController(KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> kvpMap, CancellationToken cancellationToken, ViewModelFilesToProcess filesToProcess, IList<ViewModelFileDescriptor> fileDescriptors, bool isFullDowngradeSameEVRARIAFileVersion)
        {

            string tPath = string.Empty;
            bool isFullUpgradeViewedAsFullUpgrade = false;

            try
            {
                parent.SetUpdateVersionPolling(this, false);
                this.abortContext.CheckCancellation();
                var laserName = this.Name;
                if (string.IsNullOrEmpty(laserName))
                {
                    laserName = "NameNotSet";
                }
                // Failure files read back from the controller go to a random subfolder under
                // SPK_DATA_DIR, the controller name and TempFiles; an empty name uses NameNotSet.
                tPath = Path.Combine(Environment.GetEnvironmentVariable("SPK_DATA_DIR"), laserName, "TempFiles", Path.GetRandomFileName());
                if (!Directory.Exists(tPath))
                {
                    Directory.CreateDirectory(tPath);
                }
                var laserPathVersion = this.ScannerInfo.m_LaserPathVersion;
                // The directory polled during ingestion is /home/laser/ followed by the
                // controller's laser path version.
                var remotePath = "/home/laser/" + laserPathVersion;

                // Captured before any copy so UnlockAndCloseSyncDomain later acts on the state at
                // this point.
                this.SetIsConnectedAtStartFlag();

                int evrariaFileIndex = 0;
                foreach (var fileDescriptor in fileDescriptors)
                {
                    this.abortContext.CheckCancellation();
                    var file = fileDescriptor.FileName;
                    var localPath = Path.GetDirectoryName(fileDescriptor.FilePath);
                    SPK_RC result;
                    lock (this.scanPackLock)
                    {
                        // Copies one file from its local folder under the shared lock; a failed
                        // copy stops the whole group with a transfer exception carrying the
                        // ScanPack message.
                        result = (SPK_RC)ScanPackLib.spk_copy_file(sdh, file, localPath, laserPathVersion, ScanPackHelper.CopyDirection.TO_LASER);
                    }
                    if (result == SPK_RC.SPK_OPERATION_OK)
                    {
                        this.LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.TransferFileSuccess, file));
                    }
                    else
                    {
                        var msg = loggingWindow.ScanPackFailedMessage(result);
                        throw new FirmwareUpdate.Exceptions.ExceptionFileTransferFailed(string.Format(ResourceSharedControls.TransferFileFailedWithCode, file, msg));
                    }
                    evrariaFileIndex++;
                }

                // Only a group of exactly one file that is an EVRARIA image counts as a full
                // upgrade; any other group, including an image with RPMs, is handled as an RPM
                // upgrade, which changes the messages, timeout and check interval below.
                isFullUpgradeViewedAsFullUpgrade = evrariaFileIndex == 1 && fileDescriptors[0].IsEVRARIA;

                if (isFullUpgradeViewedAsFullUpgrade)
                {
                    LogMsg(new ViewModelLogEntryInfo(this, FetchPerformingMessage()));
                    // Board estimate in minutes or the default, logged with the clock time it
                    // implies; e.g. 20 minutes from 14:05 shows 14:25.
                    var minutes = boardType?.EstimatedTimeMinutesUpgradeFirmware ?? EstimatedTimeMinutesUpgradeFirmwareDefault;
                    LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FullUpgradeEstimatedDuration, minutes, DateTime.Now.AddMinutes(minutes).ToShortTimeString()));
                }
                else
                {
                    LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FormatPerformingRPMUpgrade));
                }

                LogMsg(new ViewModelLogEntryInfo(this, FetchWaitingforInstall()));

                // Ingestion wait: the counter is checked after each listing, so up to 121 listings
                // with 120 sleeps of 2 s, about four minutes of waiting.
                const int tries = 120;
                int x = 0;
                const int interval = 2000;
                Dictionary<string, string> failedFiles = new Dictionary<string, string>();
                while (true)
                {
                    abortContext.CheckCancellation();
                    SPK_RC result;
                    var bag = new ScanPackLib.ScannerFileBag();
                    // At most 75 directory entries are requested per listing; numRetFiles reports
                    // how many came back.
                    const uint numfiles = 75;
                    uint numRetFiles = 0;
                    lock (this.scanPackLock)
                    {
                        result = (SPK_RC)ScanPackLib.spk_scanner_file_list_with_path(this.sdh, remotePath, ref bag, numfiles, ref numRetFiles);
                    }
                    // The wait ends when none of this group's file names remain in a successful
                    // listing.
                    if (result == SPK_RC.SPK_OPERATION_OK)
                    {
                        int count = 0;
                        bool didFail = false;
                        for (var i = (UInt32)0; i < numRetFiles; i++)
                        {
                            var bagFileName = bag.scanner_file[i].name;
                            // The dot entries are skipped, and names already recorded as failed
                            // are skipped so each reason is read and logged once.
                            if (bagFileName == ".." || bagFileName == ".")
                            {
                                continue;
                            }
                            else if (failedFiles.ContainsKey(bagFileName))
                            {
                                continue;
                            }
                            else if (bagFileName.Contains("-failed"))
                            {
                                // A name containing -failed marks a failure: the file is copied
                                // back into the temp folder and its text becomes the reason. A
                                // reboot detected during that copy breaks out of this listing, but
                                // didFail is already set so the abort below still happens.
                                didFail = true;
                                SPK_RC result1 = 0;
                                lock (this.scanPackLock)
                                {
                                    result1 = (SPK_RC)ScanPackLib.spk_copy_file(sdh, bagFileName, tPath, this.ScannerInfo.m_LaserPathVersion, ScanPackHelper.CopyDirection.FROM_LASER);
                                }
                                if (result1.IsRebootDetected())
                                {
                                    LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.ControllerRebootDetected));
                                    break;
                                }
                                else if (result1 != SPK_RC.SPK_OPERATION_OK)
                                {
                                    LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FormatUnableToReadFailureInformationFrom, bagFileName));
                                }
                                else
                                {
                                    StringBuilder sb = new StringBuilder();
                                    string failureText;
                                    // A read error keeps whatever text was read and appends the
                                    // exception message, so partial text and the error both reach
                                    // the log.
                                    try
                                    {
                                        using (var sr = new StreamReader(Path.Combine(tPath, bagFileName), Encoding.UTF8, true, 1024))
                                        {
                                            while (true)
                                            {
                                                var line = sr.ReadLine();
                                                if (line == null)
                                                {
                                                    break;
                                                }
                                                sb.AppendLine(line);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string s = sb.ToString().Trim();
                                        sb.Clear();
                                        sb.Append(s);
                                        sb.Append(" ").Append(ex.Message);
                                    }
                                    failureText = sb.ToString().Trim();
                                    if (!failedFiles.ContainsKey(bagFileName))
                                    {
                                        LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.FormatReasonForFileFailure, bagFileName, failureText));
                                    }
                                    // Recording the name makes later listings skip this file.
                                    failedFiles.Add(bagFileName, failureText);
                                }
                            }

                            // Counted with invariant-culture comparison against every descriptor
                            // in the group, so a name that matches two descriptors counts twice.
                            foreach (var fd in fileDescriptors)
                            {
                                if (string.Compare(bagFileName, fd.FileName, StringComparison.InvariantCulture) == 0)
                                {
                                    count++;
                                }
                            }
                        }
                        // Any failure aborts the job, listing the collected reasons when at least
                        // one file could be read.
                        if (didFail)
                        {
                            if (failedFiles.Count == 0)
                            {
                                this.abortContext.Abort(string.Format(ResourceSharedControls.AbortingUpgrade));
                            }
                            else
                            {
                                this.abortContext.Abort(string.Format(ResourceSharedControls.AbortingUpgradeWithReasons, ConcatenatedFailedFiles(failedFiles)));
                            }
                        }
                        if (count == 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        // A listing error that indicates a reboot ends the wait; other listing
                        // errors just use up one retry.
                        if (result.IsRebootDetected())
                        {
                            LogMsg(new ViewModelLogEntryInfo(this, ResourceSharedControls.ControllerRebootDetected));
                            break;
                        }
                    }
                    x++;

                    // After the retry limit, logs a timeout worded for the job direction and
                    // aborts.
                    if (x > tries)
                    {
                        this.Error(this.FetchFormatTimedOutWaitingForFileIngestion(), Name);
                        this.abortContext.Abort();
                        break;
                    }
                    Thread.Sleep(interval);
                }
                LogMsg(new ViewModelLogEntryInfo(this, FetchIngestionCompleteMessage()));

                // close connection/disconnect

                UnlockAndCloseSyncDomain();
                // The connection is closed and fetching unpaused before the version wait so that
                // polling and RPM fetches can change CurrentVersion and InstalledRPMs to the
                // values checked below.
                UnpauseVersionUpdates();

                parent.SetUpdateVersionPolling(this, true);

                // RPMs that must show up afterwards: none for a full image upgrade, where only the
                // version is checked; all RPMs of the job's files when a full downgrade reinstalls
                // the same image version; otherwise the RPMs just sent.
                var rpmDescriptorsNecessaryReapply = isFullUpgradeViewedAsFullUpgrade && !isFullDowngradeSameEVRARIAFileVersion ? null :
                    isFullDowngradeSameEVRARIAFileVersion ? filesToProcess.GetRPMFiles() : fileDescriptors;

                // Deadline from the board type or the defaults of 25 minutes for an image and 5
                // for RPMs, checked every 15 or 5 seconds.
                var upgradeTime = isFullUpgradeViewedAsFullUpgrade ?
                    new TimeSpan(0, BoardType?.TimeoutMinutesEVRARIA ?? EVRARIAFileUpgradeTimeMinutesDefault, 0) :
                    new TimeSpan(0, BoardType?.TimeoutMinutesRPM ?? RPMFileUpgradeTimeMinutesDefault, 0);

                var startTime = DateTime.Now;

                var sleepTime = isFullUpgradeViewedAsFullUpgrade ? EVRARIAFileCheckTimeSeconds : RPMFileCheckTimeSeconds;
                var timeout = isFullUpgradeViewedAsFullUpgrade ? ResourceSharedControls.EVRARIAFileUpgradeTimeout : ResourceSharedControls.RPMFileUpgradeTimeout;
                while (true)
                {
                    // isBoardTypeConversionSuccessful is set when the current version string
                    // cannot be parsed; the pass then skips both checks and only waits.
                    bool isBoardTypeConversionSuccessful = false;
                    var wantVersionCheckForUpgrade = isFullUpgradeViewedAsFullUpgrade || this.IsUpgradeFirmware;
                    CanonicalVersionNumber formerCurrentVersionCanonical = null;
                    try
                    {
                        formerCurrentVersionCanonical = wantVersionCheckForUpgrade ?
                        new CanonicalVersionNumber(false, this.CurrentVersion, 2).Truncated : null;
                    }
                    catch (FirmwareUpdateUtilities.Exceptions.ExceptionInvalidVersionNumber)
                    {
                        isBoardTypeConversionSuccessful = true;
                    }
                    if (!isBoardTypeConversionSuccessful)
                    {
                        // Expected version is the image's truncated version for full image jobs
                        // and same-image downgrades, or the entry's truncated key version for RPM
                        // jobs; a null on either side passes the version check.
                        var newCurrentVersionCanonical = wantVersionCheckForUpgrade ?
                            isFullUpgradeViewedAsFullUpgrade || isFullDowngradeSameEVRARIAFileVersion ? kvpMap.Value.EVRARIACanonicalVersionNumberTruncated : kvpMap.Key.VersionNumberCanonical.Truncated : null;
                        bool currentVersionCheck = formerCurrentVersionCanonical == null || newCurrentVersionCanonical == null || 
                            formerCurrentVersionCanonical == newCurrentVersionCanonical;
                        // With no RPMs to check the RPM test passes; otherwise CheckRPMs applies
                        // the normal or inverted rule.
                        bool rpmCheck = rpmDescriptorsNecessaryReapply == null ||
                            CheckRPMs(rpmDescriptorsNecessaryReapply, isFullDowngradeSameEVRARIAFileVersion);

                        if (currentVersionCheck && rpmCheck)
                        {
                            return;
                        }
                    }
                    // The wait helper sleeps and returns false before the deadline and returns
                    // true once it has passed; Abort receives that flag with the timeout text.
                    abortContext.Abort(WaitFileFileCheckIntervalAndCheckForTimeout(startTime, upgradeTime, sleepTime), timeout);
                }
            }
            finally
            {
                parent.SetUpdateVersionPolling(this, false);
                // Cleanup errors are swallowed so they cannot replace an exception already leaving
                // the method.
                try
                {
                    UnpauseVersionUpdates();
                    if (!string.IsNullOrEmpty(tPath))
                    {
                        Directory.Delete(tPath, true);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Normal jobs need every sent RPM installed at the same or a higher version; with
        /// invertedSense, used for same-image downgrades, the check passes only when none of them
        /// is.
        /// </summary>
        private bool CheckRPMs(IList<ViewModelFileDescriptor> rpmsToCheck, bool invertedSense)
        {
            if (!invertedSense)
            {
                return CheckRPMsAtLeastOneGreaterThanOrEqualToThosePassedIn(rpmsToCheck);
            }
            else
            {
                return CheckRPMsAreAllLessThanThosePassedIn(rpmsToCheck);
            }
        }

        /// <summary>
        /// Fails as soon as one listed RPM has an installed counterpart, matched by
        /// IsVersionNumberConstructionEqual, at an equal or higher version. Example: checking 2.0
        /// with 2.1 installed fails; with only 1.9 installed it passes. A null or empty list
        /// passes.
        /// </summary>
        private bool CheckRPMsAreAllLessThanThosePassedIn(IList<ViewModelFileDescriptor> rpmsToCheck)
        {
            bool isAllLessThanPassedIn = true;

            if (rpmsToCheck != null && rpmsToCheck.Count > 0)
            {
                lock (installedRPMs)
                {
                    isAllLessThanPassedIn = true;
                    foreach (var rpm in rpmsToCheck)
                    {
                        bool isWeAreener = false;

                        foreach (var rpmInstalled in installedRPMs.Where(x => x.IsVersionNumberConstructionEqual(rpm)).ToList())
                        {
                            if (rpmInstalled.VersionNumberCanonical >= rpm.VersionNumberCanonical)
                            {
                                isWeAreener = true;
                                break;
                            }
                        }
                        if (isWeAreener)
                        {
                            isAllLessThanPassedIn = false;
                            break;
                        }
                    }
                }
            }
            return isAllLessThanPassedIn;
        }

        /// <summary>
        /// Passes only if every listed RPM has a matching installed RPM at an equal or higher
        /// version; a null or empty list fails. installedRPMs is read under its lock because the
        /// fetch task rewrites it.
        /// </summary>
        private bool CheckRPMsAtLeastOneGreaterThanOrEqualToThosePassedIn(IList<ViewModelFileDescriptor> rpmsToCheck)
        {
            bool passed = false;
            if (rpmsToCheck != null && rpmsToCheck.Count > 0)
            {
                lock (installedRPMs)
                {
                    passed = true;
                    foreach (var rpm in rpmsToCheck)
                    {
                        bool isWeAreener = false;

                        foreach (var rpmInstalled in installedRPMs.Where(x => x.IsVersionNumberConstructionEqual(rpm)).ToList())
                        {
                            if (rpmInstalled.VersionNumberCanonical >= rpm.VersionNumberCanonical)
                            {
                                isWeAreener = true;
                                break;
                            }
                        }
                        if (!isWeAreener)
                        {
                            passed = false;
                            break;
                        }
                    }
                }
            }
            return passed;
        }

        /// <summary>
        /// Checks the deadline before sleeping, so the last sleep can run past it by up to one
        /// interval; a 5 minute limit with 5 s checks gives about 60 sleeps.
        /// </summary>
        private bool WaitFileFileCheckIntervalAndCheckForTimeout(DateTime startTime, TimeSpan upgradeTime, int sleepTimeSeconds)
        {
            bool isTimeout = (DateTime.Now - startTime > upgradeTime);

            if (!isTimeout)
            {
                Thread.Sleep(1000 * sleepTimeSeconds);  // ms
            }
            return isTimeout;
        }

        /// <summary>
        /// Returns the entry's files unchanged and reports no downgrade; subclasses can override to
        /// change the files or flag a step as a downgrade.
        /// </summary>
        protected virtual ViewModelFilesToProcess SquelchUpgrades(KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> version, out bool isDowngrade)
        {
            isDowngrade = false;
            return version.Value;
        }

        /// <summary>
        /// Walks the job's versions in dictionary order. A downgrade step pauses RPM fetching,
        /// blanks the shown version and sets the reported version to 0.0.1 on the UI thread. Each
        /// file group goes through UpgradeScanController; only the first group of a downgrade step
        /// gets the downgrade flag, and after any downgrade every later group waits for fetches to
        /// stop first. Restore runs after the last step.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "DoNotCare")]

        protected void ProcessJob(object scanPackLock, CancellationToken cancellationToken, SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> filesToProcess)
        {
            // A new abort context per job binds this job's token.
            this.abortContext = new ViewModelAbortContext(this, cancellationToken);
            bool wasDowngrade = false;
            foreach (var version in filesToProcess)
            {
                bool isDowngrade = false;
                var fileDescriptors = SquelchUpgrades(version, out isDowngrade);
                if (isDowngrade)
                {
                    wasDowngrade = true;
                    PauseUpdatesAndWaitForNotFetching();
                    // BeginInvoke queues the display change without waiting, so the transfer
                    // starts while the UI update is still pending.
                    this.BeginInvoke(() =>
                    {
                        this.CurrentVersion = "--";
                        ScannerReportedVersionNumberCanonical = new CanonicalVersionNumber(false, "0.0.1", 2);
                    });
                }
                foreach (var iPGsRPM in fileDescriptors.IPGsRPMs)
                {
                    if (wasDowngrade)
                    {
                        PauseUpdatesAndWaitForNotFetching();
                    }
                    UpgradeScanController(version, cancellationToken, fileDescriptors, iPGsRPM.ToList(), isDowngrade);
                    isDowngrade = false;
                }
                // Marking the step complete shortens the processing squelch deadline to the 10 s
                // post-processing interval for the following step.
                updateCompleted = true;
                SetSquelchingIntervalProcessing(updateCompleted);
                SetSquelchingIntervalIdle(updateCompleted);
            }
            this.Restore(cancellationToken);
        }

        /// <summary>
        /// Joins one item per version with ", "; the format receives the files first and the
        /// version second, the reverse order of GetFormatJobEnqueueInfo.
        /// </summary>
        private string GenerateOperationCancelledMessage(SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> filesToProcess)
        {
            var sb = new StringBuilder();
            bool isFirst = true;
            foreach (var version in filesToProcess)
            {
                if (!isFirst)
                {
                    sb.Append(", ");
                }
                isFirst = false;

                sb.Append(string.Format(GenerateOperationCancelledMessageFormat, version.Value.ToString(), version.Key.VersionCanonical));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Used to match maintenance messages, name the temp folder and filter visibility.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ControllerTypeDisplayName
        {
            get
            {
                return this.controllerTypeDisplayName;
            }
            private set
            {
                if (this.controllerTypeDisplayName != value)
                {
                    this.controllerTypeDisplayName = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Returns the parsed integer, or originalValue when newValue is not an integer; e.g. "12"
        /// gives 12 and "abc" keeps the original.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.TryParse(System.String,System.Int32&)", Justification = "Reviewed. Suppression is OK here.")]
        private int ParseOut(int originalValue, String newValue)
        {
            var valueDetermined = 0;

            if (!int.TryParse(newValue, out valueDetermined))
            {
                valueDetermined = originalValue;
            }

            return valueDetermined;
        }

        /// <summary>
        /// A different board type, by reference, reloads the version lists for its part, takes its
        /// display name or the default text, writes boot faults to the row log and lets the parent
        /// refresh its instructions.
        /// </summary>
        public ViewModelBoardType BoardType
        {
            get
            {
                return this.boardType;
            }

            set
            {
                if (!ReferenceEquals(this.boardType, value))
                {
                    this.boardType = value;
                    OnPropertyChanged();

                    SetAvailableVersions();

                    ControllerTypeDisplayName = !string.IsNullOrEmpty(boardType?.DisplayName) ? boardType.DisplayName : pendingControllerTypeDisplayName;

                    AppendAnyMapBuildingErrorsToViewModelLogControl();

                    parent?.SetInstructions(this);
                }
            }
        }

        /// <summary>
        /// Writes the boot faults into this row's log the first time there are any; the flag on the
        /// log control stops repeats on later board type changes.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSQLQueriesForSecurityVulnerabilities", Justification = "Need to revisit")]
        public void AppendAnyMapBuildingErrorsToViewModelLogControl()
        {
            if (this.ViewModelLogControl != null)
            {
                if (((this.bootFaults?.Faults.Count) ?? 0) > 0 && !this.ViewModelLogControl.FaultsHaveBeenWrittenToTheControllerSpecificLog)
                {
                    foreach (BootFault fault in bootFaults.Faults)
                    {
                        this.ViewModelLogControl.LogMsg(fault.FaultText, fault.MsgType, true);
                    }
                    this.ViewModelLogControl.FaultsHaveBeenWrittenToTheControllerSpecificLog = true;
                }
            }
        }

        /// <summary>
        /// Set by SetCurrentVersion after an RPM-based version decision; IsUpgradable watches it.
        /// </summary>
        protected bool CurrentVersionSetUsingFetchedRPMs
        {
            get
            {
                return this.currentVersionSetUsingFetchedRPMs;
            }
            set
            {
                if (this.currentVersionSetUsingFetchedRPMs != value)
                {
                    this.currentVersionSetUsingFetchedRPMs = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ViewModelFileDescriptorRPM> InstalledRPMs
        {
            get
            {
                return this.installedRPMs;
            }
            private set
            {
                if (!ReferenceEquals(this.installedRPMs, value))
                {
                    this.installedRPMs = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// SetCurrentVersion writes the backing field directly, which skips this notification;
        /// ProcessJob goes through the setter.
        /// </summary>
        public CanonicalVersionNumber ScannerReportedVersionNumberCanonical
        {
            get
            {
                return this.scannerReportedVersionNumberCanonical;
            }
            private set
            {
                if (this.scannerReportedVersionNumberCanonical != value)
                {
                    this.scannerReportedVersionNumberCanonical = value;
                    OnPropertyChanged();
                }
            }
        }

        public CanonicalVersionNumber CurrentVersionNumberCanonical
        {
            get
            {
                return this.currentVersionNumberCanonical;
            }
            protected set
            {
                if (this.currentVersionNumberCanonical != value)
                {
                    this.currentVersionNumberCanonical = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A change recomputes IsDowngrade and enablement; while the string is empty the version
        /// combo box, and for firmware rows the upgrade check box, stay disabled.
        /// </summary>
        public string CurrentVersion
        {
            get
            {
                return this.currentVersion;
            }
            set
            {
                if (this.currentVersion != value)
                {
                    this.currentVersion = value;
                    OnPropertyChanged();
                    SetIsDowngrade();

                    UpdateIsUpgradeCheckBoxEnabled();
                }
            }
        }

        public bool Upgrading
        {
            get
            {
                return this.upgrading;
            }
            set
            {
                if (upgrading != value)
                {
                    this.upgrading = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool Finished
        {
            get
            {
                return this.finished;
            }
            set
            {
                if (this.finished != value)
                {
                    this.finished = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ButtonName
        {
            get
            {
                return buttonName;
            }
            set
            {
                if (this.buttonName != value)
                {
                    this.buttonName = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Parses the new selection to a two-part canonical version, or null when parsing throws,
        /// then recomputes the downgrade flag, map record and enablement before notifying.
        /// </summary>
        public string SelectedVersion
        {
            get
            {
                return this.selectedVersion;
            }
            set
            {
                if (selectedVersion != value)
                {
                    selectedVersion = value;
                    try
                    {
                        SelectedCanonicalVersionTruncated = new CanonicalVersionNumber(false, value, 2);
                    }
                    catch (Exception)
                    {
                        SelectedCanonicalVersionTruncated = null;
                    }
                    finally
                    {
                        this.SetIsDowngrade();
                        UpdateIsUpgradeCheckBoxEnabled();
                    }
                    SetSelectedMapRecord(value);
                    UpdateIsUpgradeCheckBoxEnabled();
                    OnPropertyChanged();
                }
            }
        }

        void SetIsDowngrade()
        {
            // True only when both versions are known and the selection is below the current
            // version truncated the same way; either value null gives false.
            IsDowngrade = (SelectedCanonicalVersionTruncated != null && currentVersionNumberCanonical != null && SelectedCanonicalVersionTruncated < currentVersionNumberCanonical.Truncated);
        }

        public CanonicalVersionNumber SelectedCanonicalVersionTruncated
        {
            get
            {
                return this.selectedCanonicalVersionTruncated;
            }
            set
            {
                if (selectedCanonicalVersionTruncated != value)
                {
                    selectedCanonicalVersionTruncated = value;
                    OnPropertyChanged();
                }
            }
        }

        public ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus ConnectionStatus
        {
            get
            {
                return this.connectionStatus;
            }

            set
            {
                if (this.connectionStatus != value)
                {
                    connectionStatus = value;
                    OnPropertyChanged();
                }
            }
        }

        public ViewModelProgressCell ProgressInformation
        {
            get
            {
                return this.progressInformation;
            }

            set
            {
                if (this.progressInformation != value)
                {
                    this.progressInformation = value;
                    OnPropertyChanged(ProgressInformationFieldName);
                }
            }
        }

        public bool IsEngineeringVersionSelected
        {
            get
            {
                return isEngineeringVersionSelected;
            }

            set
            {
                if (isEngineeringVersionSelected != value)
                {
                    isEngineeringVersionSelected = value;
                    OnPropertyChanged(IsEngineeringVersionSelectedFieldName);
                }
            }
        }

        /// <summary>
        /// Without a customer build the engineering option is forced on and locked, see
        /// UpdateIsEngineeringVersionSelectedCheckBoxEnabled.
        /// </summary>
        public bool IsCustomerVersionPresent
        {
            get
            {
                return isCustomerVersionPresent;
            }

            set
            {
                if (isCustomerVersionPresent != value)
                {
                    isCustomerVersionPresent = value;
                    UpdateIsEngineeringVersionSelectedCheckBoxEnabled();
                    this.OnPropertyChanged();
                }
            }
        }

        public bool IsEngineeringVersionEnabled
        {
            get
            {
                return isEngineeringVersionEnabled;
            }

            // Turning the option off clears an engineering choice when a customer build exists;
            // any change re-evaluates the engineering check box.
            set
            {
                if (isEngineeringVersionEnabled != value)
                {
                    isEngineeringVersionEnabled = value;
                    if (!isEngineeringVersionEnabled)
                    {
                        if (isCustomerVersionPresent)
                        {
                            IsEngineeringVersionSelected = false;
                        }
                    }
                    UpdateIsEngineeringVersionSelectedCheckBoxEnabled();
                    OnPropertyChanged();
                }
            }
        }

        public ViewModelDisableButtonCell ButtonStateInformation
        {
            get
            {
                return this.buttonStateInformation;
            }

            set
            {
                if (this.buttonStateInformation != value)
                {
                    this.buttonStateInformation = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public void LocalizeText()
        {
            this.ButtonStateInformation.LocalizeText();
        }

        /// <summary>
        /// An empty filter or empty name shows the row; otherwise a case-insensitive substring
        /// match on the name in the given culture decides. Emulator rows stay hidden in every case.
        /// </summary>
        public bool SetVisibility(string visibiltyFilterText, CultureInfo culture)
        {
            bool visible = false;

            if (!string.IsNullOrEmpty(visibiltyFilterText) && !string.IsNullOrEmpty(name))
            {
                visible = FirmwareUpdateUtilities.Extensions.Extensions.Contains(this.name, visibiltyFilterText, culture, CompareOptions.IgnoreCase);
            }
            else
            {
                visible = true;
            }
            this.IsVisible = visible && !IsScannerEmulator;
            return this.IsVisible;
        }

        public uint StatScanner
        {
            get
            {
                return this.statScanner;
            }
            set
            {
                if (this.statScanner != value)
                {
                    this.statScanner = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Updates the status icon and marks the row unavailable for UNAVAILABLE or BUSY, which
        /// disables the upgrade check box and the version combo box.
        /// </summary>
        public ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus DecodedStatsScanner
        {
            get
            {
                return this.decodedStatsScanner;
            }
            set
            {
                if (this.decodedStatsScanner != value)
                {
                    this.decodedStatsScanner = value;
                    OnPropertyChanged();
                    DecodedStatsImage = this.icon_get(value);

                    this.IsDisabledByUnavailability = this.decodedStatsScanner == ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus.UNAVAILABLE
                        || this.decodedStatsScanner == ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus.BUSY;
                }
            }
        }

        /// <summary>
        /// Assigning a different list, by reference, flags and hides emulator rows; a non-null list
        /// also clears the version-info-missing state and starts an RPM fetch, which then updates
        /// the current version.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public List<ControllerVersionInfo> ControllerVersionInfo
        {
            get
            {
                return this.controllerVersionInfo;
            }
            set
            {
                if (this.controllerVersionInfo != value)
                {
                    this.controllerVersionInfo = value;
                    var e = controllerVersionInfo?.Where(x => x.IsScannerEmulator).FirstOrDefault();
                    IsScannerEmulator = (e != null);
                    if (IsScannerEmulator)
                    {
                        IsVisible = false;
                    }

                    if (this.controllerVersionInfo != null)
                    {
                        SyncDomainFoundButVersionInfoNotFound = false;

                        this.FetchInstalledRPMs();
                    }
                }
            }
        }

        /// <summary>
        /// Called from the RPM fetch task. Asks the parent to set the board type from the version
        /// list, takes the Linux infrastructure entry as the reported version and, when RPM
        /// information is wanted, searches the map for entries with that image version whose
        /// ContainsRPMs accepts InstalledRPMs. A match supplies the displayed version, so records
        /// sharing an image are told apart by their RPMs; then the too-low flag and the available
        /// versions are updated.
        /// </summary>
        private void SetCurrentVersion(bool useRPMInformation)
        {
            var evrariaVersion = this.ControllerVersionInfo.FirstOrDefault(x => x.IsLinuxSystemInfrastructure);
            this.parent.SetBoardType(this, this.ControllerVersionInfo);
            string initVersion = CurrentVersion;

            // Written to the field directly, so no change notification is raised here.
            this.scannerReportedVersionNumberCanonical = evrariaVersion?.VersionNumberCanonical.Truncated;
            string version = evrariaVersion?.VersionNumberCanonical.UserDisplayInGridAsCurrentVersion ?? string.Empty;

            ControllerVersionInfo knownEVRARIAVersion = null;

            bool wasRPMBasedVersionSelected = false;

            if (useRPMInformation && !string.IsNullOrEmpty(version))
            {
                var evrariaInstalledGoodVersions = new SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess>();
                var versionMaps = this.Parent.GetMapVersionsFiles(this.BoardType?.Part);
                if (versionMaps != null)
                {
                    foreach (var version1 in versionMaps)
                    {
                        evrariaInstalledGoodVersions.Add(version1.Key, version1.Value);
                    }
                }

                if (evrariaInstalledGoodVersions != null)
                {
                    // In key order the last matching entry wins, and the walk stops at the first
                    // image-matching entry that fails after one has matched.
                    foreach (var version1 in evrariaInstalledGoodVersions)
                    {
                        if (version1.Value.EVRARIACanonicalVersionNumberTruncated == scannerReportedVersionNumberCanonical)
                        {
                            var foundWithIdenticalComplement = version1.Value.ContainsRPMs(this.InstalledRPMs);
                            if (foundWithIdenticalComplement)
                            {
                                knownEVRARIAVersion = version1.Key;
                            }
                            else
                            {
                                if (knownEVRARIAVersion != null && !foundWithIdenticalComplement)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                // Set even when no entry matched, so IsUpgradable sees that an RPM-based attempt
                // has finished.
                wasRPMBasedVersionSelected = true;
            }

            CurrentVersionNumberCanonical = (knownEVRARIAVersion != null) ?
                knownEVRARIAVersion.VersionNumberCanonical : this.scannerReportedVersionNumberCanonical;

            CurrentVersion = (knownEVRARIAVersion != null) ? 
                knownEVRARIAVersion.VersionNumberCanonical.UserDisplayInGridAsCurrentVersion : version;


            if (initVersion != CurrentVersion)
            {
                this.LogMsg("Current Version: " + CurrentVersion, ThreeDScanning.EventsMsgType.DEBUG);
            }

            // Only board types flagged IsAlteraBoardType can be disabled as too low; enablement is
            // recomputed at the end of this method rather than by the setter.
            IsDisabledByVersionTooLow = CurrentVersionNumberCanonical < MinimumUpgradableVersion.VersionNumberCanonical
                && boardType?.IsAlteraBoardType == true;

            if (wasRPMBasedVersionSelected)
            {
                CurrentVersionSetUsingFetchedRPMs = true;
            }

            // Forcing this call before the nested call below happens
            // This avoids the spinner going out of sync
            if (initVersion != CurrentVersion)
            {
                // Passes the matched map entry, else the reported entry; a null reported entry
                // leaves the lists unchanged.
                AdjustAvailableVersions(knownEVRARIAVersion != null ? knownEVRARIAVersion : evrariaVersion, true);
            }

            UpdateIsUpgradeCheckBoxEnabled();
        }

        /// <summary>
        /// Wraps a version string in a ControllerVersionInfo and refilters; empty strings are
        /// ignored and any exception is swallowed, so the parent's property change handler does not
        /// throw.
        /// </summary>
        void AdjustAvailableVersions(string version, bool setSelectedVersionToTopOfListOfAvailableVersions)
        {
            try
            {
                if (!string.IsNullOrEmpty(version))
                {
                    var ipgversion = new ControllerVersionInfo(string.Empty, string.Empty, string.Empty, version, false);
                    this.AdjustAvailableVersions(ipgversion, setSelectedVersionToTopOfListOfAvailableVersions);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recomputes IsDisabledByVersion from the subclass rule, emulator state and too-low flag,
        /// and clears the row's selection when any of them holds.
        /// </summary>
        void SetIsDisabledDeselectForUpgrade()
        {
            this.IsDisabledByVersion = this.IsDisableableByVersion || this.IsScannerEmulator ||
                this.IsDisabledByVersionTooLow;

            if (this.IsDisableableByVersion || this.IsScannerEmulator || this.IsDisabledByVersionTooLow)
            {
                this.IsControllerSelectedForUpgrade = false;
            }
        }

        /// <summary>
        /// Rebuilds the combo list from the original list: the version equal to the current
        /// truncated version stays only if downgrading is allowed, higher versions stay, lower ones
        /// stay only if downgrading is allowed and they reach the board minimum (0.0 if unset).
        /// Example: current 4.2, originals 4.1, 4.2, 4.3, minimum 4.0: downgrades off gives 4.3; on
        /// gives 4.1, 4.2, 4.3. An empty result disables the row and shows "--".
        /// </summary>
        void AdjustAvailableVersions(ControllerVersionInfo currentControllerVersion, bool setSelectedVersionToTopOfListOfAvailableVersions)
        {
            if (currentControllerVersion != null)
            {
                var newAvailableVersions = new BindingList<string>();
                var minVersionString = !string.IsNullOrEmpty(boardType?.MinimumVersion) ? boardType.MinimumVersion : "0.0";
                var minVersion = new ControllerVersionInfo(string.Empty, string.Empty, string.Empty, minVersionString, false);

                foreach (var availableVersionOriginal in availableVersionsOriginal)
                {
                    ControllerVersionInfo availableVersion = new FirmwareUpdateUtilities.ControllerVersionInfo(
                        string.Empty, string.Empty, string.Empty, availableVersionOriginal, false);
                    if (availableVersion.VersionNumberCanonical == currentControllerVersion.VersionNumberCanonical.Truncated &&
                        parent.AllowDowngrading)
                    {
                        newAvailableVersions.Add(availableVersion.VersionCanonical);
                    }
                    else if (availableVersion > currentControllerVersion)
                    {
                        newAvailableVersions.Add(availableVersion.VersionCanonical);
                    }
                    else if (availableVersion < currentControllerVersion && parent.AllowDowngrading &&
                        availableVersion >= minVersion)
                    {
                        newAvailableVersions.Add(availableVersion.VersionCanonical);
                    }
                }

                this.IsDisabledByVersion = newAvailableVersions.Count == 0;
                if (IsDisabledByVersion)
                {
                    this.SetIsDisabledDeselectForUpgrade();
                    newAvailableVersions.Add("--");
                }
  
                // Swaps the list and reselects on the UI thread. The old selection is kept unless
                // the caller asked for the top entry, it is empty or unparsable, or it is below
                // the current version while downgrading is off; then the first entry, possibly
                // "--", is selected.
                this.Invoke(() =>
                {
                    AvailableVersions = newAvailableVersions;

                    var selectedVersion = SelectedVersion;
                    if (!string.IsNullOrEmpty(selectedVersion))
                    {
                        try
                        {
                            var selectedVersionNumberCanonical = new CanonicalVersionNumber(false, selectedVersion, 2);
                            if (!this.parent.AllowDowngrading &&
                                selectedVersionNumberCanonical.Truncated < currentControllerVersion.VersionNumberCanonical.Truncated)
                            {
                                setSelectedVersionToTopOfListOfAvailableVersions = true;
                            }
                        }
                        catch (Exception)
                        {
                            setSelectedVersionToTopOfListOfAvailableVersions = true;
                        }
                    }
                    else
                    {
                        setSelectedVersionToTopOfListOfAvailableVersions = true;
                    }
                    this.SelectedVersion = setSelectedVersionToTopOfListOfAvailableVersions ? AvailableVersions[0] : selectedVersion;
                });
            }
        }

        public BindingList<string> AvailableVersions
        {
            get
            {
                return availableVersions;
            }
            set
            {
                if (availableVersions != value)
                {
                    availableVersions = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsInControllersCollection
        {
            get
            {
                return this.isInControllersCollection;
            }
            set
            {
                if (this.isInControllersCollection != value)
                {
                    this.isInControllersCollection = value;
                    this.OnPropertyChanged();
                }
            }
        }

        private bool isInControllersCollection;

        public bool IsDisabledByVersion
        {
            get
            {
                return this.isDisabledByVersion;
            }
            set
            {
                if (this.isDisabledByVersion != value)
                {
                    this.isDisabledByVersion = value;
                    this.OnPropertyChanged();
                    UpdateIsUpgradeCheckBoxEnabled();
                }
            }
        }

        public byte[] DecodedStatsImage
        {
            get
            {
                return this.decodedStatsImage;
            }
            set
            {
                if (this.decodedStatsImage != value)
                {
                    this.decodedStatsImage = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Map loaded by SetAvailableVersions for the current board part.
        /// </summary>
        public VersionFilesMap MapVersionsFiles
        {
            get
            {
                return this.mapVersionsFiles;
            }
        }

        /// <summary>
        /// A default pair with a null key when the selection matched nothing.
        /// </summary>
        protected KeyValuePair<FirmwareUpdateUtilities.ControllerVersionInfo, ViewModelFilesToProcess> SelectedMapRecord
        {
            get
            {
                return selectedMapRecord;
            }
        }

        /// <summary>
        /// Maps each connection status to the parent's image; any other value gives null.
        /// </summary>
        private byte[] icon_get(ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus s)
        {
            switch (s)
            {
                case ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus.UNAVAILABLE: return parent.ImgUnAvail;
                case ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus.AVAILABLE: return parent.ImgAvail;
                case ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus.BUSY: return parent.ImgBusy;
                case ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus.READY: return parent.ImgReadyToGo;
                default: return null;
            }
        }
        public string StatusLog
        {
            get { return statusLog; }
            set
            {
                if (statusLog != value)
                {
                    statusLog = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Every log call in this class goes through this control, so replacing it redirects later
        /// messages.
        /// </summary>
        public ViewModelLogControl ViewModelLogControl
        {
            get
            {
                return this.viewModelLogControl;
            }
            set
            {
                if (this.viewModelLogControl != value)
                {
                    this.viewModelLogControl = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public bool IsDisabledByUnavailability
        {
            get
            {
                return this.isDisabledByUnavailability;
            }
            set
            {
                if (this.isDisabledByUnavailability != value)
                {
                    this.isDisabledByUnavailability = value;
                    this.OnPropertyChanged(IsDisabledByUnavailabilityFieldName);
                    UpdateIsUpgradeCheckBoxEnabled();
                }
            }
        }

        /// <summary>
        /// UpgradeScanController turns ScanPack codes into text through this window, while
        /// ScanPackFailedMessage uses the parent's window.
        /// </summary>
        public FirmwareUpdateUtilities.Interfaces.ILoggingWindow LoggingWindow
        {
            get
            {
                return loggingWindow;
            }
            set
            {
                if (loggingWindow != value)
                {
                    loggingWindow = value;
                    this.OnPropertyChanged();
                }
            }
        }

        private bool isEngineeringVersionSelectedCheckBoxEnabled;
        public const string IsEngineeringVersionSelectedCheckBoxEnabledFieldName = nameof(IsEngineeringVersionSelectedCheckBoxEnabled);

        public bool IsEngineeringVersionSelectedCheckBoxEnabled
        {
            get
            {
                return isEngineeringVersionSelectedCheckBoxEnabled;
            }
            set
            {
                if (isEngineeringVersionSelectedCheckBoxEnabled != value)
                {
                    isEngineeringVersionSelectedCheckBoxEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool isUpgradeCheckBoxEnabled;
        public const string IsUpgradeCheckBoxEnabledFieldName = nameof(IsUpgradeCheckBoxEnabled);

        public bool IsUpgradeCheckBoxEnabled
        {
            get
            {
                return this.isUpgradeCheckBoxEnabled;
            }
            set
            {
                if (this.isUpgradeCheckBoxEnabled != value)
                {
                    this.isUpgradeCheckBoxEnabled = value;
                    this.OnPropertyChanged();
                }
            }
        }

        private bool isAvailableVersionsComboBoxEnabled;
        public const string IsAvailableVersionsComboBoxEnabledFieldName = nameof(IsAvailableVersionsComboBoxEnabled);
        public bool IsAvailableVersionsComboBoxEnabled
        {
            get
            {
                return this.isAvailableVersionsComboBoxEnabled;
            }
            set
            {
                if (this.isAvailableVersionsComboBoxEnabled != value)
                {
                    this.isAvailableVersionsComboBoxEnabled = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public uint Sdh
        {
            get
            {
                return sdh;
            }
            set
            {
                if (this.sdh != value)
                {
                    this.sdh = value;
                    if (this.sdh != 0)
                    {
                        SyncDomainNotFound = false;
                    }
                    OnPropertyChanged();
                }
            }
        }

        public bool IsScannerEmulator
        {
            get
            {
                return isScannerEmulator;
            }
            set
            {
                if (isScannerEmulator != value)
                {
                    isScannerEmulator = value;
                    this.OnPropertyChanged(IsScannerEmulatorFieldName);
                }
            }
        }
        public bool IsVersionSelectionComboBoxEnabled
        {
            get
            {
                return isVersionSelectionComboBoxEnabled;
            }
            set
            {
                if (isVersionSelectionComboBoxEnabled != value)
                {
                    isVersionSelectionComboBoxEnabled = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Deselecting clears an engineering choice when a customer build exists; any change
        /// re-evaluates the engineering check box, which needs the row selected.
        /// </summary>
        public bool IsControllerSelectedForUpgrade
        {
            get
            {
                return isControllerSelectedForUpgrade;
            }
            set
            {
                if (isControllerSelectedForUpgrade != value)
                {
                    isControllerSelectedForUpgrade = value;
                    if (!isControllerSelectedForUpgrade)
                    {
                        if (isCustomerVersionPresent)
                        {
                            IsEngineeringVersionSelected = false;
                        }
                    }
                    UpdateIsEngineeringVersionSelectedCheckBoxEnabled();
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A changed value with a nonempty laser IP address starts an RPM fetch, which reads the
        /// address from this property.
        /// </summary>
        public ScanPackLib.SyncDomainInformation ScannerInfo
        {
            get
            {
                return this.scannerInfo;
            }

            set
            {
                if (!this.scannerInfo.Equals(value))
                {
                    this.scannerInfo = value;
                    if (!string.IsNullOrEmpty(this.scannerInfo.m_LaserIpaddress))
                    {
                        FetchInstalledRPMs();
                    }
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Returns true, meaning drop, for every message flagged as debug, since shouldBeHidden
        /// stays false; the LogMsg overloads return early on true.
        /// </summary>
        bool FilterDebugMessage(bool isDebugMessage)
        {
            bool shouldBeHidden = false;

            return isDebugMessage && !shouldBeHidden;
        }

        public void Error(string message)
        {
            this.ViewModelLogControl.Error(message);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "This is to display trace message. If this is not treated well, I am surprise, and will find that out soon enough!")]
        public void Error(string format, params object[] args)
        {
            this.ViewModelLogControl.Error(format, args);
        }

        /// <summary>
        /// These overloads pass isDebugMessage false, so their messages reach the row log; entries
        /// typed DEBUG are still logged because filtering uses the flag, not the message type.
        /// </summary>
        public void LogMsg(string msg, ThreeDScanning.EventsMsgType msgType)
        {
            LogMsg(msg, msgType, false);
        }

        public void LogMsg(ViewModelLogEntry logEntry)
        {
            LogMsg(logEntry, false);
        }

        public void LogMsg(string msg, ThreeDScanning.EventsMsgType msgType, bool isDebugMessage = false)
        {
            if (FilterDebugMessage(isDebugMessage))
                return;

            this.ViewModelLogControl.LogMsg(msg, msgType);
        }
        public void LogMsg(ViewModelLogEntry logEntry, bool isDebugMessage = false)
        {
            if (FilterDebugMessage(isDebugMessage))
                return;

            this.ViewModelLogControl.LogMsg(logEntry);
        }

        /// <summary>
        /// Forwards to the parent's logging window, not the one stored in this row.
        /// </summary>
        public string ScanPackFailedMessage(SPK_RC rc)
        {
            return parent.LoggingWindow.ScanPackFailedMessage(rc);
        }

        protected ViewModelFirmwareUpgrade Parent => this.parent;

        /// <summary>
        /// Subclasses return true to disable and deselect rows whatever versions are available.
        /// </summary>
        public virtual bool IsDisableableByVersion => false;

        private static int recordSeed = -1;
        private bool isDowngrade;

        /// <summary>
        /// Without a customer build the engineering option is forced selected and its box locked;
        /// with one, the box is enabled only when engineering files exist, the upgrade check box is
        /// enabled and the row is selected.
        /// </summary>
        private void UpdateIsEngineeringVersionSelectedCheckBoxEnabled()
        {
            if (!this.IsCustomerVersionPresent)
            {
                this.IsEngineeringVersionSelected = true;
                this.IsEngineeringVersionSelectedCheckBoxEnabled = false;
            }
            else
            {
                this.IsEngineeringVersionSelectedCheckBoxEnabled =
                    this.IsEngineeringVersionEnabled && this.IsUpgradeCheckBoxEnabled && this.isControllerSelectedForUpgrade;
            }
        }

        // Set enninlined in property accessors and elsewhere, so factored out
        private void UpdateIsUpgradeCheckBoxEnabled()
        {
            // Firmware rows need an available version, availability, a version not too low, no job
            // running, the check box column enabled and a known current version; other rows need
            // only no running job, the enabled column and availability. Engineering and combo box
            // enablement follow from the result.
            IsUpgradeCheckBoxEnabled = IsUpgradeFirmware ?
                !IsDisabledByVersion && !IsDisabledByUnavailability && !IsDisabledByVersionTooLow && !parent.IsAtLeastOneJobInProgress && parent.IsCheckBoxColumnsEnabled && !string.IsNullOrEmpty(currentVersion) :
                !parent.IsAtLeastOneJobInProgress && parent.IsCheckBoxColumnsEnabled && !IsDisabledByUnavailability;
            UpdateIsEngineeringVersionSelectedCheckBoxEnabled();
            UpdateIsAvailableVersionsComboBoxEnabled();
        }
        private void UpdateIsAvailableVersionsComboBoxEnabled()
        {
            // Same conditions as the firmware check box except that available versions are not
            // required, so the combo box can stay enabled while it shows "--".
            IsAvailableVersionsComboBoxEnabled = !IsDisabledByUnavailability && !IsDisabledByVersionTooLow && !parent.IsAtLeastOneJobInProgress && parent.IsCheckBoxColumnsEnabled && !string.IsNullOrEmpty(currentVersion);
        }

        /// <summary>
        /// Sets the pause flag so new fetch tasks exit at once, then polls every 500 ms until a
        /// running fetch has finished, checking cancellation between polls; abortContext must
        /// already exist.
        /// </summary>
        protected void PauseUpdatesAndWaitForNotFetching()
        {
            isPausedVersionUpdates = true;
            while (Volatile.Read(ref fetchCount) > 0)
            {
                abortContext.CheckCancellation();
                Thread.Sleep(500);
            }
        }

        private void UnpauseVersionUpdates()
        {
            isPausedVersionUpdates = false;
        }

        private void DebuggingMessage(string monosodiumglutimate)
        {
        }

        /// <summary>
        /// False before StartProgressBar has created a token source.
        /// </summary>
        internal bool IsJobCancellationRequested
        {
            get
            {
                return this.tokenSourceJob != null && this.tokenSourceJob.IsCancellationRequested;
            }
        }

        /// <summary>
        /// Sets when the next RPM fetch may run during processing: a same-version job still running
        /// waits the board estimate for its operation, in minutes times 60000 ms; otherwise 10 s.
        /// Example: 20 minutes gives 1,200,000 ms, and a TimeSpan tick is 100 ns, hence the
        /// multiply by 10000.
        /// </summary>
        private void SetSquelchingIntervalProcessing(bool updateCompleted)
        {
            uint progressIntervalMilliseconds = 60000;

            uint newSquelchTime = (!isOverallDowngrade && !isOverallUpgrade && !updateCompleted) ?
                    progressIntervalMilliseconds * (uint)(IsUpgradeFirmware ? BoardType?.EstimatedTimeMinutesUpgradeFirmware ?? EstimatedTimeMinutesUpgradeFirmwareDefault :
                        BoardType?.EstimatedTimeMinutesApplyRPM ?? EstimatedTimeMinutesApplyRPMDefault) :
                    squelchingIntervalMsAfterIsProcessingUpgrade;
            this.squelchingIntervalEndTimeProcessing = DateTime.Now + new TimeSpan((long)newSquelchTime * 10000);
        }
        /// <summary>
        /// Ignores its argument and moves the idle deadline 10 s ahead.
        /// </summary>
        private void SetSquelchingIntervalIdle(bool updateCompletedNOTUSED)
        {
            this.squelchingIntervalEndTimeIdle = DateTime.Now + new TimeSpan((long)squelchingIntervalMsIdle * 10000);
        }
        private DateTime squelchingIntervalEndTimeProcessing;
        private DateTime squelchingIntervalEndTimeIdle;
        private readonly uint squelchingIntervalMsAfterIsProcessingUpgrade = 10000;  // 10.0s
        private readonly uint squelchingIntervalMsIdle = 10000;   // 10.0s
        /// <summary>
        /// Set when the HTTP request starts and cleared on a failed or late response, so after a
        /// successful response the task's finally recomputes the version; it is reset there
        /// afterwards.
        /// </summary>
        private bool isFetchingRPMs;

        /// <summary>
        /// Lets one fetch run at a time: a second caller undoes its increment and returns. The task
        /// skips work while paused or before the squelch deadline, moves the deadline, requests
        /// /cgi-bin/rpm.sh from the controller with a 5 s wait and rebuilds installedRPMs from the
        /// response lines. After a successful request it recomputes the current version, using the
        /// RPM list only for firmware rows that parsed at least one RPM.
        /// </summary>
        protected void FetchInstalledRPMs()
        {
            Task task = null;

            var ipAddressAsString = this.ScannerInfo.m_LaserIpaddress;
            if (!string.IsNullOrEmpty(ipAddressAsString))
            {
                if(Interlocked.Increment(ref fetchCount) > 1)
                {
                    Interlocked.Decrement(ref fetchCount);
                    return;
                }
                try
                {
                    task = System.Threading.Tasks.Task.Run(() =>
                    {
                        bool found = false;
                        try
                        {
                            if (isPausedVersionUpdates)
                            {
                                return;
                            }

                            if (!isProcessingUpgrade)
                            {
                                if (DateTime.Now < squelchingIntervalEndTimeIdle)
                                {
                                    return;
                                }
                                SetSquelchingIntervalIdle(updateCompleted);
                            }
                            else
                            {
                                if (DateTime.Now < squelchingIntervalEndTimeProcessing)
                                {
                                    return;
                                }
                                SetSquelchingIntervalProcessing(updateCompleted);
                            }

                            // Parsing and reformatting the address puts its canonical text in the
                            // URI; a parse failure is caught inside the task and skips this round.
                            IPAddress iPAddress = IPAddress.Parse(ipAddressAsString);
                            UriBuilder uri = new UriBuilder("http", iPAddress.ToString(), -1, "/cgi-bin/rpm.sh");
                            isFetchingRPMs = true;

                            Task<HttpResponseMessage> taskFetchHTTP = this.parent.FetchHttpClient(this.OutgoingIPAddress).GetAsync(uri.Uri);
                            // Waits at most 5 s; a late request is left running but ignored for
                            // this round, and the timeout is logged once until a request is on
                            // time again.
                            if (taskFetchHTTP.Wait(5000))
                            {
                                if (this.webResponseTimedOutLastTime)
                                {
                                    this.webResponseTimedOutLastTime = false;
                                    this.LogMsg(string.Format(ResourceSharedControls.FormatWebRequestWasSubsequentlyOnTime, ipAddressAsString), ThreeDScanning.EventsMsgType.DEBUG);
                                }
                                HttpResponseMessage responseMessage = taskFetchHTTP.Result;
                                if (responseMessage.IsSuccessStatusCode)
                                {
                                    if (this.webResponseUnsuccessfulLastTime)
                                    {
                                        this.webResponseUnsuccessfulLastTime = false;
                                        this.LogMsg(string.Format(ResourceSharedControls.FormatWebRequestWasSubsequentlySuccessful, ipAddressAsString), ThreeDScanning.EventsMsgType.DEBUG);
                                    }
                                    // Blocks on the response body; the list is cleared and
                                    // refilled under its lock so the RPM checks in this class do
                                    // not see it half built.
                                    Stream result = responseMessage.Content.ReadAsStreamAsync().Result;
                                    lock (this.installedRPMs)
                                    {
                                        this.installedRPMs.Clear();

                                        using (StreamReader sr = new StreamReader(result))
                                        {
                                            while (!sr.EndOfStream)
                                            {
                                                string line = sr.ReadLine().Trim();
                                                // Blank lines and the Done. line are skipped, and
                                                // lines the descriptor constructor rejects are
                                                // dropped without logging.
                                                if (!string.IsNullOrEmpty(line) && !line.Equals("Done."))
                                                {
                                                    try
                                                    {
                                                        ViewModelFileDescriptorRPM viewModelFileDescriptorRPM = new ViewModelFileDescriptorRPM(this.loggingWindow, line);
                                                        this.installedRPMs.Add(viewModelFileDescriptorRPM);
                                                        found = true;
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Clearing the flag keeps finally from recomputing the version
                                    // from the previous list.
                                    this.isFetchingRPMs = false;
                                    this.webResponseUnsuccessfulLastTime = true;
                                    this.LogMsg(string.Format(ResourceSharedControls.FormatWebRequestWasNotSuccessful, ipAddressAsString, responseMessage.ReasonPhrase), ThreeDScanning.EventsMsgType.DEBUG);
                                }
                            }
                            else
                            {
                                this.isFetchingRPMs = false;
                                this.webResponseTimedOutLastTime = true;
                                this.LogMsg(string.Format(ResourceSharedControls.FormatWebRequestTimedOut, ipAddressAsString), ThreeDScanning.EventsMsgType.DEBUG);
                            }
                            return;
                        }
                        catch (Exception)
                        {
                            this.isFetchingRPMs = false;
                        }
                        finally
                        {
                            // The count is released before SetCurrentVersion runs, so another
                            // fetch may start while the version is being recomputed.
                            Interlocked.Decrement(ref fetchCount);
                            if (isFetchingRPMs)
                            {
                                SetCurrentVersion(IsUpgradeFirmware && found);
                            }
                            isFetchingRPMs = false;
                        }
                    });
                }
                catch (UriFormatException ex)
                {
                    // These handlers only see errors raised while scheduling the task; errors
                    // inside it go to the task's own catch.
                    this.LogMsg(this.FormatFetchInstalledRPMsExceptionMessage(ResourceSharedControls.FormatFetchInstalledRPMsExceptionCaughtUriFormatException, ipAddressAsString, ex), ThreeDScanning.EventsMsgType.ERR);
                }
                catch (ArgumentNullException ex2)
                {
                    this.LogMsg(this.FormatFetchInstalledRPMsExceptionMessage(ResourceSharedControls.FormatFetchInstalledRPMsExceptionCaughtArgumentNullException, ipAddressAsString, ex2), ThreeDScanning.EventsMsgType.ERR);
                }
                catch (FormatException ex3)
                {
                    this.LogMsg(this.FormatFetchInstalledRPMsExceptionMessage(ResourceSharedControls.FormatFetchInstalledRPMsExceptionCaughtFormatException, ipAddressAsString, ex3), ThreeDScanning.EventsMsgType.ERR);
                }
                catch (Exception ex4)
                {
                    this.LogMsg(this.FormatFetchInstalledRPMsExceptionMessage(ResourceSharedControls.FormatFetchInstalledRPMsExceptionCaught, ipAddressAsString, ex4), ThreeDScanning.EventsMsgType.ERR);
                }
                finally
                {
                    // When no task was created, its finally cannot release the count, so it is
                    // released here.
                    if (task == null)
                    {
                        Interlocked.Decrement(ref fetchCount);
                    }
                }
            }
        }
        /// <summary>
        /// Fills the format with the address first and the exception message second.
        /// </summary>
        protected string FormatFetchInstalledRPMsExceptionMessage(string format, string iPAddressAsString, Exception x)
        {
            return string.Format(format, iPAddressAsString, x.Message);
        }

        /// <summary>
        /// Polls once a second for up to 30 s, stopping early for an emulator or once an RPM-based
        /// version decision has been made. In that second case timedOut is set true and the scan
        /// controllers are told the current and maximum versions; otherwise a warning says why the
        /// check could not be made.
        /// </summary>
        public bool IsUpgradable(CanonicalVersionNumber maximumUpgradableVersionNumberCanonical)
        {
            bool timedOut = false;
            var startTime = DateTime.Now;
            var interval = new TimeSpan(0, 0, 30);
            while (!WaitFileFileCheckIntervalAndCheckForTimeout(startTime, interval, 1))
            {
                if (IsScannerEmulator)
                {
                    break;
                }
                if (currentVersionSetUsingFetchedRPMs)
                {
                    timedOut = true;
                    break;
                }
            }

            if (!timedOut)
            {
                if (CurrentVersionNumberCanonical == null)
                {
                    LogMsg(new ViewModelLogEntryWarning(this, ResourceSharedControls.FormatCouldntCheckUpgradabilityDueToCurrentVersionNotBeingSet));
                }
                else
                {
                    LogMsg(new ViewModelLogEntryWarning(this, ResourceSharedControls.FormatCouldntCheckUpgradabilityDueToRPMFetchProblemTimeout));
                }
            }
            else
            {
                this.iScanControllers.InformUpgradableVersionNumber(CurrentVersionNumberCanonical, maximumUpgradableVersionNumberCanonical, Name);
            }
            return false;
        }

        /// <summary>
        /// The setter does not recompute enablement; SetCurrentVersion calls
        /// UpdateIsUpgradeCheckBoxEnabled after setting it.
        /// </summary>
        public bool IsDisabledByVersionTooLow
        {
            get
            {
                return isDisabledByVersionTooLow;
            }
            set
            {
                if (isDisabledByVersionTooLow != value)
                {
                    isDisabledByVersionTooLow = value;
                    OnPropertyChanged(IsDisabledByVersionTooLowFieldName);
                }
            }
        }

        public bool IsRowDisabled
        {
            get
            {
                return this.isRowDisabled;
            }

            set
            {
                if (isRowDisabled != value)
                {
                    this.isRowDisabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsDowngrade
        {
            get
            {
                return isDowngrade;
            }
            set
            {
                if (isDowngrade != value)
                {
                    isDowngrade = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public SortOrderProgressCell ProgressColumnSortOrder
        {
            get
            {
                return this.progressColumnSortOrder;
            }

            set
            {
                if (this.progressColumnSortOrder != value)
                {
                    this.progressColumnSortOrder = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Turning it on writes a rebooting notice to the row log; a nonzero Sdh turns it off.
        /// </summary>
        public bool SyncDomainNotFound
        {
            get
            {
                return this.syncDomainNotFound;
            }

            set
            {
                if (this.syncDomainNotFound != value)
                {
                    syncDomainNotFound = value;
                    if (syncDomainNotFound == true)
                    {
                        LogMsg(ResourceSharedControls.TheControllerIsRebooting, ThreeDScanning.EventsMsgType.INFO);
                    }
                    OnPropertyChanged(SyncDomainNotFoundFieldName);
                }
            }
        }

        public bool PollingThreadRecord
        {
            get
            {
                return this.pollingThreadRecord;
            }

            set
            {
                if (this.pollingThreadRecord != value)
                {
                    this.pollingThreadRecord = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Passed to the parent to choose the HttpClient used for RPM fetches.
        /// </summary>
        public uint OutgoingIPAddress
        {
            get
            {
                return this.outgoingIPAddress;
            }
            set
            {
                if (this.outgoingIPAddress != value)
                {
                    this.outgoingIPAddress = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Shows the version-info-missing display name while set and restores the board or default
        /// name when cleared; a new non-null ControllerVersionInfo clears it.
        /// </summary>
        public bool SyncDomainFoundButVersionInfoNotFound
        {
            get
            {
                return syncDomainFoundButVersionInfoNotFound;
            }
            set
            {
                if (syncDomainFoundButVersionInfoNotFound != value)
                {
                    syncDomainFoundButVersionInfoNotFound = value;
                    if (syncDomainFoundButVersionInfoNotFound)
                    {
                        ControllerTypeDisplayName = FirmwareUpdate.Resources.ResourceSharedControls.ControllerTypeDisplayNameVersionInfoNotFound;
                    }
                    else
                    {
                        ControllerTypeDisplayName = !string.IsNullOrEmpty(boardType?.DisplayName) ? boardType.DisplayName : pendingControllerTypeDisplayName;
                    }
                    this.OnPropertyChanged(SyncDomainFoundButVersionInfoNotFoundFieldName);
                }
            }
        }
        /// <summary>
        /// Sort keys for the progress column, chosen by SetProgressBarSortField, in declaration
        /// order from Idle to Unassigned.
        /// </summary>
        public enum SortOrderProgressCell
        {
            Idle,
            Failed,
            Cancelled,
            InProgress,
            Complete,
            Unassigned
        };

        /// <summary>
        /// Property names passed to OnPropertyChanged; the ProgressInformation compound name
        /// matches the prefixed names that ProgressInformation_PropertyChanged raises.
        /// </summary>
        public const string RecordProcessedFieldName = nameof(RecordProcessed);
        public const string ProgressInformationFieldName = nameof(ProgressInformation);
        public const string ProgressInformationIsInProgressIsInProgressFieldName = nameof(ProgressInformation) + nameof(ProgressInformation.IsInProgress);
        public const string IsControllerSelectedForUpgradeFieldName = nameof(IsControllerSelectedForUpgrade);
        public const string IsVersionSelectionComboBoxEnabledFieldName = nameof(IsVersionSelectionComboBoxEnabled);
        public const string ControllerVersionInfoFieldName = nameof(ControllerVersionInfo);
        public const string ScannerInfoFieldName = "ScannerInfoFieldName";
        public const string IsDisabledByVersionTooLowFieldName = nameof(IsDisabledByVersionTooLow);
        public const string IsEngineeringVersionSelectedFieldName = nameof(IsEngineeringVersionSelected);
        public const string CurrentVersionFieldName = nameof(CurrentVersion);
        public const string SyncDomainNotFoundFieldName = nameof(SyncDomainNotFound);
    }
}
