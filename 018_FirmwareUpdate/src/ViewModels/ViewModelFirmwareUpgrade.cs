namespace FirmwareUpdate.ViewModels
{
    using FirmwareUpdate.EventArguments;
    using FirmwareUpdate.Extensions;
    using FirmwareUpdate.Exceptions;
    using FirmwareUpdate.Resources;
    using FirmwareUpdateUtilities;
    using FirmwareUpdateUtilities.Interfaces;
    using FirmwareUpdateUtilities.ViewModels;
    using ScanPackHelper;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Net;
    using System.Net.Http;
    using System.Xml.Serialization;
    using Utilities;

    /// <summary>
    /// View model firmware upgrade.
    /// </summary>
    /// <remarks>
    /// RPMs are binary files intended to run on the FPGA.
    /// IPGs are text files intended to run on the 6467.
    /// </remarks>
    public abstract class ViewModelFirmwareUpgrade : ViewModelLocalizable, INotifyPropertyChanged, IDisposable
    {
        #region Fields
        // Rooted at the common application data folder (C:\ProgramData on Windows) so that it is found under Mono too.
        private static readonly string BoardTypeFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZALMETO", "EVRARIAScan", "BoardTypeMap");
        public const string DEFAULT_CONTROLLER_PART_NUMBER = "AlteraPartNumber";
        private const string SAMPLE_FILE_NAME = "SamplePartNumber";
        public const ThreeDScanning.EventsMsgType FAULT_MESSAGE_TYPE = ThreeDScanning.EventsMsgType.Error;
        private readonly Dictionary<ViewModelFirmwareRecord, bool> updateVersionPolling = new Dictionary<ViewModelFirmwareRecord, bool>();
        private System.Timers.Timer timer;
        private ViewModelFirmwareRecord selectedRecord;
        private bool pollingThreadIsRunning;
        private ManualResetEvent eventExitPollingThread = new ManualResetEvent(false);
        private string scannerNameSelected = string.Empty;
        private string scannerNameLocked = string.Empty;
        private const int scanPackRetriesMax = 5;
        private const int scanPackRetryDelayMs = 100;
        private BootFaults bootFaults;
        private bool isControlBox;
        private bool fatalBootExceptionOccurred;
        public Dictionary<uint, string> Flags = new Dictionary<uint, string>()
        {
            { 0, "SYNC_DOMAIN" },
            { 1, "MESSAGE_SOCKET" },
            { 2, "STATUS_SOCKET" },
            { 3, "COMMAND_SOCKET" },
            { 4, "STATUS_THREAD" },
            { 5, "COMMAND_THREAD" },
            { 6, "OUTPUT_PENDING" },
            { 7, "DYING/ZOMBIE" },
            { 8, "SPK_UNLOCKED" },
            { 9, "SPK_LOCKED" },
            { 12, "LIB_REGISTERED" },
            { 13, "LIB_INITIALIZED" },
            { 14, "LIB_CAL_LOADED" },
            { 15, "LIB_OFFLINE" },
            { 16, "NET_UNLOCKED" },
            { 17, "NET_LOCKED" }
        };

        /// <summary>
        /// The polling inteval.
        /// </summary>
        private const int pollingInterval = 1000;
        private bool isDisposed;
        private string filterByNameText;
        private string firmwareUpgradeColumnHeaderName;
        private string firmwareUpgradeColumnHeaderCurrentVersion;
        private string firmwareUpgradeColumnHeaderAvailableVersions;
        private string firmwareUpgradeColumnHeaderUpgrade;
        private string firmwareUpgradeColumnHeaderStatus;
        private string firmwareUpgradeColumnHeaderProgress;
        private string firmwareUpgradeColumnHeaderEngineeringVersionSelected;
        private bool allowDowngrading;
        public const string AllowDowngradingFieldName = nameof(AllowDowngrading);
        public const string IsCheckBoxColumnsEnabledFieldName = nameof(IsCheckBoxColumnsEnabled);
        private bool isCheckBoxColumnsEnabled;
        public const string IsAtLeastOneJobInProgressFieldName = nameof(IsAtLeastOneJobInProgress);
        private bool isAtLeastOneJobInProgress;
        private bool displayColumnEngineeringVersionSelected;
        private bool displayColumnCurrentVersion;
        private bool displayColumnUpgradeVersion;
        private string dialogTitle;
        private string checkBoxAllowDowngradingText;
        private string groupBoxControllersHeader;
        private string groupBoxInstructionsHeader;
        private string labelFilterByName;
        private string groupBoxStatusHeader;
        private string groupBoxProgressHeader;
        private string groupBoxFilterByNameHeader;
        private string instructions;
        private bool isButtonExitEnabled;
        private bool isButtonUpgradeAllEnabled;
        private string buttonExitText;
        private string buttonUpgradeAllText;
        private bool scannerLocked;
        private ViewModelProgressBar viewModelProgressBar;
        private Dictionary<uint, HttpClient> clientDictionary;
        private List<ViewModelFirmwareRecord> controllersFiltered;
        private SortableBindingListCollection<ViewModelFirmwareRecord> controllers;
        private bool isUpgradeOrRPMBar;
        Dictionary<string, ViewModelBoardType> mapBoardType;
        Dictionary<string, VersionFilesMap> mapPool;
        FirmwareUpgradeManager parent;
        private bool isFilterRecordsBasedOnVersion;
        IScanControllers iScanControllers;
        private byte[] imgAvail;
        private byte[] imgUnAvail;
        private byte[] imgBusy;
        private byte[] imgReadyToGo;
        public enum EvrariaLaserLANConnectionStatus
        {
            UNAVAILABLE,
            AVAILABLE,
            BUSY,
            READY
        }

        private bool pollingThreadViewModelFirmwareUpgrade;
        #endregion Fields

        /// <summary>
        /// Sets the instructions for the given record.
        /// </summary>
        /// <param name="record">The record.</param>
        public abstract void SetInstructions(ViewModelFirmwareRecord record);

        /// <summary>
        /// Creates a record for the named scanner.
        /// </summary>
        /// <param name="parent">The owning view model.</param>
        /// <param name="name">The scanner name.</param>
        /// <returns>The new record.</returns>
        public abstract ViewModelFirmwareRecord InstantiateRecord(ViewModelFirmwareUpgrade parent, string name);

        public event EventHandler<EventArgsControllerRecordAdded> ControllerRecordAdded;

        public event EventHandler<EventArgsDataRecordIsScannerEmulatorValueChanged> DataRecordIsScannerEmulatorValueChanged;

        public event EventHandler EvrariaScannerSelected;

        public event EventHandler EvrariaScannerLocked;

        public event EventHandler EvrariaScannerUnLocked;

        //ScanPackError when there is a network error when SPK function(s) called
        public event EventHandler ScanPackError;

        /// <summary>
        /// Gets lock to use when calling ScanPack functions.
        /// </summary>
        public object ScanPackLock { get; private set; }

        public IScanControllers GetIScanControllers()
        {
            return this.iScanControllers;
        }

        #region ctor
        public ViewModelFirmwareUpgrade(FirmwareUpgradeManager parent, bool isUpgradeOrRPMBar, bool isFilterRecordsBasedOnVersion, bool startPollingThread)
            : base(parent)
        {
            this.clientDictionary = new Dictionary<uint, HttpClient>();
            this.clientDictionary.Add(0, new HttpClient());
            pollingThreadViewModelFirmwareUpgrade = startPollingThread;
            this.ScanPackLock = parent.ScanPackLock;
            this.RunTest();

            this.parent = parent;
            this.timer = new System.Timers.Timer(pollingInterval);
            this.timer.Elapsed += this.Timer_Elapsed;
            this.timer.Start();

            var fontFamily = System.Drawing.FontFamily.GenericSansSerif;
            try
            {
                InstalledFontCollection fonts = new InstalledFontCollection();
                foreach (var f in fonts.Families)
                {
                    if (f.Name.Contains("Microsoft Sans Serif"))
                    {
                        fontFamily = f;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // ignored - use the generic sans serif
            }

            this.viewModelProgressBar = new ViewModelProgressBar(
                scanPackRetryDelayMs,
                1,
                0,
                0,
                System.Windows.Forms.ProgressBarStyle.Continuous,
                new ViewModelFontProperties(fontFamily, 12.0f, System.Drawing.FontStyle.Regular),
                ResourceSharedControls.ProgressBarOverallDone,
                ResourceSharedControls.ProgressBarOverallStartingInitialization,
                ResourceSharedControls.FormatProgressBarOverallDuringProgress,
                null,
                new ViewModelColorGradient(
                    System.Drawing.Color.DarkBlue,
                    System.Drawing.Color.White,
                    new ViewModelColorGradientShapingFunctionThreshold(0.76),
                    false),
                new ViewModelColorGradient(
                    System.Drawing.Color.Yellow,
                    System.Drawing.Color.Green,
                    new ViewModelColorGradientShapingFunctionLinear(),
                    false),
                false,
                true);

            // disable EVRARIA discovery while we're running
            this.iScanControllers = parent?.GetIScanController();
            this.iScanControllers?.StartStopEvrariaLaserDiscoveryMonitor(false);

            this.isUpgradeOrRPMBar = isUpgradeOrRPMBar;
            this.isFilterRecordsBasedOnVersion = isFilterRecordsBasedOnVersion;
            this.controllers = new SortableBindingListCollectionFirmwareRecord();
            this.controllersFiltered = new List<ViewModelFirmwareRecord>();
            this.displayColumnEngineeringVersionSelected = false;
            this.displayColumnCurrentVersion = isUpgradeOrRPMBar;
            this.displayColumnUpgradeVersion = isUpgradeOrRPMBar;
            this.isButtonExitEnabled = true;
            this.isButtonUpgradeAllEnabled = false;
            this.LocalizeText();
            this.imgAvail = ImageToByteArray("AvailableToAnyApp.ico", ImageFormat.Icon);
            this.imgUnAvail = ImageToByteArray("UnAvailable.ico", ImageFormat.Icon);
            this.imgBusy = ImageToByteArray("LockedByAnotherApp.png", ImageFormat.Png);
            this.imgReadyToGo = ImageToByteArray("LockedByThisApp.ico", ImageFormat.Icon);

            BuildMaps();
        }

        private void BuildMaps()
        {
            this.bootFaults = new BootFaults();

            try
            {
                this.mapBoardType = this.LoadBoardTypeMap(BoardTypeFolder);
                if (this.mapBoardType == null)
                {
                    this.FatalBootExceptionOccurred = true;
                    return;
                }

                // The board types' designated software folders will likely overlap --
                // the same latest software at the same internal versions
                // will yield different controller versions for different revisions of
                // the same controller.  Folders will be shared for major revision changes
                // (e.g. last alphabetic character), but they don't have to be.  So, re-analyze
                // the files within each folder and create a high-level map to the software
                // FilesToProcess; this is to save the programmer from having to perform these
                // operations on each update cycle.
                //
                // The high-level map will be from BoardType Part Number to a sorted Dictionary
                // of version-sorted FilesToProcess (a dictionary mapping of controller version
                // information to files).
                //
                this.mapPool = new Dictionary<string, VersionFilesMap>();
                foreach (var boardType in this.mapBoardType.Values)
                {
                    var pathThisBoardTypeFolder = System.IO.Path.Combine(this.InitialDirectoryControllerUpgrades, boardType.SoftwareFolder);
                    if (Directory.Exists(pathThisBoardTypeFolder))
                    {
                        var mapThisBoardTypeVersionPathnames = new VersionFilesMap(new ControllerVersionInfoComparerDescending());

                        // Find all the immediate subdirectories in this board type folder.
                        // Each subfolder within a board type folder will indicate a software version.
                        DirectoryInfo dir = new DirectoryInfo(pathThisBoardTypeFolder);
                        var subdirectories = dir.EnumerateDirectories();

                        if (subdirectories.Count() != 0)
                        {
                            foreach (var subdirectory in subdirectories)
                            {
                                try
                                {
                                    #region 1 process the CVI's for this folder
                                    var adapter = new ControllerVersionInfoDirectoryNameAdapter(subdirectory.Name);
                                    if (adapter.Version == null)
                                    {
                                        // We have to keep all of the names, since users can add folders with names
                                        // not matching the required pattern for this specific folder, which, upon
                                        // refresh (the adapter's constructor calling the regexp), may match that
                                        // pattern.
                                        continue;
                                    }

                                    ViewModelFilesToProcess filesToProcess = null;
                                    bool createdFilesToProcess = false;
                                    if (!mapThisBoardTypeVersionPathnames.TryGetValue(adapter.Version, out filesToProcess))
                                    {
                                        // First time processing this folder.
                                        filesToProcess = new ViewModelFilesToProcess(LoggingWindow, subdirectory.FullName, false);
                                        createdFilesToProcess = true;
                                    }
                                    #endregion

                                    #region 2 process the files in the version folder
                                    // Find all EVRARIA files directly within the version folder
                                    foreach (FileInfo file in subdirectory.EnumerateFiles("*.EVRARIA", SearchOption.TopDirectoryOnly))
                                    {
                                        try
                                        {
                                            // check the max version number that is allowed
                                            bool fileIsVersionOk;
                                            CanonicalVersionNumber cvin;
                                            fileIsVersionOk = boardType.IsVersionAcceptable(file, out cvin);

                                            if ((string.IsNullOrEmpty(boardType.EVRARIAFileNameMustContain) || file.Name.Contains(boardType.EVRARIAFileNameMustContain))
                                                && fileIsVersionOk)
                                            {
                                                filesToProcess.AddFilePath(new ViewModelFileDescriptor(this.LoggingWindow, file.FullName, false /*isRPM*/));
                                            }
                                            else if (!fileIsVersionOk)
                                            {
                                                this.WriteToLogs(this.bootFaults, string.Format(ResourceSharedControls.FormatEVRARIAFileVersionTooLow
                                                    , boardType.Part
                                                    , file.FullName
                                                    , cvin != null ? cvin.ToString() : ResourceSharedControls.EVRARIAFileVersionNotKnown
                                                    , boardType.MinimumVersion));
                                            }
                                            else
                                            {
                                                var whatShouldHave = string.Format(
                                                    FirmwareUpdate.Extensions.Extensions.UseDefaultStringIfNecessary(
                                                        ResourceSharedControls.FormatFirmwareFileNameShouldInclude,
                                                        "  Firmware files of type {0}(PN: {1}) must contain the string {2} in their filenames."),
                                                    boardType.DisplayName,
                                                    boardType.Part,
                                                    boardType.EVRARIAFileNameMustContain);

                                                var ignoringFile = string.Format(
                                                    FirmwareUpdate.Extensions.Extensions.UseDefaultStringIfNecessary(
                                                        ResourceSharedControls.FormatIllegalEVRARIAFirmwareFileEncountered,
                                                        "Could not load file {0}."),
                                                    file.FullName);

                                                WriteToLogs(this.bootFaults, ignoringFile);
                                                WriteToLogs(this.bootFaults, whatShouldHave);
                                            }
                                        }
                                        catch (ArgumentException)
                                        {
                                            // Will be thrown for iProcessor .EVRARIA files; AMC .EVRARIA files present no problems
                                        }
                                        catch (ExceptionNoVersionNumber ex)
                                        {
                                            WriteToLogs(this.bootFaults, ex.Message);
                                        }
                                    }

                                    if (filesToProcess.Count > 0)
                                    {
                                        foreach (var file in subdirectory.EnumerateFiles("*.RPM", SearchOption.TopDirectoryOnly))
                                        {
                                            try
                                            {
                                                filesToProcess.AddFilePath(new ViewModelFileDescriptor(this.LoggingWindow, file.FullName, true /*isRPM*/));
                                            }
                                            catch (ArgumentException)
                                            {
                                                // Will be thrown for iProcessor RPM files; AMC RPM files present no problems
                                            }
                                        }
                                    }

                                    if ((filesToProcess.Count > 0) && createdFilesToProcess)
                                    {
                                        mapThisBoardTypeVersionPathnames.Add(adapter.Version, filesToProcess);
                                    }

                                    #endregion
                                }
                                catch (ExceptionValidationFailedTooManyIPGsSelected)
                                {
                                    throw;
                                }
                                catch (Exception)
                                {
                                    // Found a poorly-named folder; skip it.
                                    continue;
                                }
                            }

                            this.mapPool.Add(
                                boardType.Part/*PartNumber*/,
                                mapThisBoardTypeVersionPathnames);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.WriteToLogs(this.bootFaults, ex.Message, ThreeDScanning.EventsMsgType.Fatal);
                this.FatalBootExceptionOccurred = true;
            }
        }

        /// <summary>
        /// Writes to the boot fault list and to the Firmware Update's parent's log window.
        /// </summary>
        /// <param name="bootFaults">The boot faults instance.</param>
        /// <param name="logMessage">The message to log.</param>
        /// <param name="msgType">The message type.</param>
        private void WriteToLogs(BootFaults bootFaults, string logMessage, ThreeDScanning.EventsMsgType msgType)
        {
            (this.parent.LoggingForm as ILoggingWindow).LogMsg(logMessage, msgType);
            bootFaults?.AddFault(new BootFault(logMessage, msgType));
        }

        /// <summary>
        /// Writes to the boot fault list and to the Firmware Update's parent's log window.
        /// </summary>
        /// <param name="bootFaults">The boot faults instance.</param>
        /// <param name="logMessage">The message to log.</param>
        private void WriteToLogs(BootFaults bootFaults, string logMessage)
        {
            this.WriteToLogs(bootFaults, logMessage, FAULT_MESSAGE_TYPE);
        }

        /// <summary>
        /// Loads the board type map; any errors are written to the log as fatal, since the
        /// programmer should not have laid out the file system this way.
        /// </summary>
        /// <param name="pathToMapFolder">The pathname of the map folder.</param>
        /// <returns>The board type map.</returns>
        private Dictionary< string, ViewModelBoardType> LoadBoardTypeMap(string pathToMapFolder)
        {
            Dictionary< string, ViewModelBoardType> map = new Dictionary< string, ViewModelBoardType>();
            if (map == null)
            {
                return map;
            }

            try
            {
                var pathnames = Directory.EnumerateFiles(pathToMapFolder, "*.XML", SearchOption.TopDirectoryOnly);

                foreach (var pathname in pathnames)
                {
                    try
                    {
                        var fi = new FileInfo(pathname);
                        if (fi.Name.IndexOf(SAMPLE_FILE_NAME, StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            // Do not load the sample file
                            continue;
                        }

                        XmlSerializer ser = new XmlSerializer(typeof(ViewModelBoardType));
                        using (FileStream fs = new FileStream(pathname, FileMode.Open, FileAccess.Read))
                        {
                            ViewModelBoardType board = (ViewModelBoardType)ser.Deserialize(fs);
                            if (!string.IsNullOrEmpty(board?.Part))
                            {
                                map.Add(board.Part, board);
                            }
                        }
                    }
                    catch (ExceptionNoVersionNumber ex)
                    {
                        this.WriteToLogs(this.bootFaults, ex.Message);
                    }
                    catch (Exception ex)
                    {
                        this.WriteToLogs(
                            bootFaults,
                            string.Format(
                                ResourceSharedControls.FormatBoardTypeDeserializationFailed,
                                ex.Message,
                                pathname));
                    }
                }
            }
            catch (Exception ex)
            {
                var msg = string.Format(ResourceSharedControls.FormatDeserializingBoardTypeMap, ex);
                WriteToLogs(bootFaults, msg, ThreeDScanning.EventsMsgType.Fatal);

                WriteToLogs(
                    this.bootFaults,
                    ResourceSharedControls.OperationsCancelled,
                    ThreeDScanning.EventsMsgType.Fatal);

                map = null;
            }

            return map;
        }
        #endregion ctor

        #region spk_functions
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.Controllers.Where(x => x.ProgressInformation.IsInProgress).FirstOrDefault() != null)
            {
                this.BeginInvoke(() =>
                {
                    if (this.Controllers?.Count > 0)
                    {
                        foreach (var controller in this.Controllers.Where(x => x.ProgressInformation.IsInProgress))
                        {
                            controller.ProgressInformation.TimerTickOnUIThread();
                        }
                    }
                });
            }
        }
        #endregion spk_functions

        /// <summary>
        /// Updates the group box text with one greppable on the record's name.
        /// </summary>
        /// <param name="selectedRecord">The selected record.</param>
        public void UpdateGroupBoxText(ViewModelFirmwareRecord selectedRecord)
        {
            var format = selectedRecord != null ? ResourceSharedControls.FormatGroupBoxStatusHeaderNamed : ResourceSharedControls.FormatGroupBoxStatusHeaderNoneSelected;
            this.GroupBoxStatusHeader = string.Format(format, selectedRecord?.Name);
        }

        /// <summary>
        /// Localizes the text.
        /// </summary>
        public virtual void LocalizeText()
        {
            this.FirmwareUpgradeColumnHeaderName = ResourceSharedControls.FirmwareUpgradeColumnHeaderName;
            this.FirmwareUpgradeColumnHeaderCurrentVersion = ResourceSharedControls.FirmwareUpgradeColumnHeaderCurrentVersion;
            this.FirmwareUpgradeColumnHeaderAvailableVersions = ResourceSharedControls.FirmwareUpgradeColumnHeaderAvailableVersions;
            this.FirmwareUpgradeColumnHeaderUpgrade = ResourceSharedControls.FirmwareUpgradeColumnHeaderUpgrade;
            this.FirmwareUpgradeColumnHeaderStatus = ResourceSharedControls.FirmwareUpgradeColumnHeaderStatus;
            this.FirmwareUpgradeColumnHeaderProgress = ResourceSharedControls.FirmwareUpgradeColumnHeaderProgress;
            this.FirmwareUpgradeColumnHeaderEngineeringVersionSelected = ResourceSharedControls.FirmwareUpgradeColumnHeaderEngineeringVersionSelected;
            this.UpdateGroupBoxText(this.selectedRecord);
            this.SetInstructions(this.selectedRecord);
            this.GroupBoxProgressHeader = ResourceSharedControls.GroupBoxProgressHeader;
            this.CheckBoxAllowDowngradingText = ResourceSharedControls.CheckBoxAllowDowngradingText;
            this.GroupBoxInstructionsHeader = ResourceSharedControls.GroupBoxInstructionsHeader;
            this.GroupBoxControllersHeader = ResourceSharedControls.GroupBoxControllersHeader;
            this.GroupBoxFilterByNameHeader = ResourceSharedControls.GroupBoxFilterByNameHeader;
            this.LabelFilterByName = ResourceSharedControls.LabelFilterByName;
            foreach (var control in this.Controllers)
            {
                control.LocalizeText();
            }
        }

        /// <summary>
        /// Called when the culture changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgsCultureChanged"/> instance containing the event data.</param>
        public override void OnCultureChanged(object sender, EventArgsCultureChanged e)
        {
            this.LocalizeText();
        }

        /// <summary>
        /// Gets the initial directory controller upgrades.
        /// </summary>
        protected string InitialDirectoryControllerUpgrades
        {
            get
            {
                var dir = new StringBuilder();
                dir.Append(Environment.GetEnvironmentVariable("SPK_DATA_DIR"));
                dir.Append(Path.DirectorySeparatorChar);
                return dir.ToString();
            }
        }

        /// <summary>
        /// Fires 'upgrade all' for each currently available controller.
        /// </summary>
        public async Task UpgradeAllAsync()
        {
            var availableControllers = this.controllers.Where(x => x != null && x.IsAvailable).ToList();

            lock (this.updateVersionPolling)
            {
                if (this.updateVersionPolling.Count != 0)
                {
                    return;
                }

                foreach (var availableController in availableControllers)
                {
                    this.updateVersionPolling.Add(availableController, false);
                }
            }

            // Operation cancelled testing/functionality
            var controllersNotStarted = new HashSet<ViewModelFirmwareRecord>(availableControllers);
            try
            {
                // Guard against jobs starting late and competing with the backup process.
                foreach (var controller in availableControllers)
                {
                    controller.SetIsAvailableProxy();
                    controller.StartProgressBar();
                }

                // The first task is to back up all available controllers to prevent mid-upgrade issues.
                foreach (var controller in availableControllers)
                {
                    Exception exception = null;

                    var completed = await this.RunWithScanPackLockAsync(() =>
                    {
                        exception = controller.Backup();
                    }, () =>
                    {
                        return (!this.isDisposed && !this.eventExitPollingThread.WaitOne(0)
                        && !availableControllers.Any(x => x.IsJobCancellationRequested));
                    });

                    if (!completed || exception != null)
                    {
                        return;
                    }
                }

                foreach (var controller in availableControllers)
                {
                    controller.ButtonClicked();
                    controllersNotStarted.Remove(controller);
                }
            }
            finally
            {
                lock (this.updateVersionPolling)
                {
                    foreach (var controller in controllersNotStarted)
                    {
                        this.updateVersionPolling.Remove(controller);
                    }
                }

                foreach (var controller in controllersNotStarted)
                {
                    if (!this.isDisposed)
                    {
                        controller.StopProgressBar(false);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the given operation when ScanPackLock is available and the given
        /// predicate is true.  When the operation cannot be run and the operation is not still
        /// in progress it is simply aborted.
        /// </summary>
        /// <param name="operation">The operation to be run.</param>
        /// <param name="canRun">The predicate to determine that the operation can be run.</param>
        /// <returns>True when the operation completed, otherwise false when not run.</returns>
        private async Task<bool> RunWithScanPackLockAsync(Action operation, Func<bool> canRun)
        {
            while (canRun())
            {
                if (Monitor.TryEnter(this.ScanPackLock))
                {
                    try
                    {
                        operation();
                        return true;
                    }
                    finally
                    {
                        Monitor.Exit(this.ScanPackLock);
                    }
                }

                await Task.Delay(scanPackRetryDelayMs);
            }

            return false;
        }

        /// <summary>
        /// Determines whether or not polling can continue for the given controller.
        /// If the firmware is performing a job on a controller it should not be polled for status/version information.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>True when the controller does not have a job in progress.</returns>
        private bool CanPollVersionInformation(ViewModelFirmwareRecord controller)
        {
            lock (this.updateVersionPolling)
            {
                return ((!this.eventExitPollingThread.WaitOne(0))
                    && (this.updateVersionPolling.Count == 0
                        || (this.updateVersionPolling.TryGetValue(controller, out var canPoll) && canPoll
                            && !controller.IsJobCancellationRequested))
                    );
            }
        }

        /// <summary>
        /// Sets further version polling for the given controller. A job in progress should not be polled for version or status information.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="enabled"></param>
        internal void SetUpdateVersionPolling(ViewModelFirmwareRecord controller, bool enabled)
        {
            lock (this.updateVersionPolling)
            {
                if (this.updateVersionPolling.ContainsKey(controller))
                {
                    this.updateVersionPolling[controller] = enabled;
                }
            }
        }

        /// <summary>
        /// Completes the controller upgrade by removing it from version polling.
        /// </summary>
        /// <param name="controller">The controller.</param>
        internal void CompleteControllerUpdate(ViewModelFirmwareRecord controller)
        {
            lock (this.updateVersionPolling)
            {
                this.updateVersionPolling.Remove(controller);
            }
        }

        #region public methods

        public IEnumerable<ViewModelFirmwareRecord> ControllersAll => this.controllersFiltered.Concat(this.controllers);
        #endregion public methods

        #region public properties

        /// <summary>
        /// Gets the map pool.
        /// </summary>
        public Dictionary< string, VersionFilesMap> MapPool => this.mapPool;

        /// <summary>
        /// Gets or sets the view model progress bar.  ViewModelProgressBar implements INotifyPropertyChanged.
        /// </summary>
        public ViewModelProgressBar ViewModelProgressBar
        {
            get
            {
                return this.viewModelProgressBar;
            }

            set
            {
                if (this.viewModelProgressBar != value)
                {
                    this.viewModelProgressBar = value;
                    this.OnPropertyChanged(nameof(ViewModelProgressBar));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to poll for version progress information.
        /// </summary>
        public bool PollingThreadViewModelFirmwareUpgrade
        {
            get
            {
                return this.pollingThreadViewModelFirmwareUpgrade;
            }

            set
            {
                if (this.pollingThreadViewModelFirmwareUpgrade != value)
                {
                    this.pollingThreadViewModelFirmwareUpgrade = value;
                    this.OnPropertyChanged(nameof(PollingThreadViewModelFirmwareUpgrade));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is collection of upgrade
        /// firmwares or RPMs.
        /// </summary>
        public bool IsUpgradeOrRPMBar
        {
            get { return this.isUpgradeOrRPMBar; }
            private set
            {
                if (this.isUpgradeOrRPMBar != value)
                {
                    this.isUpgradeOrRPMBar = value;
                    this.OnPropertyChanged(nameof(IsUpgradeOrRPMBar));
                }
            }
        }

        /// <summary>
        /// Gets or sets a list of controllers filtered out of the collection due to unmet value
        /// criteria (e.g. EVRARIA/FPGA status != OK).  They will remain in the item source (and thus
        /// not be added to the filtered collection).  An empty filter list will clear the
        /// filtered collection.
        /// </summary>
        protected List<ViewModelFirmwareRecord> ControllersFiltered
        {
            get
            {
                return this.controllersFiltered;
            }

            set
            {
                if (this.controllersFiltered != value)
                {
                    this.controllersFiltered = value;
                    this.OnPropertyChanged(nameof(ControllersFiltered));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether checkboxes columns are enabled;
        /// this may be used to disable those columns in bulk (i.e. at the start of
        /// an update).  Those columns will still not be enabled for the controllers
        /// that are not available or, when downloading versions, the versions would
        /// make a downgrade and the downgrade flag is not true.
        /// </summary>
        public bool IsCheckBoxColumnsEnabled
        {
            get
            {
                return this.isCheckBoxColumnsEnabled;
            }

            set
            {
                if (this.isCheckBoxColumnsEnabled != value)
                {
                    this.isCheckBoxColumnsEnabled = value;
                    this.OnPropertyChanged(IsCheckBoxColumnsEnabledFieldName);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether at least one controller's job is in progress.
        /// </summary>
        public bool IsAtLeastOneJobInProgress
        {
            get
            {
                return this.isAtLeastOneJobInProgress;
            }

            set
            {
                if (this.isAtLeastOneJobInProgress != value)
                {
                    this.isAtLeastOneJobInProgress = value;
                    this.OnPropertyChanged(IsAtLeastOneJobInProgressFieldName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the controllers.
        /// </summary>
        public SortableBindingListCollection<ViewModelFirmwareRecord> Controllers
        {
            get
            {
                return this.controllers;
            }

            set
            {
                if (this.controllers != value)
                {
                    this.controllers = value;
                    this.OnPropertyChanged(nameof(Controllers));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the versions available column is displayed.
        /// </summary>
        public bool DisplayColumnCurrentVersion
        {
            get
            {
                return this.displayColumnCurrentVersion;
            }

            set
            {
                if (this.displayColumnCurrentVersion != value)
                {
                    this.displayColumnCurrentVersion = value;
                    this.OnPropertyChanged(nameof(DisplayColumnCurrentVersion));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the versions available column is displayed.
        /// </summary>
        public bool DisplayColumnUpgradeVersion
        {
            get
            {
                return this.displayColumnUpgradeVersion;
            }

            set
            {
                if (this.displayColumnUpgradeVersion != value)
                {
                    this.displayColumnUpgradeVersion = value;
                    this.OnPropertyChanged(nameof(DisplayColumnUpgradeVersion));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the engineering version column is displayed.
        /// </summary>
        public bool DisplayColumnEngineeringVersionSelected
        {
            get
            {
                return this.displayColumnEngineeringVersionSelected;
            }

            set
            {
                if (this.displayColumnEngineeringVersionSelected != value)
                {
                    this.displayColumnEngineeringVersionSelected = value;
                    this.OnPropertyChanged(nameof(DisplayColumnEngineeringVersionSelected));
                }
            }
        }

        /// <summary>
        /// Gets or sets the dialog title.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                return this.dialogTitle;
            }

            set
            {
                if (this.dialogTitle != value)
                {
                    this.dialogTitle = value;
                    this.OnPropertyChanged(nameof(DialogTitle));
                }
            }
        }

        /// <summary>
        /// Gets or sets the button done/cancel enabled.
        /// </summary>
        public bool IsButtonExitEnabled
        {
            get
            {
                return this.isButtonExitEnabled;
            }

            set
            {
                if (this.isButtonExitEnabled != value)
                {
                    this.isButtonExitEnabled = value;
                    this.OnPropertyChanged(nameof(IsButtonExitEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets the button upgrade all enabled.
        /// </summary>
        public bool IsButtonUpgradeAllEnabled
        {
            get
            {
                return this.isButtonUpgradeAllEnabled;
            }

            set
            {
                if (this.isButtonUpgradeAllEnabled != value)
                {
                    this.isButtonUpgradeAllEnabled = value;
                    this.OnPropertyChanged(nameof(IsButtonUpgradeAllEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets the button done/cancel text.
        /// </summary>
        public string ButtonExitText
        {
            get
            {
                return this.buttonExitText;
            }

            set
            {
                if (this.buttonExitText != value)
                {
                    this.buttonExitText = value;
                    this.OnPropertyChanged(nameof(ButtonExitText));
                }
            }
        }

        /// <summary>
        /// Gets or sets the button upgrade all text.
        /// </summary>
        public string ButtonUpgradeAllText
        {
            get
            {
                return this.buttonUpgradeAllText;
            }

            set
            {
                if (this.buttonUpgradeAllText != value)
                {
                    this.buttonUpgradeAllText = value;
                    this.OnPropertyChanged(nameof(ButtonUpgradeAllText));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the firmware upgrade column header.
        /// </summary>
        public string FirmwareUpgradeColumnHeaderName
        {
            get
            {
                return this.firmwareUpgradeColumnHeaderName;
            }

            set
            {
                if (this.firmwareUpgradeColumnHeaderName != value)
                {
                    this.firmwareUpgradeColumnHeaderName = value;
                    this.OnPropertyChanged(nameof(FirmwareUpgradeColumnHeaderName));
                }
            }
        }

        /// <summary>
        /// Gets or sets the group box instructions header.
        /// </summary>
        public string GroupBoxInstructionsHeader
        {
            get
            {
                return this.groupBoxInstructionsHeader;
            }

            set
            {
                if (this.groupBoxInstructionsHeader != value)
                {
                    this.groupBoxInstructionsHeader = value;
                    this.OnPropertyChanged(nameof(GroupBoxInstructionsHeader));
                }
            }
        }

        /// <summary>
        /// Gets or sets the check box allow downgrading text.
        /// </summary>
        public string CheckBoxAllowDowngradingText
        {
            get
            {
                return this.checkBoxAllowDowngradingText;
            }

            set
            {
                if (this.checkBoxAllowDowngradingText != value)
                {
                    this.checkBoxAllowDowngradingText = value;
                    this.OnPropertyChanged(nameof(CheckBoxAllowDowngradingText));
                }
            }
        }

        /// <summary>
        /// Gets or sets the group box controllers header.
        /// </summary>
        public string GroupBoxControllersHeader
        {
            get
            {
                return this.groupBoxControllersHeader;
            }

            set
            {
                if (this.groupBoxControllersHeader != value)
                {
                    this.groupBoxControllersHeader = value;
                    this.OnPropertyChanged(nameof(GroupBoxControllersHeader));
                }
            }
        }

        /// <summary>
        /// Gets or sets the label user instructions.
        /// </summary>
        public string LabelFilterByName
        {
            get
            {
                return this.labelFilterByName;
            }

            set
            {
                if (this.labelFilterByName != value)
                {
                    this.labelFilterByName = value;
                    this.OnPropertyChanged(nameof(LabelFilterByName));
                }
            }
        }

        /// <summary>
        /// Gets or sets the group box filter by name header.
        /// </summary>
        public string GroupBoxFilterByNameHeader
        {
            get
            {
                return this.groupBoxFilterByNameHeader;
            }

            set
            {
                if (this.groupBoxFilterByNameHeader != value)
                {
                    this.groupBoxFilterByNameHeader = value;
                    this.OnPropertyChanged(nameof(GroupBoxFilterByNameHeader));
                }
            }
        }

        /// <summary>
        /// Gets or sets the group box progress header.
        /// </summary>
        public string GroupBoxProgressHeader
        {
            get
            {
                return this.groupBoxProgressHeader;
            }

            set
            {
                if (this.groupBoxProgressHeader != value)
                {
                    this.groupBoxProgressHeader = value;
                    this.OnPropertyChanged(nameof(GroupBoxProgressHeader));
                }
            }
        }

        /// <summary>
        /// Gets or sets the group box status header.
        /// </summary>
        public string GroupBoxStatusHeader
        {
            get
            {
                return this.groupBoxStatusHeader;
            }

            set
            {
                if (this.groupBoxStatusHeader != value)
                {
                    this.groupBoxStatusHeader = value;
                    this.OnPropertyChanged(nameof(GroupBoxStatusHeader));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the firmware upgrade current version column header.
        /// </summary>
        public string FirmwareUpgradeColumnHeaderCurrentVersion
        {
            get
            {
                return this.firmwareUpgradeColumnHeaderCurrentVersion;
            }

            set
            {
                if (this.firmwareUpgradeColumnHeaderCurrentVersion != value)
                {
                    this.firmwareUpgradeColumnHeaderCurrentVersion = value;
                    this.OnPropertyChanged(nameof(FirmwareUpgradeColumnHeaderCurrentVersion));
                }
            }
        }

        /// <summary>
        /// Gets or sets the available versions column header.
        /// </summary>
        public string FirmwareUpgradeColumnHeaderAvailableVersions
        {
            get
            {
                return this.firmwareUpgradeColumnHeaderAvailableVersions;
            }

            set
            {
                if (this.firmwareUpgradeColumnHeaderAvailableVersions != value)
                {
                    this.firmwareUpgradeColumnHeaderAvailableVersions = value;
                    this.OnPropertyChanged(nameof(FirmwareUpgradeColumnHeaderAvailableVersions));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the check box which will upgrade or rpm the firmware.
        /// </summary>
        public string FirmwareUpgradeColumnHeaderUpgrade
        {
            get
            {
                return this.firmwareUpgradeColumnHeaderUpgrade;
            }

            set
            {
                if (this.firmwareUpgradeColumnHeaderUpgrade != value)
                {
                    this.firmwareUpgradeColumnHeaderUpgrade = value;
                    this.OnPropertyChanged(nameof(FirmwareUpgradeColumnHeaderUpgrade));
                }
            }
        }

        /// <summary>
        /// Gets or sets the firmware upgrade column header status.
        /// </summary>
        public string FirmwareUpgradeColumnHeaderStatus
        {
            get
            {
                return this.firmwareUpgradeColumnHeaderStatus;
            }

            set
            {
                if (this.firmwareUpgradeColumnHeaderStatus != value)
                {
                    this.firmwareUpgradeColumnHeaderStatus = value;
                    this.OnPropertyChanged(nameof(FirmwareUpgradeColumnHeaderStatus));
                }
            }
        }

        /// <summary>
        /// Gets or sets the firmware upgrade column header status.
        /// </summary>
        public string FirmwareUpgradeColumnHeaderProgress
        {
            get
            {
                return this.firmwareUpgradeColumnHeaderProgress;
            }

            set
            {
                if (this.firmwareUpgradeColumnHeaderProgress != value)
                {
                    this.firmwareUpgradeColumnHeaderProgress = value;
                    this.OnPropertyChanged(nameof(FirmwareUpgradeColumnHeaderProgress));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the firmware upgrade engineering version selected column header.
        /// </summary>
        public string FirmwareUpgradeColumnHeaderEngineeringVersionSelected
        {
            get
            {
                return this.firmwareUpgradeColumnHeaderEngineeringVersionSelected;
            }

            set
            {
                if (this.firmwareUpgradeColumnHeaderEngineeringVersionSelected != value)
                {
                    this.firmwareUpgradeColumnHeaderEngineeringVersionSelected = value;
                    this.OnPropertyChanged(nameof(FirmwareUpgradeColumnHeaderEngineeringVersionSelected));
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter by name text.
        /// </summary>
        public string FilterByNameText
        {
            get
            {
                return this.filterByNameText;
            }

            set
            {
                if (this.filterByNameText != value)
                {
                    this.filterByNameText = value;

                    this.OnPropertyChanged(nameof(FilterByNameText));
                    try
                    {
                        foreach (var control in this.ControllersAll)
                        {
                            control.SetVisibility(this.filterByNameText, ResourceSharedControls.Culture);
                        }

                        var itemsToMove = new List<ViewModelFirmwareRecord>();
                        bool moveItems = false;

                        {
                            foreach (var row in this.controllers)
                            {
                                if (!row.IsVisible)
                                {
                                    itemsToMove.Add(row);
                                    moveItems = true;
                                }
                            }
                            if (moveItems)
                            {
                                foreach (var row in itemsToMove)
                                {
                                    this.controllers.Remove(row);
                                    this.controllersFiltered.Add(row);
                                }
                            }
                        }

                        itemsToMove.Clear();
                        moveItems = false;
                        {
                            foreach (var row in this.controllersFiltered)
                            {
                                if (row.IsVisible)
                                {
                                    itemsToMove.Add(row);
                                    moveItems = true;
                                }
                            }
                            if (moveItems)
                            {
                                foreach (var row in itemsToMove)
                                {
                                    this.controllersFiltered.Remove(row);
                                    this.controllers.Add(row);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("Exception caught whilst filtering: {0}", ex));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the user instructions.
        /// </summary>
        public string Instructions
        {
            get
            {
                return this.instructions;
            }

            set
            {
                if (this.instructions != value)
                {
                    this.instructions = value;
                    this.OnPropertyChanged(nameof(Instructions));
                }
            }
        }
        #endregion public properties

        /// <summary>
        /// Stop the polling thread; do not use eventExitPollingThread.Set() directly.
        /// </summary>
        protected void StopPollingThread()
        {
            this.eventExitPollingThread.Set();
        }

        /// <summary>
        /// Start the polling thread; starts each time the record is clicked.
        /// </summary>
        protected void StartPollingThread()
        {
            if (!this.pollingThreadIsRunning)
            {
                this.pollingThreadIsRunning = true;

                this.eventExitPollingThread.Reset();
                Task.Run(() =>
                {
                    try
                    {
                        while (!this.eventExitPollingThread.WaitOne(0))
                        {
                            try
                            {
                                this.PerformPollingThread();
                            }
                            catch (Exception)
                            {
                                // ignored; would really like to output on the Trace stream, but
                                // in a multithreaded environment, Trace.WriteLine can flood with
                                // exceptions.
                            }

                            this.eventExitPollingThread.WaitOne(pollingInterval);
                        }
                    }
                    finally
                    {
                        this.pollingThreadIsRunning = false;
                    }
                });
            }
        }

        /// <summary>
        /// Sets the board type; if no version information, uses the default board type key.
        /// </summary>
        /// <param name="dr">The record which shall gain the board type.</param>
        /// <param name="versionInfo">The records version info.</param>
        public void SetBoardType(ViewModelFirmwareRecord dr, List<ControllerVersionInfo> versionInfo)
        {
            var cviPn = versionInfo?.FirstOrDefault(x => x.IsPartNumberRecord);
            if (this.mapBoardType != null)
            {
                var key = !string.IsNullOrEmpty(cviPn?.PartNumber) ? cviPn.PartNumber : DEFAULT_CONTROLLER_PART_NUMBER;
                if (this.mapBoardType.TryGetValue(key, out var viewModelBoardType))
                {
                    dr.BoardType = viewModelBoardType;
                }
                else
                {
                    dr.AppendAnyMapBuildingErrorsToViewModelLogControl();
                }
            }
            else
            {
                dr.AppendAnyMapBuildingErrorsToViewModelLogControl();
            }
        }

        private void PerformPollingThread()
        {
            try
            {
                SPK_RC rc;

                ScanPackHelper.ScanPackLib.SyncDomainNamesBag scannerNamesBag = new
                    ScanPackHelper.ScanPackLib.SyncDomainNamesBag();

                uint scannersFound = 0;

                #region 1. check for output of scanner names from ScanPack
                lock (this.ScanPackLock)
                {
                    // gets the names of the scanners (EVRARIA or Emulator)
                    rc = (SPK_RC)ScanPackHelper.ScanPackLib.spk_get_sync_domain_names(ref scannerNamesBag, ScanPackHelper.ScanPackLib.SyncDomainNamesBag.Size, ref scannersFound);
                    if (rc != SPK_RC.SPK_OPERATION_OK)
                    {
                        // There was an error, communicate to consumer
                        this.OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(
                            "spk_get_sync_domain_names", (uint)rc));
                        return;
                    }
                }
                #endregion

                #region 2. while there are names that are not recorded, create and record newly found scanners
                for (int scannerIndex = 0; scannerIndex < scannersFound; scannerIndex++)
                {
                    if (this.eventExitPollingThread.WaitOne(0))
                    {
                        break;
                    }

                    var scannerName = scannerNamesBag.sdn[scannerIndex].name;
                    if (ControllersAll.FirstOrDefault(x => x.Name == scannerName) == null)
                    {
                        this.Invoke(() =>
                        {
                            this.SetVersionsAndAddToControllerCollection(
                                this.InstantiateRecord(this, scannerName),
                                0 /*sdh*/,
                                null /*versionInfo*/);
                        });
                    }
                }
                #endregion

                #region 3. For each recorded scanner, update statuses and create records
                // stat_scanner_list will update the IpAddress.
                foreach (var dr in ControllersAll.ToList())
                {
                    #region 1 - 3.0 parameter and thread check
                    if (this.eventExitPollingThread.WaitOne(0))
                    {
                        break;
                    }

                    uint statScanner = 0;
                    bool versionInfoVersionFailure = false;

                    lock (this.ScanPackLock)
                    {
                        ScanPackHelper.ScanPackLib.CheckScanner(dr.Name, ref statScanner);
                    }

                    dr.StatScanner = statScanner;

                    #endregion

                    var decodedStat = this.decode(statScanner);

                    // bit 0: sync domain
                    if ((statScanner & 1u) != 0)
                    {
                        #region 3.1/3.4 if sync domain detected
                        // As of v3.2.0, moved this up here (from below), because we need the ScannerInfo for the IP address mapping
                        uint sdh = 0;
                        bool performedSdhExtraction = false;
                        lock (this.ScanPackLock)
                        {
                             rc = (SPK_RC)ScanPackHelper.ScanPackLib.spk_get_sync_domain(dr.Name, ref sdh);
                        }

                        if (rc == SPK_RC.SPK_OPERATION_OK)
                        {
                            performedSdhExtraction = true;
                            List<ControllerVersionInfo> versionInfo = this.parent.GetVersionInfo(
                                    dr,
                                    sdh,
                                    this.ScanPackLock,
                                    true,
                                    new Func<bool>(() => { return this.CanPollVersionInformation(dr); }),
                                    out versionInfoVersionFailure);

                            if (!versionInfoVersionFailure)
                            {
                                if (versionInfo == null)
                                {
                                    dr.SyncDomainFoundButVersionInfoNotFound = true;
                                }
                                else
                                {
                                    this.SetBoardType(dr, versionInfo);
                                }
                            }

                            this.SetVersionsAndAddToControllerCollection(dr, sdh, versionInfo);
                        }
                        else
                        {
                            dr.SyncDomainNotFound = true;
                        }

                        // These statuses were already in the statopsched firmware; they were not always
                        // looked at in this program, however, due to the client/server threads and polling.
                        //
                        // Those threads, when the EVRARIA was waiting for a config file/lock, have been removed.
                        // However, for the cases of performing version upgrades, there is another mechanism
                        // available.  If the LANX device is performing one of these functions, its status will
                        // be determined below, and the firmware will not accept commands if that job is in
                        // process.  Thus, the 'ready' light will come on after the firmware upgrade is
                        // complete, not at the end of the 'version downgraded confirmed'.  This way, the user
                        // will have another indication that new software is running on the controller, and
                        // the controller will not fail to have the proper versions, since it will not accept
                        // commands during that interval.

                        #region 3.1.1 - update statuses for evraria & emulator

                        // bit 3: device performing a job
                        if ((statScanner & 8u) != 0)
                        {
                            decodedStat = EvrariaLaserLANConnectionStatus.READY;
                        }
                        else if (performedSdhExtraction)
                        {
                            #region 2 get the client info of the lock owner
                            ScanPackHelper.ScanPackLib.MessageBag lockOwner = new ScanPackHelper.ScanPackLib.MessageBag();

                            lock (this.ScanPackLock)
                            {
                                rc = (SPK_RC)ScanPackHelper.ScanPackLib.spk_get_lock_owner(
                                    sdh,
                                    ref lockOwner,
                                    1024);
                            }

                            if (rc == SPK_RC.SPK_OPERATION_OK)
                            {
                                decodedStat = (EvrariaLaserLANConnectionStatus)
                                    (lockOwner.Message == "System Not Locked" ? EvrariaLaserLANConnectionStatus.AVAILABLE : EvrariaLaserLANConnectionStatus.BUSY);
                            }
                            #endregion
                        }
                        #endregion 3.1.1 update statuses for evraria & emulator

                        #endregion
                    }
                    else
                    {
                        #region 3.2 no stat scanner; just get the synch domain if possible
                        uint sdh = 0;
                        lock (this.ScanPackLock)
                        {
                            rc = (SPK_RC)ScanPackHelper.ScanPackLib.spk_get_sync_domain(dr.Name, ref sdh);
                        }

                        if (rc == SPK_RC.SPK_OPERATION_OK)
                        {
                            List<ControllerVersionInfo> versionInfo = this.parent.GetVersionInfo(
                                dr,
                                sdh,
                                this.ScanPackLock,
                                true /*tryGivenStatScannerElseWaitOnFlag*/,
                                new Func<bool>(() => { return this.CanPollVersionInformation(dr); }),
                                out versionInfoVersionFailure);

                            if (!versionInfoVersionFailure)
                            {
                                if (versionInfo == null)
                                {
                                    dr.SyncDomainFoundButVersionInfoNotFound = true;
                                }
                                else
                                {
                                    this.SetBoardType(dr, versionInfo);
                                }
                            }

                            this.SetVersionsAndAddToControllerCollection(dr, sdh, versionInfo);
                        }
                        else
                        {
                            dr.SyncDomainNotFound = true;
                        }
                        #endregion
                    }

                    #region 4 Set View Model Record Values
                    if (!versionInfoVersionFailure)
                    {
                        dr.RecordProcessed = true;
                    }

                    dr.StatScanner = statScanner;
                    dr.DecodedStatsScanner = decodedStat;
                    #endregion
                }
                #endregion
            }
            catch (ObjectDisposedException)
            {
                // ignore; normal course of events on closure.
            }
            catch (Exception ex)
            {
                (this.parent.LoggingForm as ILoggingWindow).LogMsg(ex.Message, ThreeDScanning.EventsMsgType.Debug);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:EvrariaScannerLocked"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EvrariaScannerLockedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnEvrariaScannerLocked(EvrariaScannerLockedEventArgs e)
        {
            this.EvrariaScannerLocked?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:EvrariaScannerUnLocked"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EvrariaScannerUnLockedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnEvrariaScannerUnLocked(EvrariaScannerUnLockedEventArgs e)
        {
            this.EvrariaScannerUnLocked?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:EvrariaScannerSelected"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EvrariaScannerSelectedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnEvrariaScannerSelected(EvrariaScannerSelectedEventArgs e)
        {
            this.EvrariaScannerSelected?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:EvrariaScannerScanPackError"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EvrariaScannerScanPackErrorEventArgs"/> instance containing the event data.</param>
        protected virtual void OnScanPackError(EvrariaScannerScanPackErrorEventArgs e)
        {
            this.ScanPackError?.Invoke(this, e);
        }

        /// <summary>
        /// Creates a "ScanPack failed..." error message with the given SPK_RC return code.
        /// </summary>
        /// <param name="rc">The return code from ScanPack.</param>
        /// <returns>A formatted error string containing the error code as a string.</returns>
        private string ScanPackFailedMessage(SPK_RC rc)
        {
            return string.Format("ScanPack failed with error code: {0}", rc);
        }

        /// <summary>
        /// Gets or sets the scanner name selected.
        /// </summary>
        public string ScannerNameSelected
        {
            get
            {
                return this.scannerNameSelected;
            }

            set
            {
                if (this.scannerNameSelected != value)
                {
                    this.scannerNameSelected = value;
                    this.OnPropertyChanged(nameof(ScannerNameSelected));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the scanner is locked.
        /// </summary>
        public bool ScannerLocked
        {
            get
            {
                return this.scannerLocked;
            }

            set
            {
                if (this.scannerLocked != value)
                {
                    this.scannerLocked = value;
                    this.OnPropertyChanged(nameof(ScannerLocked));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the currently locked scanner.
        /// </summary>
        public string ScannerNameLocked
        {
            get
            {
                return this.scannerNameLocked;
            }

            set
            {
                if (this.scannerNameLocked != value)
                {
                    this.scannerNameLocked = value;
                    this.OnPropertyChanged(nameof(ScannerNameLocked));
                }
            }
        }

        /// <summary>
        /// Gets the boot faults.
        /// </summary>
        public BootFaults BootFaults
        {
            get
            {
                return this.bootFaults;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to allow downgrading.
        /// </summary>
        public bool AllowDowngrading
        {
            get
            {
                return this.allowDowngrading;
            }

            set
            {
                if (this.allowDowngrading != value)
                {
                    this.allowDowngrading = value;
                    this.OnPropertyChanged(AllowDowngradingFieldName);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is control box.
        /// </summary>
        public bool IsControlBox
        {
            get
            {
                return this.isControlBox;
            }

            set
            {
                if (this.isControlBox != value)
                {
                    this.isControlBox = value;
                    this.OnPropertyChanged(nameof(IsControlBox));
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected controller.
        /// </summary>
        public ViewModelFirmwareRecord SelectedRecord
        {
            get
            {
                return this.selectedRecord;
            }

            set
            {
                if (this.selectedRecord != value)
                {
                    this.selectedRecord = value;
                    this.UpdateGroupBoxText(this.SelectedRecord);
                    this.SetInstructions(this.SelectedRecord);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a fatal and retriable exception occurred during the board type boot process.
        /// </summary>
        public bool FatalBootExceptionOccurred
        {
            get
            {
                return this.fatalBootExceptionOccurred;
            }

            set
            {
                if (this.fatalBootExceptionOccurred != value)
                {
                    this.fatalBootExceptionOccurred = value;
                    this.OnPropertyChanged(nameof(FatalBootExceptionOccurred));
                }
            }
        }

        public byte[] ImgAvail
        {
            get
            {
                return this.imgAvail;
            }
        }

        public byte[] ImgUnAvail
        {
            get
            {
                return this.imgUnAvail;
            }
        }

        public byte[] ImgBusy
        {
            get
            {
                return this.imgBusy;
            }
        }

        public byte[] ImgReadyToGo
        {
            get
            {
                return this.imgReadyToGo;
            }
        }

        #region IDisposable
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            FirmwareUpdateUtilities.UtilityMethods.DisposeImplementation(
                disposing,
                ref this.isDisposed,
                () =>
                {
                    this.StopPollingThread();
                    this.timer.Stop();
                    this.timer.Dispose();
                    this.parent?.GetIScanController()?.StartStopEvrariaLaserDiscoveryMonitor(true);
                    foreach (var httpClient in this.clientDictionary.Values) 
                    {
                        httpClient?.Dispose();
                    }
                },
                () => base.Dispose(disposing));
        }
        #endregion IDisposable

        /// <summary>
        /// Gets boot faults.
        /// </summary>
        /// <returns>
        /// An indexed list of faults where the index augments the enum.
        /// </returns>
        public BootFaults GetBootFaults()
        {
            return this.bootFaults;
        }

        /// <summary>
        /// Gets the versions and files map for the given board type.
        /// </summary>
        /// <param name="boardType">Type of the board.</param>
        /// <returns>versions and files map for given board if it is a upgrade, otherwise null.</returns>
        public virtual VersionFilesMap GetMapVersionsFiles(string boardType)
        {
            return null;
        }

        private uint FetchOutgoingIPAddress(uint sdh)
        {
            uint statusRc = 0;
            uint outgoingIPAddress = 0;
            var rc = ScanPackHelper.ScanPackUtilities.RetryScanPack(
                () =>
                {
                    lock (this.ScanPackLock)
                    {
                        return (SPK_RC)ScanPackHelper.ScanPackLib.spk_get_outgoing_interface_address(sdh, ref outgoingIPAddress);
                    }
                },
                scanPackRetriesMax,
                scanPackRetryDelayMs);

            if (rc == SPK_RC.SPK_OPERATION_OK)
            {
                statusRc = outgoingIPAddress;
                if (!this.clientDictionary.ContainsKey(outgoingIPAddress))
                {
                    IPAddress ipAddress = new IPAddress(FirmwareUpdateUtilities.Extensions.Extensions.ToByteArray(outgoingIPAddress));
                    BindIPEndPoint acc = delegate (ServicePoint s, IPEndPoint e, int r)
                    {
                        return new IPEndPoint(ipAddress, 0);
                    };

                    var webRequestHandler = new HttpClientHandler();
                    webRequestHandler = SetServicePointOptions(webRequestHandler, acc);
                    HttpClient httpClient = new HttpClient(webRequestHandler);
                    this.clientDictionary.Add(outgoingIPAddress, httpClient);
                }
            }

            return statusRc;
        }

        /// <summary>
        /// Gets a value indicating whether [display column engineering version selected].
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected virtual bool GetDisplayColumnEngineeringVersionSelected(ViewModelFirmwareRecord dr)
        {
            return false; 
        }

        /// <summary>
        /// Sets the versions and adds to controller collection.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <param name="sdh">The sdh.</param>
        /// <param name="versionInfo">The version information.</param>
        protected void SetVersionsAndAddToControllerCollection(ViewModelFirmwareRecord dr, uint sdh, List<ControllerVersionInfo> versionInfo)
        {
            if (sdh != 0)
            {
                dr.OutgoingIPAddress = this.FetchOutgoingIPAddress(sdh);
            }

            if (versionInfo != null)
            {
                dr.ControllerVersionInfo = versionInfo;
            }

            dr.Sdh = sdh;

            if (sdh != 0)
            {
                ScanPackHelper.ScanPackLib.SyncDomainInformation scannerInfo = new ScanPackHelper.ScanPackLib.SyncDomainInformation();
                var rc = ScanPackHelper.ScanPackUtilities.RetryScanPack(
                    () =>
                    {
                        lock (this.ScanPackLock)
                        {
                            return (SPK_RC)ScanPackHelper.ScanPackLib.spk_get_sync_domain_info(sdh, ref scannerInfo);
                        }
                    },
                    scanPackRetriesMax,
                    scanPackRetryDelayMs);

                if (rc == SPK_RC.SPK_OPERATION_OK)
                {
                    dr.ScannerInfo = scannerInfo;
                }
            }

            if (!dr.IsInControllersCollection)
            {
                this.Invoke(() =>
                {
                    if (dr.SetVisibility(filterByNameText, ResourceSharedControls.Culture))
                    {
                        this.Controllers.Add(dr);
                    }
                    else
                    {
                        this.ControllersFiltered.Add(dr);
                    }

                    dr.IsInControllersCollection = true;
                    dr.PropertyChanged += Dr_PropertyChanged;
                    this.FireControllerRecordAdded(dr);
                });
            }

            if (dr.IsInControllersCollection)
            {
                // Chance exists that a scanner faded from view and the ZALMETO started at release 3.2.0
                // has (re)assigned the scanner's name to an emulator -- it will occupy the scanner's
                // place in the client/server queue.  Detect when a control connection is made to an
                // emulator and pull the scanner entry from the view and filter lists.
                var emulators = this.Controllers.Where(x => x.IsScannerEmulator).ToList();
                if (emulators.Count > 0)
                {
                    this.Invoke(() =>
                    {
                        foreach (var emulator in emulators)
                        {
                            this.Controllers.Remove(emulator);
                            if (this.ControllersFiltered.Where(x => string.Compare(x.Name, emulator.Name, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault() == null)
                            {
                                this.ControllersFiltered.Add(emulator);
                            }
                        }
                    });
                }
            }
        }

        private void Dr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var versionsAvailablePropertyChanged = ViewModelFirmwareRecord.AvailableVersionsFieldName.Equals(e.PropertyName);
            var availabilityChanged = "IsDisabledByUnavailability".Equals(e.PropertyName);

            if ("IsScannerEmulator".Equals(e.PropertyName))
            {
                DataRecordIsScannerEmulatorValueChanged?.Invoke(this, new EventArgsDataRecordIsScannerEmulatorValueChanged(sender as ViewModelFirmwareRecord));
                return;
            }

            var setBoardTypeLater = "IsDisabledByVersionTooLow".Equals(e.PropertyName); // Board type has to be assigned before trying to set this
            if ("IsControllerSelectedForUpgrade".Equals(e.PropertyName) 
                || "IsUpgradeCheckBoxEnabled".Equals(e.PropertyName) 
                || "CurrentVersion".Equals(e.PropertyName) 
                || "RecordProcessed".Equals(e.PropertyName)
                || "SyncDomainNotFound".Equals(e.PropertyName)
                || "SyncDomainFoundButVersionInfoNotFound".Equals(e.PropertyName)
                || "ControllerVersionInfo".Equals(e.PropertyName)
                || "ScannerInfoFieldName".Equals(e.PropertyName)
                || "ProgressInformationIsInProgress".Equals(e.PropertyName)
                || versionsAvailablePropertyChanged
                || availabilityChanged
                || setBoardTypeLater
                )
            {
                if (setBoardTypeLater)
                {
                    // Set the instructions only on the UI thread only when the specific controller status changes.
                    this.Invoke(() =>
                    {
                        this.SetInstructions(this.SelectedRecord);
                    });
                }

                if (versionsAvailablePropertyChanged | availabilityChanged)
                {
                    // Calculate the display columns only on the UI thread when an available version has changed or
                    // the availability of the records has changed.
                    this.Invoke(() =>
                    {
                        var controllerCounter = 0;
                        var displayColumnEngineeringVersionSelected = false;
                        foreach (var row in this.Controllers)
                        {
                            if (row.ControllerVersionInfo != null && !row.IsDisabledByUnavailability && !row.IsDisabledByVersion && !row.IsDisabledByVersionTooLow && !row.IsScannerEmulator)
                            {
                                controllerCounter++;
                                if (this.GetDisplayColumnEngineeringVersionSelected(row))
                                {
                                    displayColumnEngineeringVersionSelected = true;
                                    break;
                                }
                            }
                        }

                        if (controllerCounter > 0)
                        {
                            this.DisplayColumnEngineeringVersionSelected = displayColumnEngineeringVersionSelected;
                        }
                    });
                }

                bool anyDrIsAvailable = false;
                bool anyDrIsInProgress = false;
                int availableControllersTotal = 0;
                int availableControllersFinished = 0;
                foreach (var dr in this.Controllers)
                {
                    if (dr.IsScannerEmulator)
                    {
                        continue;
                    }
                    availableControllersTotal++;
                    var isAvailable = !string.IsNullOrEmpty(dr?.CurrentVersion);

                    dr.IsRowDisabled = dr.IsUpgradeFirmware && (string.IsNullOrEmpty(dr.CurrentVersion) || dr.IsDisabledByVersionTooLow);

                    if (isAvailable || dr.RecordProcessed)
                    {
                        availableControllersFinished++;
                    }

                    if (dr.ProgressInformation.IsInProgress)
                    {
                        anyDrIsInProgress = true;
                    }

                    if (dr.IsAvailable && isAvailable)
                    {
                        anyDrIsAvailable = true;
                    }                        
                }

                this.viewModelProgressBar.Update(availableControllersFinished, availableControllersTotal);
                this.IsCheckBoxColumnsEnabled = !anyDrIsInProgress && (availableControllersFinished == availableControllersTotal);
                this.IsButtonUpgradeAllEnabled = anyDrIsAvailable && this.IsCheckBoxColumnsEnabled && !this.FatalBootExceptionOccurred;
                this.IsAtLeastOneJobInProgress = anyDrIsInProgress;
                this.IsButtonExitEnabled = !anyDrIsInProgress;
            }
        }

        protected void FireControllerRecordAdded(ViewModelFirmwareRecord dr)
        {
            this.ControllerRecordAdded?.Invoke(this, new EventArgsControllerRecordAdded(dr));
        }

        public string GetEmbeddedResourcePath()
        {
            return "FirmwareUpdate.Resources.";
        }

        protected virtual byte[] ImageToByteArray(string key, System.Drawing.Imaging.ImageFormat _format)
        {
            try
            {
                var resourcePath = this.GetEmbeddedResourcePath() + key;
                System.Drawing.Image image;
                Stream resourceStream = null;

                if (_format.Equals(ImageFormat.Icon))
                {
                    var _ = this.GetEmbeddedResourcePath();
                    using (var iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcePath))
                    using (var icon = new Icon(iconStream))
                    using (var mStream = new MemoryStream())
                    {
                        icon.Save(mStream);
                        return mStream.ToArray();
                    }
                }
                else
                {
                    resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcePath);
                    image = System.Drawing.Image.FromStream(resourceStream);

                }

                using (resourceStream)
                using (image)
                using (var ms = new MemoryStream())
                {
                    image.Save(ms, _format);
                    return ms.ToArray();
                }
            }
            catch
            {
                return null;
            }
        }

        private EvrariaLaserLANConnectionStatus decode(uint stat)
        {
            switch ((stat >> 16) & 0x3)
            {
                case 0x0:
                    return EvrariaLaserLANConnectionStatus.UNAVAILABLE;
                case 0x1:
                    return EvrariaLaserLANConnectionStatus.AVAILABLE;
                case 0x2:
                    return EvrariaLaserLANConnectionStatus.BUSY;
                case 0x3:
                default:
                    return EvrariaLaserLANConnectionStatus.UNAVAILABLE;
            }
        }

        private void RunTest()
        {
        }

        public System.Net.Http.HttpClientHandler SetServicePointOptions(System.Net.Http.HttpClientHandler handler, BindIPEndPoint bindIPEndpointCallback)
        {

            var field = handler.GetType().GetField("_startRequest", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field == null)
            {
                // Mono's HttpClientHandler has no _startRequest: the handler goes out unbound.
                return handler;
            }
            var startRequest = (Action<object>)field.GetValue(handler);
            Action<object> newStartRequest = obj =>
            {
                var webRequest = obj.GetType().GetField("webRequest", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj) as HttpWebRequest;
                webRequest.ServicePoint.BindIPEndPointDelegate = bindIPEndpointCallback;
                startRequest(obj);
            };

            field.SetValue(handler, newStartRequest);
            return handler;
        }

        public System.Net.Http.HttpClient FetchHttpClient(uint outgoingIPAddress)
        {
            HttpClient httpClient = null;
            uint[] array = new uint[2] { outgoingIPAddress, 0 };
            foreach (uint ipAddress in array)
            {
                if (this.clientDictionary.TryGetValue(ipAddress, out httpClient))
                {
                    break;
                }
            }
            return httpClient;
        }

        public enum DiscoverMsgType
        {
            Info,
            Warning,
            Fatal
        }
    }
}
