/*
 * Keeps a grid of scan controllers in step with the ScanPack library's list of sync domains. It
 * lets the operator lock or unlock one controller and reports controller details, job commands and
 * connection changes to the host through events. Init builds the table, icons and grid bindings,
 * then starts a thread-pool poll that wakes every second. Each poll may start a Bonjour discovery
 * pass at most every 30 seconds, reads a snapshot of the sync domains off the UI thread, and
 * applies it to the DataTable through BeginInvoke. The name of the controller this instance holds
 * is kept in DeviceLockedByMe; locking, unlocking, the poll and the icon logic all read and write
 * it. Clicking a display name pauses the poll while GetScanControllerInfoAsync gathers model,
 * status, owner and firmware data, and a separate HTTP probe marks remote emulators so the grid
 * filter can hide them.
 */
using FirmwareUpdateUtilities;
using SCEmuConfig.Interfaces;
using ScanPackHelper;
using SyncDomainControl;
using SyncDomainControl.Properties;
using SyncDomainControl.ResourcesNonForms;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using ThreeDScanning;
using ZeroConfNetwork;
using NLog;
using System.Reflection;
using System.Globalization;
using FirmwareUpdate.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ThreeDScanning
{
    /// <summary>
    /// User control that owns the scanners DataTable, the grid bound to it and the background poll;
    /// Init must run before any member that touches Scanners_Table, because the table and the icon
    /// arrays are created there.
    /// </summary>
    public class ScanControllers : UserControl, IScanControllersUserControl
    {
        #region Event arguments and delegates

        /// <summary>
        /// there exists a unique reference that the MainForm shares with us, the Scan Controllers Control
        /// </summary>
        public Form MainForm { get; set; }

        /// <summary>
        /// the Data Elements user control shares this same SecurityAtCurrentRole reference with us, the ScanControllers user control, calling a method called SetSavedJobsPermissions()
        /// </summary>
        public static SecurityAtCurrentRole SecurityAtCurrentRole { get; private set; }

        /// <summary>
        /// Class logger; ConfigureNLog sends its Info-and-above output to the console as CSV.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Host name last passed to GetScanControllerInfoAsync; a second click on the same row
        /// returns at once while this matches, case-insensitively.
        /// ClearPreviousGetScanControllerInfoName empties it so that the next click queries the
        /// controller again.
        /// </summary>
        private string previousGetScanControllerInfoName;

        /// <summary>
        /// Events are raised on whatever thread fires them; Connect often runs on a thread-pool
        /// thread, so subscribers that touch UI must marshal themselves.
        /// </summary>
        public event LogEventHandler LogEvent;
        public event ConnectionStatusChangedHandler ConnectionStatusChanged;
        public event ScanControllerInfoHandler ScanControllerInfo;
        public event OfflineScannerDetectedHandler OfflineScannerDetected;
        public event StartMonitoringWOLockHandler StartMonitoringWOLock;
        public event JobCommandSendHandler JobCommandSend;

        #endregion

        /// <summary>
        /// Returns null unless InformUpgradableVersionNumber has supplied a connected version and
        /// no disconnect has been reported since, because FireConnectionStatusChanged resets the
        /// version to null on any not-connected argument.
        /// </summary>
        public CurrentConnectionInformation FetchCurrentConnectionInformation()
        {
            CurrentConnectionInformation result = null;

            if(versionNumberCurrentConnected != null)
            {
                result = new CurrentConnectionInformation(scannerNameCurrentConnected, versionNumberCurrentConnected);
            }

            return result;
        }

        #region private fields

        /// <summary>
        /// Host name of the controller this instance has locked; empty means none. The poll,
        /// CheckLockState and the Unlock button compare it with row names, mostly by lower-casing
        /// both sides.
        /// </summary>
        private string DeviceLockedByMe = string.Empty;
        /// <summary>
        /// Name of the controller whose lock was lost while it stayed listed; when a new row with
        /// this name shows up as AVAILABLE, ApplyScannerSnapshot queues an automatic reconnect.
        /// Connect and Disconnect reset it to empty.
        /// </summary>
        private string DeviceWasLockedByMe = string.Empty;
        /// <summary>
        /// When false, our locked row shows the not-allowed unlock icon and an Unlock click does
        /// nothing; set through the UnlockAllowed property.
        /// </summary>
        private bool unlockAllowed = true;

        /// <summary>
        /// Controller name paired with versionNumberCurrentConnected; GetScanControllerInfoAsync
        /// takes firmware text from these values only when the queried name equals this one
        /// exactly.
        /// </summary>
        private string scannerNameCurrentConnected = string.Empty;
        /// <summary>
        /// Wait object for the registered poll; while unsignalled, the wait times out every second
        /// and runs the callback, and setting it ends the wait.
        /// </summary>
        private AutoResetEvent _stop = new AutoResetEvent(false);
        /// <summary>
        /// Guards monitorWaitHandle, scannerInfoQueryInProgress and resumeDiscoveryAfterScannerInfo
        /// so that start, stop and the info-query bracket cannot interleave.
        /// </summary>
        private readonly object monitorRegistrationLock = new object();
        /// <summary>
        /// Earliest UTC time for the next Bonjour pass; MinValue lets the first poll start
        /// discovery at once.
        /// </summary>
        private DateTime nextBonjourRefreshUtc = DateTime.MinValue;
        /// <summary>
        /// Poll period in ms, used as the registered wait's timeout; discovery runs at most every
        /// 30000 ms, and the emulator probe has a 5000 ms timeout and 5000 ms between attempts.
        /// </summary>
        private const int checkIpglasersConfigurationInterval = 1000;
        private const int bonjourRefreshIntervalMilliseconds = 30000;
        private const int emulatorRequestTimeoutMilliseconds = 5000;
        private const int emulatorRetryDelayMilliseconds = 5000;
        /// <summary>
        /// Non-null while the poll is registered; a start request returns early in that case, so
        /// the wait is never registered twice.
        /// </summary>
        private RegisteredWaitHandle monitorWaitHandle;
        /// <summary>
        /// Flags read and written only through Interlocked and Volatile: monitorEnabled is 1 while
        /// polling is wanted, monitorPollInProgress stops callbacks from overlapping, and
        /// monitorUiUpdatePending allows only one queued UI apply at a time.
        /// </summary>
        private int monitorEnabled;
        private int monitorPollInProgress;
        private int monitorUiUpdatePending;
        /// <summary>
        /// True between BeginScannerInfoQuery and CompleteScannerInfoQuery; while set, start and
        /// stop requests only record the last wanted state in resumeDiscoveryAfterScannerInfo.
        /// </summary>
        private bool scannerInfoQueryInProgress;
        private bool resumeDiscoveryAfterScannerInfo;
        /// <summary>
        /// Column names in Scanners_Table and in the bound grid, despite the Index suffix; the Name
        /// column holds the host name and is the table's primary key.
        /// </summary>
        private const string DisplayNameColumnIndex = "Controller";
        private const string IsForeignEmulatorIndex = "IsForeignEmulator";
        private const string HostNameColumnIndex = "Name";
        private const string InfoColumnIndex = "Info";
        /// <summary>
        /// Lock owner text that marks a controller busy with an embedded job; compared with exact,
        /// case-sensitive Equals.
        /// </summary>
        private const string INTERNAL_USE_OWNER = "internal use";
        /// <summary>
        /// Owner shown for an emulator that this instance has not locked.
        /// </summary>
        private const string NOT_LOCKED_OWNER = "System Not Locked";

        /// <summary>
        /// Host name from the last clicked or right-clicked row; lock, unlock, the context-menu
        /// commands and reselection after each poll all act on it.
        /// </summary>
        private string scannerNameSelected = string.Empty;
        private bool securityInformationInitialized = false;
        /// <summary>
        /// At most one action waiting for SecurityInformationInitialized; a newer
        /// InvokeOrQueueDelegate call replaces it.
        /// </summary>
        private System.Action actionDisplayUpgradeAvailableDialog;
        private CanonicalVersionNumber versionNumberUpgradableTo;
        private CanonicalVersionNumber versionNumberCurrentConnected;
        private bool LaserLibInitialized = false;
        /// <summary>
        /// Grid data keyed on the Name column, so Rows.Find(hostName) locates a controller's row;
        /// created once in Init and kept if Init runs again.
        /// </summary>
        private DataTable Scanners_Table;
        private string BonjourServiceName = "Bonjour Service";
        /// <summary>
        /// Icons are kept as byte arrays because the StatusImage, LockButton and UnlockButton
        /// columns are typed byte[], which the DataGridView shows as images.
        /// </summary>
        private byte[] imgAvail;
        private byte[] imgBusy;
        private byte[] imgBusyByOther;
        private byte[] imgInternalUse;
        private byte[] imgLock;
        private byte[] imgLockDisable;
        private byte[] imgUnlock;
        private byte[] imgUnlockDisable;
        private byte[] imgUnlockNotAllowed;
        /// <summary>
        /// True while Connect runs; the poll callback skips that tick and the Unlock click refuses
        /// to act, so neither works on a half-made lock.
        /// </summary>
        private bool bConnecting = false;
        private object securityInformationLock;
        /// <summary>
        /// Passed by ref to ConfigureNLog, which sets it false, so only the first call configures
        /// logging.
        /// </summary>
        private bool firstTimeConfigNLog = true;

        /// <summary>
        /// Current discovery pass, or null; StartBonjourDiscoveryIfDue lets only one pass run at a
        /// time.
        /// </summary>
        private System.Threading.Tasks.Task bonjourTask;
        private System.Action bonjourAction;

        private System.ComponentModel.IContainer components;
        private DataGridView dgvScanners;
        private ContextMenuStrip contextMenuStripScannerCommands;
        private ToolStripMenuItem toolStripMenuItemScannerCommandsStart;
        private ToolStripMenuItem toolStripMenuItemScannerCommandsPause;
        private ToolStripMenuItem toolStripMenuItemScannerCommandsStop;
        private ToolStripMenuItem toolStripMenuItemScannerName;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem jobCommandsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem monitorWoLockToolStripMenuItem;

        /// <summary>
        /// Discovered devices keyed by Id; bonjourAction writes it on a pool thread and the
        /// emulator probe reads it, both under lock(lasers). The probe looks a controller up by its
        /// scanner name, so a controller without a matching key gets no probe result.
        /// </summary>
        Dictionary<string, ZeroConfDeviceInfo> lasers = new Dictionary<string, ZeroConfDeviceInfo>();
        /// <summary>
        /// Immutable per-poll record built off the UI thread, so that ApplyScannerSnapshot on the
        /// UI thread needs no further library calls for the controller's status or owner.
        /// </summary>
        private sealed class ScannerSnapshot
        {
            public ScannerSnapshot(string name, ScanPackHelper.CONNECTION_STATUS connectionStatus, bool isLockedForInternalUse)
            {
                Name = name;
                ConnectionStatus = connectionStatus;
                IsLockedForInternalUse = isLockedForInternalUse;
            }

            public string Name { get; private set; }

            public ScanPackHelper.CONNECTION_STATUS ConnectionStatus { get; private set; }

            public bool IsLockedForInternalUse { get; private set; }
        }
        #endregion

        public ScanControllers()
        {
            InitializeComponent();
            // Configures logging before anything can log; the ref flag makes later calls return at
            // once.
            ConfigureNLog(ref firstTimeConfigNLog);
            securityInformationLock = new object();
            // DataGridView.DoubleBuffered is protected, so it is set by reflection; this reduces
            // flicker when rows and icons change every second.
            typeof(DataGridView).InvokeMember("DoubleBuffered", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, dgvScanners, new object[] { true });
            unlockAllowed = true;

            // Discovery pass run by StartBonjourDiscoveryIfDue on a pool thread; it merges the
            // devices found this time into lasers and never removes any.
            bonjourAction = () =>
            {
                // The as cast yields null when MainForm is unset or not a logging window.
                var newLasers = ZeroConfDevices.Instance.CheckOnce(MainForm as FirmwareUpdateUtilities.Interfaces.ILoggingWindow);
                lock (lasers)
                {
                    foreach (var newLaser in newLasers)
                    {
                        if (!string.IsNullOrEmpty(newLaser?.Id))
                        {
                            try
                            {
                                // Remove then Add replaces the stored device with the latest
                                // discovery data; a failure on one entry is swallowed so the rest
                                // are still merged.
                                if (lasers.ContainsKey(newLaser.Id))
                                {
                                    lasers.Remove(newLaser.Id);
                                }
                                lasers.Add(newLaser.Id, newLaser);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            };
        }

        #region Public properties

        /// <summary>
        /// When true, the next successful lock also runs InitScanner on the handle and then clears
        /// this flag; ApplyScannerSnapshot sets it before an automatic reconnect.
        /// </summary>
        public bool ReconnectingAfterConnectionLost { get; set; }

        /// <summary>
        /// Static, so one setting gates the Job Commands menu items in every instance; each item
        /// also needs the matching role permission.
        /// </summary>
        public static bool EnableJobCommands { get; set; }

        /// <summary>
        /// Any assignment stops the poll; the value is ignored.
        /// </summary>
        public bool StopMonitoring
        {
            set
            {
                StartStopEvrariaLaserDiscoveryMonitor(false);
            }
        }

        /// <summary>
        /// Last sync domain handle obtained by lock or unlock; Connect stores 0 here when locking
        /// fails.
        /// </summary>
        public uint ScannerHandle { get; set; }

        /// <summary>
        /// When true, every poll asks the library for each controller's lock owner, which adds
        /// library calls per controller each second.
        /// </summary>
        public bool CheckForInternalUse { get; set; }

        /// <summary>
        /// Builds a new sorted map of host name to status text on each read; duplicate keys cannot
        /// arise because Name is the table's primary key.
        /// </summary>
        public SortedDictionary<string, string> ScannersList
        {
            get
            {
                var scanners = new SortedDictionary<string, string>();
                foreach (DataRow r in Scanners_Table.Rows)
                {
                    scanners.Add(r[HostNameColumnIndex].ToString(), r["Status"].ToString());
                }
                return scanners;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The Main Form uses this method to set up the proper culture for the user control's resources
        /// </summary>
        /// <param name="culture"></param>
        public void SetCulture(CultureInfo culture)
        {
            ResourceScanControllers.Culture = culture;
        }

        /// <summary>
        /// Stored values feed FetchCurrentConnectionInformation and the firmware text with its
        /// upgrade note in GetScanControllerInfoAsync.
        /// </summary>
        public void InformUpgradableVersionNumber(CanonicalVersionNumber versionNumberCurrentConnected, CanonicalVersionNumber versionNumberMaximumAvailable, string scannerName)
        {
            scannerNameCurrentConnected = scannerName;
            this.versionNumberCurrentConnected = versionNumberCurrentConnected;
            this.versionNumberUpgradableTo = versionNumberMaximumAvailable;
        }

        /// <summary>
        /// The cached info name is cleared before DeviceLockedByMe is emptied, because the clearing
        /// step compares against DeviceLockedByMe.
        /// </summary>
        public void ScannerHasBeenUnlocked()
        {
            ClearPreviousGetScanControllerInfoName(DeviceLockedByMe);
            DeviceLockedByMe = string.Empty;
        }

        /// <summary>
        /// Case-insensitive match; an empty name or no lock held gives false.
        /// </summary>
        public bool IsDeviceLockedByMe(string machineName)
        {
            return !string.IsNullOrEmpty(machineName)
                && !string.IsNullOrEmpty(DeviceLockedByMe)
                && machineName.ToLower() == DeviceLockedByMe.ToLower();
        }

        /// <summary>
        /// Stored in a static property, so all instances share it; the Lock and Unlock click
        /// handlers read it without a null check, so it must be set before the user can click them.
        /// </summary>
        public void SetSavedJobsPermissions(SecurityAtCurrentRole securityAtCurrentRole)
        {
            SecurityAtCurrentRole = securityAtCurrentRole;
        }

        /// <summary>
        /// Sets up the control in a fixed order: warn if the discovery service is down, initialize
        /// the library (returning false on failure), build icons and table, bind and configure the
        /// grid, attach handlers, then start the poll.
        /// </summary>
        public bool Init()
        {
            try
            {
                // A stopped or missing discovery service only produces log messages; Init still
                // goes on.
                using (ServiceController bonjour = new ServiceController(BonjourServiceName))
                {
                    if (bonjour.Status != ServiceControllerStatus.Running)
                    {
                        FireLogEvent(this, new LogEventArgs(string.Format("Evraria scanners discovery service '{0}' is not running!", BonjourServiceName), EventsMsgType.Warning));
                        FireLogEvent(this, new LogEventArgs(string.Format("Please restart '{0}' using 'Administrative tools'.\r\n", BonjourServiceName), EventsMsgType.Notification));
                    }
                }
            }
            catch (Exception e)
            {
                FireLogEvent(this, new LogEventArgs(string.Format("Error while checking Evraria scanners discovery service status {0} ...", e.Message), EventsMsgType.Error));
            }

            // Returning here leaves the table, icons and poll unset, so the control cannot be used
            // after a false result.
            if (!InitLaserLIB())
            {
                return false;
            }

            if (MainForm != null)
            {
                // Closing the main form shuts NLog down for the whole process.
                MainForm.FormClosing += ScanControllers_FormClosing;
            }

            scannerNameSelected = string.Empty;

            // Resource icons are converted once here; CheckLockState and ApplyScannerSnapshot copy
            // these arrays into rows.
            imgAvail = ImageToByteArray(Resources.Unlocked);
            imgBusy = ImageToByteArray(Resources.Locked);
            imgBusyByOther = ImageToByteArray(Resources.LockedByOther);
            imgInternalUse = ImageToByteArray(Resources.InternalUse);
            imgLock = ImageToByteArray(Resources.Lock);
            imgLockDisable = ImageToByteArray(Resources.LockDisabled);
            imgUnlock = ImageToByteArray(Resources.Unlock);
            imgUnlockDisable = ImageToByteArray(Resources.UnlockDisabled);
            imgUnlockNotAllowed = ImageToByteArray(Resources.UnlockNotAllowed);

            if (Scanners_Table == null)
            {
                Scanners_Table = CreateScannersTable();
            }

            // The BindingSource filter shows rows whose IsForeignEmulator is still null, meaning
            // not yet classified, or false; a row disappears once the HTTP probe sets it to true.
            var Scanners_BindingSource = new BindingSource();
            Scanners_BindingSource.DataSource = Scanners_Table;
            dgvScanners.DataSource = Scanners_BindingSource;
            // Mono generates no grid column for a byte[] field: the image columns are inserted at
            // the places the table gives them.
            foreach (var imageColumn in new[] { "StatusImage", "LockButton", "UnlockButton" })
            {
                if (dgvScanners.Columns[imageColumn] == null)
                {
                    dgvScanners.Columns.Insert(Scanners_Table.Columns.IndexOf(imageColumn), new DataGridViewImageColumn { Name = imageColumn, DataPropertyName = imageColumn });
                }
            }
            Scanners_BindingSource.Filter = $"[IsForeignEmulator]  IS NULL OR [IsForeignEmulator] = 'false'";

            // Host name, status text, info object and emulator flag are data for code only, so
            // their columns are hidden; the column checks allow for any column the grid did not
            // generate.
            if (dgvScanners.Columns[HostNameColumnIndex] != null)
            {
                dgvScanners.Columns[HostNameColumnIndex].Visible = false;
            }
            if (dgvScanners.Columns["Status"] != null)
            {
                dgvScanners.Columns["Status"].Visible = false;
            }
            if (dgvScanners.Columns["StatusImage"] != null)
            {
                dgvScanners.Columns["StatusImage"].HeaderText = "Status";
            }
            if (dgvScanners.Columns["UnlockButton"] != null)
            {
                dgvScanners.Columns["UnlockButton"].HeaderText = "Unlock";
            }
            if (dgvScanners.Columns["LockButton"] != null)
            {
                dgvScanners.Columns["LockButton"].HeaderText = "Lock";
            }

            if (dgvScanners.Columns[InfoColumnIndex] != null)
            {
                dgvScanners.Columns[InfoColumnIndex].Visible = false;
            }

            if (dgvScanners.Columns[IsForeignEmulatorIndex] != null)
            {
                dgvScanners.Columns[IsForeignEmulatorIndex].Visible = false;
            }

            dgvScanners.RowsDefaultCellStyle.BackColor = Color.White;
            dgvScanners.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;

            // These handlers are attached here, not in InitializeComponent, so they only run once
            // the table is bound.
            dgvScanners.CellContentClick += dgvScanners_CellContentClick;
            dgvScanners.CellContentDoubleClick += DgvScanners_CellContentDoubleClick;
            dgvScanners.MouseClick += DgvScanners_MouseClick;
            dgvScanners.DataError += DgvScanners_DataError;

            // Started last, so the first tick finds the table, icons and bindings ready.
            StartStopEvrariaLaserDiscoveryMonitor(true);

            dgvScanners.Focus();

            return true;
        }

        /// <summary>
        /// Ends logging when the host form closes.
        /// </summary>
        private void ScanControllers_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseNLog();
        }

        /// <summary>
        /// Left empty so that grid binding errors raise no dialogs.
        /// </summary>
        private void DgvScanners_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Nothing to do, so we suppress pop-up errors.
        }

        /// <summary>
        /// Stops the poll before closing the library so that no callback calls into a closed
        /// library; an exception from spk_close is shown in a message box.
        /// </summary>
        public bool Close()
        {
            var sdRemoved = false;
            try
            {
                StartStopEvrariaLaserDiscoveryMonitor(false);
            }
            catch { }
            try
            {
                SPK_RC rc = (SPK_RC)ScanPackLib.spk_close();
                if (rc != SPK_RC.SPK_OPERATION_OK)
                {
                    Error("ScanPackLib.spk_close");
                    return false;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return sdRemoved;
        }

        /// <summary>
        /// Thread-pool entry point used by the Lock click and the automatic reconnect; a state of
        /// any other type is ignored.
        /// </summary>
        public void Connect(object scannerState)
        {
            var state = scannerState as ConnectStateObject;
            if (state != null)
            {
                Connect(state.ScannerName, state.IsConnectingManually);
            }
        }

        /// <summary>
        /// Only warns; the connect goes on either way. It expects exactly one adapter whose
        /// description contains KM-TEST, that adapter up, IPv4 readable, and automatic private
        /// addressing active, and it logs the first check that fails.
        /// </summary>
        private void CheckKMTestAdapterForAPIPA()
        {
            var kmTestNics = NetworkInterface.GetAllNetworkInterfaces().Where(x => x.Description.Contains("KM-TEST")).ToList();
            if (kmTestNics.Count == 0)
            {
                FireLogEvent(this, new LogEventArgs(
                    $"Unable to find the KM-TEST network adapter. Please enable it or re-install the Scan Controller Emulator."
                    , EventsMsgType.Warning));
                return;
            }
            if (kmTestNics.Count > 1)
            {
                FireLogEvent(this, new LogEventArgs(
                    $"There are too many KM-TEST network adapters installed. Please uninstall all but one of them."
                    , EventsMsgType.Warning));
                return;
            }
            var kmtestNic = kmTestNics[0];
            if (kmtestNic.OperationalStatus != OperationalStatus.Up)
            {
                FireLogEvent(this, new LogEventArgs(
                    $"Please enable the KM-TEST network adapter."
                    , EventsMsgType.Warning));
                return;
            }

            IPv4InterfaceProperties ipv4Properties = null;
            try
            {
                ipv4Properties = kmtestNic.GetIPProperties()?.GetIPv4Properties();
            }
            catch (Exception)
            {
                FireLogEvent(this, new LogEventArgs(
                    $"The KM-TEST network adapter does not seem to be enabled for IPv4 use. Please enable IPv4 for this adapter."
                    , EventsMsgType.Warning));
                return;
            }
            if (ipv4Properties == null)
            {
                FireLogEvent(this, new LogEventArgs(
                    $"The KM-TEST network adapter does not seem to be enabled for Internet Protocol use."
                    , EventsMsgType.Warning));
                return;
            }
            if (ipv4Properties.IsAutomaticPrivateAddressingActive == false)
            {
                FireLogEvent(this, new LogEventArgs(
                    $"The KM-TEST network adapter is misconfigured. Be sure that it is set up to obtain an IP Address automatically."
                    , EventsMsgType.Warning));
                return;
            }
        }

        /// <summary>
        /// Convenience overload that decides locality from the name itself.
        /// </summary>
        public static string TranslateControllerNameToEmulatorIfControllerIsRunningLocally(string controllerName)
        {
            return TranslateControllerNameToEmulatorIfControllerIsRunningLocally(controllerName, IsLocalComputer(controllerName));
        }
        /// <summary>
        /// Non-local names are returned unchanged; local ones get the emulator display name from
        /// ConstructLocalEmulatorName.
        /// </summary>
        public static string TranslateControllerNameToEmulatorIfControllerIsRunningLocally(string controllerName, bool isLocalComputer)
        {
            if (isLocalComputer == false)
            {
                return controllerName;
            }
            return ConstructLocalEmulatorName(controllerName);
        }

        /// <summary>
        /// Case-insensitive comparison of this machine's name with the scanner name after
        /// Extensions.RemoveDotLocal; an empty machine name always gives false.
        /// </summary>
        public static bool IsLocalComputer(string scannerName)
        {
            string hostName = System.Windows.Forms.SystemInformation.ComputerName;
            return !string.IsNullOrEmpty(hostName)
                && string.Compare(hostName, Extensions.RemoveDotLocal(scannerName), StringComparison.InvariantCultureIgnoreCase) == 0;
        }
        /// <summary>
        /// Formats the FormatEmulator resource with the local resource text for this machine, or
        /// with the scanner name for any other host; if either resource is empty, the name comes
        /// back unchanged.
        /// </summary>
        public static string ConstructLocalEmulatorName(string scannerName)
        {
            string result = scannerName;
            string local = ResourceScanControllers.local;
            string formatEmulator = ResourceScanControllers.FormatEmulator;
            if (!string.IsNullOrEmpty(local) && !string.IsNullOrEmpty(formatEmulator))
            {
                result = string.Format(formatEmulator, IsLocalComputer(scannerName) ? local : scannerName);
            }
            return result;
        }

        /// <summary>
        /// Replaces the row's display name with the emulator form of its host name; failures are
        /// ignored so the info query can finish.
        /// </summary>
        private void SetEmulatorDisplayName(DataRow dr)
        {
            try
            {
                if (dr != null)
                {
                    var hostName = dr[HostNameColumnIndex] as string;
                    if (!string.IsNullOrEmpty(hostName))
                    {
                        dr[DisplayNameColumnIndex] = ConstructLocalEmulatorName(hostName);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Locks a controller and records it as ours. DeviceLockedByMe is set before the lock
        /// attempt so that icons and events raised during it already treat the row as ours, and it
        /// is reset to empty if locking fails. bConnecting keeps the poll and Unlock out for the
        /// duration.
        /// </summary>
        public bool Connect(string scannerName, bool isConnectingManually, bool fireLogEventConnecting = true, bool fireLogEventFailed = true)
        {
            bool success = false;
            if (fireLogEventConnecting)
            {
                FireLogEvent(this, new LogEventArgs(string.Format("Connecting to {0}", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(scannerName)), EventsMsgType.Notification));
            }

            // The KM-TEST adapter check only applies when the controller runs on this machine.
            if (IsLocalComputer(scannerName) == true)
            {
                CheckKMTestAdapterForAPIPA();
            }
            bConnecting = true;

            DeviceLockedByMe = scannerName;
            DeviceWasLockedByMe = string.Empty;
            // GetSyncDomainAndConnect returns 0 on every failure path and the handle otherwise;
            // the result is also stored in ScannerHandle.
            if ((ScannerHandle = GetSyncDomainAndConnect(scannerName)) == 0)
            {
                if (fireLogEventFailed)
                {
                    FireLogEvent(this, new LogEventArgs("Connection failed", EventsMsgType.Error));
                }
                DeviceLockedByMe = string.Empty;
            }
            else
            {
                // Forces the next info click on this controller to query again, now with
                // connection firmware data available.
                ClearPreviousGetScanControllerInfoName(scannerName);
                success = true;
            }

            bConnecting = false;

            return success;
        }

        /// <summary>
        /// Unlocks and, if asked, closes the sync domain; on success it raises a disconnected
        /// status change, which also clears the stored connected version.
        /// </summary>
        public bool Disconnect(string scannerName, bool alsoCloseSyncDomain = false, bool quiet = false)
        {
            if (!quiet)
            {
                FireLogEvent(this, new LogEventArgs(string.Format("Disconnecting from {0}", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(scannerName)), EventsMsgType.Notification));
            }
            DeviceWasLockedByMe = string.Empty;
            bool result = DisconnectAndCloseSyncDomain(scannerName, alsoCloseSyncDomain, quiet);
            if (result)
            {
                FireConnectionStatusChanged(this, new ConnectionStatusChangedArgs());
                if (!quiet)
                {
                    FireLogEvent(this, new LogEventArgs(string.Format("Disconnected from {0}", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(scannerName)), EventsMsgType.Notification));
                }
                ClearPreviousGetScanControllerInfoName(scannerName);
            }
            return result;
        }

        /// <summary>
        /// Clears the cached info name only when it equals DeviceLockedByMe exactly,
        /// case-sensitive; for example, a cache of "scanA" with DeviceLockedByMe "scanA" is
        /// cleared, while "ScanA" is kept.
        /// </summary>
        private void ClearPreviousGetScanControllerInfoName(string scannerName)
        {
            if (!string.IsNullOrEmpty(previousGetScanControllerInfoName))
            {
                if (!string.IsNullOrEmpty(DeviceLockedByMe))
                {
                    if (string.Compare(DeviceLockedByMe, previousGetScanControllerInfoName) == 0)
                    {
                        previousGetScanControllerInfoName = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Single quotes are doubled for the RowFilter syntax; for example the input o'b gives
        /// [Controller] LIKE '%o''b%', and a null filter gives '%%', which matches every non-null
        /// display name.
        /// </summary>
        public void FilterScanners(string filter)
        {
            Scanners_Table.DefaultView.RowFilter = string.Format("[{0}] LIKE '%{1}%'", DisplayNameColumnIndex, filter?.Replace("'", "''"));
        }

        #region Event Handlers
        /// <summary>
        /// A right-click on the first column selects that row's controller, shows its display name
        /// as the menu header, and enables each job command only when EnableJobCommands is set and
        /// the role allows it; a null role leaves them disabled.
        /// </summary>
        private void DgvScanners_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var hitTestInfo = dgvScanners.HitTest(e.X, e.Y);
                int hitRow = hitTestInfo.RowIndex;
                int hitCol = hitTestInfo.ColumnIndex;
                if (hitRow >= 0 && hitCol == 0)
                {
                    scannerNameSelected = dgvScanners.Rows[hitRow].Cells[HostNameColumnIndex].Value.ToString();
                    string ipAddress = dgvScanners.Rows[hitRow].Cells[DisplayNameColumnIndex].Value.ToString();
                    var name = dgvScanners.Columns[hitCol].Name;
                    toolStripMenuItemScannerName.Text = ipAddress;
                    toolStripMenuItemScannerCommandsStart.Enabled = EnableJobCommands && SecurityAtCurrentRole?.IsStartSavedJobsEnabled == true;
                    toolStripMenuItemScannerCommandsStop.Enabled = EnableJobCommands && SecurityAtCurrentRole?.IsStopRemoveSavedJobsEnabled == true;
                    toolStripMenuItemScannerCommandsPause.Enabled = EnableJobCommands && SecurityAtCurrentRole?.IsPauseSavedJobsEnabled == true;
                    jobCommandsToolStripMenuItem.Enabled = EnableJobCommands;
                    contextMenuStripScannerCommands.Show(Cursor.Position);
                }
            }
        }

        /// <summary>
        /// Uses scannerNameSelected, which is normally set by the single click that comes before
        /// the double click.
        /// </summary>
        private void DgvScanners_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                FireStartMonitoringWOLock(this, new EvrariaScannerMonitorWOLockEventArgs(scannerNameSelected));
            }
        }

        private void LogThatWeDontHaveSufficientPermission(bool isAttemptingLockNotUnlock)
        {
            string message = isAttemptingLockNotUnlock ? ResourceScanControllers.WeDontHaveSufficientPermissionToLock : ResourceScanControllers.WeDontHaveSufficientPermissionToUnlock;
            FireLogEvent(this, new LogEventArgs(message, EventsMsgType.Alert));
        }

        /// <summary>
        /// Runs on the UI thread. Clicks are ignored while an info query is running. The poll is
        /// stopped first so that the table and library are not changed during the action, and it is
        /// restarted at the end; the display-name branch instead leaves the restart to
        /// CompleteScannerInfoQuery.
        /// </summary>
        private async void dgvScanners_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (IsScannerInfoQueryInProgress())
            {
                return;
            }

            StartStopEvrariaLaserDiscoveryMonitor(false);
            if (e.RowIndex >= 0)
            {
                scannerNameSelected = dgvScanners.Rows[e.RowIndex].Cells[HostNameColumnIndex].Value.ToString();
                var name = dgvScanners.Columns[e.ColumnIndex].Name;

                if (name == "LockButton")
                {
                    if (SecurityAtCurrentRole?.IsLockUnlockScannerEnabled != true)
                    {
                        LogThatWeDontHaveSufficientPermission(true);
                    }
                    else
                    {
                        // Locking is offered only when nothing is held; Connect runs on a pool
                        // thread so the UI stays responsive during library calls.
                        if (DeviceLockedByMe == string.Empty)
                        {
                            try
                            {
                                System.Threading.ThreadPool.QueueUserWorkItem(Connect,
                                    new ConnectStateObject(scannerNameSelected, true));
                            }
                            catch (Exception ex)
                            {
                                FireLogEvent(this, new LogEventArgs("Exception getting scanner info... " + ex.Message, EventsMsgType.Error));
                            }

                        }
                    }
                }
                else if (name == "UnlockButton")
                {
                    if (SecurityAtCurrentRole?.IsLockUnlockScannerEnabled != true)
                    {
                        LogThatWeDontHaveSufficientPermission(false);
                    }
                    else
                    {
                        // Only our own controller can be unlocked, and only when unlocking is
                        // allowed and no connect is in progress.
                        if (DeviceLockedByMe.ToLower() == scannerNameSelected.ToLower())
                        {
                            try
                            {
                                if (unlockAllowed && !bConnecting && DisconnectAndCloseSyncDomain(scannerNameSelected))
                                {
                                    FireConnectionStatusChanged(this, new ConnectionStatusChangedArgs());
                                    DeviceLockedByMe = string.Empty;
                                }
                            }
                            catch (Exception ex)
                            {
                                FireLogEvent(this, new LogEventArgs("Exception disconnecting the scanner... " + ex.Message,
                                    EventsMsgType.Error));
                            }
                        }
                    }
                }
                else if (name == DisplayNameColumnIndex)
                {
                    string hostName = dgvScanners.Rows[e.RowIndex].Cells[HostNameColumnIndex].Value.ToString();
                    // Marks the query as running so that start and stop requests made during the
                    // await are deferred rather than applied.
                    BeginScannerInfoQuery();
                    try
                    {
                        await GetScanControllerInfoAsync(hostName);
                    }
                    catch (Exception exception)
                    {
                        // Exceptions after the control is disposed are dropped, since logging
                        // would reach a closed UI.
                        if (!IsDisposed && !Disposing)
                        {
                            FireLogEvent(this, new LogEventArgs(exception.Message, EventsMsgType.Error));
                        }
                    }
                    finally
                    {
                        CompleteScannerInfoQuery();
                    }
                    return;
                }
            }
            StartStopEvrariaLaserDiscoveryMonitor(true);
        }

        private bool IsScannerInfoQueryInProgress()
        {
            lock (monitorRegistrationLock)
            {
                return scannerInfoQueryInProgress;
            }
        }

        /// <summary>
        /// Sets resume to true so that, unless a stop is requested during the query, polling
        /// restarts when the query ends.
        /// </summary>
        private void BeginScannerInfoQuery()
        {
            lock (monitorRegistrationLock)
            {
                scannerInfoQueryInProgress = true;
                resumeDiscoveryAfterScannerInfo = true;
            }
        }

        /// <summary>
        /// Restarts the poll only if the last request during the query was a start; for example, a
        /// stop during the await sets resume to false and polling stays off. The nested lock in the
        /// start method is allowed because Monitor locks are reentrant.
        /// </summary>
        private void CompleteScannerInfoQuery()
        {
            lock (monitorRegistrationLock)
            {
                scannerInfoQueryInProgress = false;
                if (!IsDisposed && !Disposing && resumeDiscoveryAfterScannerInfo)
                {
                    StartStopEvrariaLaserDiscoveryMonitor(true);
                }
            }
        }

        /// <summary>
        /// Status columns take their displayed width and the display name fills the rest.
        /// </summary>
        private void dgvScanners_DataBindingComplete
            (object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // dynamic size of data grid
            dgvScanners.Columns["Status"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            if (dgvScanners.Columns["StatusImage"] != null)
            {
                dgvScanners.Columns["StatusImage"].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            }
            dgvScanners.Columns[DisplayNameColumnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// Copies the info text that GetScanControllerInfoAsync stored in the row's ScannerInfo
        /// into the tooltip of the row's Name cell.
        /// </summary>
        private void dgvScanners_CellFormatting
            (object sender, DataGridViewCellFormattingEventArgs e)
        {
            // tool tips
            if (e.RowIndex >= 0)
            {
                var scannerInfo = dgvScanners.Rows[e.RowIndex].Cells[InfoColumnIndex].Value as ScannerInfo;
                if (scannerInfo != null)
                    dgvScanners.Rows[e.RowIndex].Cells[HostNameColumnIndex].ToolTipText = scannerInfo.ScannerInfoAsString;
            }
        }

        /// <summary>
        /// Clears selection on every cell state change, so cells keep no highlight.
        /// </summary>
        private void dgvScanners_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            e.Cell.Selected = false;
        }

        /// <summary>
        /// Focuses the control on hover so that the grid gets mouse-wheel and key input without a
        /// click.
        /// </summary>
        private void dgvScanners_MouseHover(object sender, System.EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// The command word is passed as a literal; the host acts on it for scannerNameSelected.
        /// </summary>
        private void toolStripMenuItemScannerCommandsStart_Click(object sender, EventArgs e)
        {
            FireJobCommandSend(this, new EvrariaScannerJobCommandEventArgs(scannerNameSelected, "START"));
        }

        private void toolStripMenuItemScannerCommandsStop_Click(object sender, System.EventArgs e)
        {
            FireJobCommandSend(this, new EvrariaScannerJobCommandEventArgs(scannerNameSelected, "STOP"));
        }

        private void toolStripMenuItemScannerCommandsPause_Click(object sender, System.EventArgs e)
        {
            FireJobCommandSend(this, new EvrariaScannerJobCommandEventArgs(scannerNameSelected, "PAUSE"));
        }

        private void monitorWoLockToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FireStartMonitoringWOLock(this, new EvrariaScannerMonitorWOLockEventArgs(scannerNameSelected));
        }

        /// <summary>
        /// Updates only our locked row's unlock icon and then accepts the changes; CheckLockState
        /// applies the same rule on later polls.
        /// </summary>
        public bool UnlockAllowed
        {
            set
            {
                unlockAllowed = value;
                foreach (DataRow r in Scanners_Table.Rows)
                {
                    if (r[HostNameColumnIndex].ToString().ToLower() == DeviceLockedByMe.ToLower())
                    {
                        if (value)
                        {
                            r["UnlockButton"] = imgUnlock;
                        }
                        else
                        {
                            r["UnlockButton"] = imgUnlockNotAllowed;
                        }
                    }
                }
                Scanners_Table.AcceptChanges();
            }
        }

        /// <summary>
        /// Same value as DeviceLockedByMe; empty when nothing is locked.
        /// </summary>
        public string ConnectedScannerName
        {
            get
            {
                return DeviceLockedByMe;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Unlocks in fixed steps and stops at the first library failure with false: look up the
        /// handle by name, unlock it, clear our lock record, optionally close the domain, log, then
        /// abort any running firmware upgrade check. If unlocking fails, DeviceLockedByMe keeps its
        /// value.
        /// </summary>
        public bool DisconnectAndCloseSyncDomain(string _name, bool alsoCloseSyncDomain = false, bool quiet = false)
        {
            uint sdn = 0;
            SPK_RC rc = (SPK_RC)ScanPackLib.spk_get_sync_domain(_name, ref sdn);

            if (rc != SPK_RC.SPK_OPERATION_OK)
            {
                FireLogEvent(this, new LogEventArgs(String.Format("Error aquiring sync domain... {0}", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(_name)), EventsMsgType.Error));
                FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Error));
                return false;
            }

            // keep it in case of WO E-Stop
            ScannerHandle = sdn;

            // Uses the handle just stored so that it matches the name looked up.
            rc = (SPK_RC)ScanPackLib.spk_unlock_sync_domain(ScannerHandle);
            if (rc != SPK_RC.SPK_OPERATION_OK)
            {
                FireLogEvent(this, new LogEventArgs(String.Format("Error unlocking sync domain: {0}...", ScannerHandle), EventsMsgType.Error));
                FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Error));
                return false;
            }

            DeviceLockedByMe = string.Empty;	// if we don't do that, destroy sd will fail
            ClearPreviousGetScanControllerInfoName(_name);
            if (alsoCloseSyncDomain)
            {
                rc = (SPK_RC)ScanPackLib.spk_close_sync_domain(ScannerHandle);
                if (rc != SPK_RC.SPK_OPERATION_OK)
                {
                    FireLogEvent(this, new LogEventArgs(String.Format("Error closing sync domain ..."), EventsMsgType.Error));
                    FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Error));
                    return false;
                }
            }
            if (!quiet)
            {
                FireLogEvent(this, new LogEventArgs(String.Format("Unlocked {0}", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(_name)), EventsMsgType.Notification));
            }

            // Runs only after a full unlock, so an upgrade check is never aborted for a controller
            // still held.
            FirmwareUpdate.ViewModels.FirmwareUpgradeManager.Instance.AbortCheckForUpgrade();
            return true;
        }

        /// <summary>
        /// Gets the scanner's sync domain and locks it.
        /// </summary>
        /// <param name="host_name"></param>
        /// <returns>The connected scanner's SYNC DOMAIN</returns>
        private uint GetSyncDomainAndConnect(string host_name)
        {
            // Looks up the handle by host name; a failure logs the library code and returns 0.
            uint sdn = 0;
            SPK_RC rc = (SPK_RC)ScanPackLib.spk_get_sync_domain(host_name, ref sdn);
            if (rc != SPK_RC.SPK_OPERATION_OK)
            {
                FireLogEvent(this, new LogEventArgs("Error getting sync domain handle...", EventsMsgType.Error));
                FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Error));
                return 0;
            }
            ScannerHandle = sdn; // keep it in case of WO E-Stop

            rc = (SPK_RC)ScanPackLib.spk_lock_sync_domain(ScannerHandle);
            // CONNECTION_LOST on lock leads to an owner check; an internal-use owner gets its own
            // message about an embedded job, and every path through this branch still ends in
            // failure with 0.
            if (rc == SPK_RC.CONNECTION_LOST)
            {
                string owner;
                rc = GetScannerOwner(ScannerHandle, out owner);
                if (rc == SPK_RC.SPK_OPERATION_OK && owner.Equals(INTERNAL_USE_OWNER))
                {
                    var lockOnInternalUseBagMsg = TranslateControllerNameToEmulatorIfControllerIsRunningLocally(host_name)
                        + " is running an embedded job and cannot be locked.";
                    FireLogEvent(this, new LogEventArgs(lockOnInternalUseBagMsg, EventsMsgType.Error));
                    rc = SPK_RC.CONNECTION_LOST;
                    return 0;
                }
                rc = SPK_RC.CONNECTION_LOST;
            }
            if (rc != SPK_RC.SPK_OPERATION_OK)
            {
                FireLogEvent(this, new LogEventArgs(String.Format("Error locking sync domain {0} ...", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(host_name)), EventsMsgType.Error));
                FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Error));
                return 0;
            }

            // Account for the use case of a spontaneously reconnected scanner
            if (ReconnectingAfterConnectionLost)
            {
                ReconnectingAfterConnectionLost = false;
                // A controller that came back after losing its lock is reinitialized once, right
                // after being locked again.
                rc = (SPK_RC)ScanPackLib.InitScanner(ScannerHandle);
                if (rc != SPK_RC.SPK_OPERATION_OK)
                {
                    FireLogEvent(this, new LogEventArgs(String.Format("Error initializing sync domain {0} ...", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(host_name)), EventsMsgType.Error));
                    FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Error));
                    return 0;
                }
            }

            FireLogEvent(this, new LogEventArgs(String.Format("Locked {0}", TranslateControllerNameToEmulatorIfControllerIsRunningLocally(host_name)), EventsMsgType.Success));
            var isLocalScannerEmulator = false;
            // Rows.Find uses the Name primary key; a row found here tells whether an earlier info
            // query marked the controller as a local emulator.
            var dr = Scanners_Table.Rows.Find(host_name);
            if (dr != null)
            {
                var si = dr[InfoColumnIndex] as ScannerInfo;
                isLocalScannerEmulator = si?.IsLocalScannerEmulator == true;
            }
            var isLocalComputer = IsLocalComputer(host_name);
            // The emulator display name is used when the controller runs on this machine or was
            // already marked as a local emulator.
            string connectedScannerName = TranslateControllerNameToEmulatorIfControllerIsRunningLocally(host_name, isLocalComputer || isLocalScannerEmulator);
            FireConnectionStatusChanged(this, new ConnectionStatusChangedArgs(ScannerHandle, true, host_name, connectedScannerName, isLocalComputer || isLocalScannerEmulator));
            return ScannerHandle;
        }

        // Tests whether we are included in the sharing permissions
        private SPK_RC GetScannerOwner(uint scannerHandle, out string scannerOwner)
        {
            // A zero handle never reaches the library; the result is a generic error with an empty
            // owner.
            if (scannerHandle == 0)
            {
                scannerOwner = string.Empty;
                return SPK_RC.GENERIC_ERROR;
            }

            ScanPackLib.MessageBag msgBag = new ScanPackLib.MessageBag();
            // Buffer length passed to the library for the owner text.
            uint length = 1024;

            uint rc = ScanPackLib.spk_get_lock_owner(scannerHandle, ref msgBag, length);

            scannerOwner = msgBag.Message;
            return (SPK_RC)rc;
        }

        /// <summary>
        /// Idempotent; after the first success, later calls return true without calling the
        /// library. Failures and exceptions are logged as warnings and give false.
        /// </summary>
        private bool InitLaserLIB()
        {
            SPK_RC rc = SPK_RC.SPK_OPERATION_OK;

            try
            {
                if (!LaserLibInitialized)
                {
                    rc = (SPK_RC)ScanPackLib.InitLaserLIB();
                    if (rc != SPK_RC.SPK_OPERATION_OK)
                    {
                        FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Warning));
                        return false;
                    }
                    LaserLibInitialized = true;
                }
            }
            catch (Exception ex)
            {
                FireLogEvent(this, new LogEventArgs(string.Format("Application generated an exception: '{0}", ex), EventsMsgType.Warning));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Formats the enum name, for example "ScanPack failed with error code: CONNECTION_LOST".
        /// </summary>
        private string ScanPackFailedMessage(SPK_RC rc)
        {
            return string.Format("ScanPack failed with error code: {0}", rc);
        }

        #region SecurityManager Delegates

        /// <summary>
        /// Marks security as ready and runs the queued action outside the lock, so the action can
        /// take time or re-enter without blocking other callers.
        /// </summary>
        public void SecurityInformationInitialized()
        {
            System.Action actionDisplayUpgradeAvailableDialogRef = null;
            lock (securityInformationLock)
            {
                securityInformationInitialized = true;
                actionDisplayUpgradeAvailableDialogRef = actionDisplayUpgradeAvailableDialog;
            }

            if (actionDisplayUpgradeAvailableDialogRef != null)
            {
                actionDisplayUpgradeAvailableDialogRef();
            }
        }

        /// <summary>
        /// Runs the action now if security data is ready; otherwise stores it for
        /// SecurityInformationInitialized, keeping only the latest one.
        /// </summary>
        public void InvokeOrQueueDelegate(System.Action act)
        {
            bool alreadyInitialized = false;
            lock (securityInformationLock)
            {
                alreadyInitialized = securityInformationInitialized;
                if (!alreadyInitialized)
                {
                    actionDisplayUpgradeAvailableDialog = act;
                }
            }
            if (alreadyInitialized)
            {
                act();
            }
        }

        #endregion

        #region NLOG IMPLEMENTATION

        /// <summary>
        /// Replaces the process-wide NLog configuration with a single console target writing CSV
        /// rows of logger, time, level, call site and message, for levels Info to Fatal from all
        /// loggers. An exception is logged and rethrown, which would stop the constructor.
        /// </summary>
        public void ConfigureNLog(ref bool firstTime, bool deleteOldFileOnStartup = true)
        {
            if (!firstTime)
            {
                return;
            }
            firstTime = false;
            try
            {
                // Step 1. Create configuration object 
                var config = new NLog.Config.LoggingConfiguration();

                var csvLayout = new NLog.Layouts.CsvLayout();

                csvLayout.Delimiter = NLog.Layouts.CsvColumnDelimiterMode.Comma;
                csvLayout.WithHeader = false;
                csvLayout.Columns.Add(new NLog.Layouts.CsvColumn() { Name = "Logger", Layout = "NLog" });
                csvLayout.Columns.Add(new NLog.Layouts.CsvColumn() { Name = "time", Layout = "${longdate}" });
                csvLayout.Columns.Add(new NLog.Layouts.CsvColumn() { Name = "level", Layout = "${level:upperCase=true}" });
                csvLayout.Columns.Add(new NLog.Layouts.CsvColumn() { Name = "CallSite", Layout = "${callsite:includeSourcePath=true}" });
                csvLayout.Columns.Add(new NLog.Layouts.CsvColumn() { Name = "Message", Layout = "${message}${exception:maxInnerExceptionLevel=5}" });

                // Step 2. Create targets
                var consoleTarget = new NLog.Targets.ConsoleTarget("logconsole")
                {
                    Layout = csvLayout
                };

                // Step 3. Define rules
                config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, consoleTarget, "*");

                NLog.LogManager.Configuration = config;
                logger.Info("ThreeDScanning.ScanControllers has configured the NLog (only to the console for now).");
            }
            catch (Exception exception)
            {
                logger.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// LogManager.Shutdown flushes and closes all targets for the whole process, not just for
        /// this control.
        /// </summary>
        public void CloseNLog(bool notifyOfClosure = false)
        {
            if (notifyOfClosure)
            {
                logger.Info("Closing NLog:Logger.");
            }
            NLog.LogManager.Shutdown();
        }

        #endregion
        #region Private methods

        // turns on/off Bonjour Evraria Lasers discovery monitor
        public void StartStopEvrariaLaserDiscoveryMonitor(bool start)
        {
            // All state changes happen under monitorRegistrationLock so that concurrent start and
            // stop calls cannot register two waits or lose an unregister.
            lock (monitorRegistrationLock)
            {
                // During an info query the request is only recorded; CompleteScannerInfoQuery
                // carries it out later.
                if (scannerInfoQueryInProgress)
                {
                    resumeDiscoveryAfterScannerInfo = start;
                    return;
                }

                if (start)
                {
                    if (monitorWaitHandle != null)
                    {
                        return;
                    }
                    // The event is reset first so a Set left over from an earlier stop cannot end
                    // the wait at once.
                    _stop.Reset();
                    Interlocked.Exchange(ref monitorEnabled, 1);
                    // With executeOnlyOnce false, the wait re-arms and runs the callback every
                    // 1000 ms until it is unregistered.
                    monitorWaitHandle = ThreadPool.RegisterWaitForSingleObject(_stop,
                        EvrariaLasersDiscoveryMonitorCallback, null,
                        checkIpglasersConfigurationInterval, false);
                }
                else
                {
                    // The enabled flag is cleared before unregistering because Unregister(null)
                    // does not wait for a running callback; callbacks and queued UI updates check
                    // the flag and drop their work.
                    Interlocked.Exchange(ref monitorEnabled, 0);
                    _stop.Set();
                    monitorWaitHandle?.Unregister(null);
                    monitorWaitHandle = null;
                }
            }
        }

        /// <summary>
        /// Appends the upgrade note when the condition holds and an upgradable version is known;
        /// for example "1.2.3" with a target shown as "1.3.0" becomes "1.2.3 (Upgradable to
        /// 1.3.0)".
        /// </summary>
        private string ConstructFirmwareVersionString(string firmwareVersion, CanonicalVersionNumber versionNumberUpgradeableTo, bool condition)
        {
            string result = firmwareVersion;
            if (condition && versionNumberUpgradableTo != null)
            {
                result += $" (Upgradable to {versionNumberUpgradableTo.UserDisplayInGridAsCurrentVersion})";
            }
            return result;
        }

        // monitor the lasers list and foreceully disconnect the selected one if gone
        private void EvrariaLasersDiscoveryMonitorCallback(object state, bool timedOut)
        {
            // A signalled wait (timedOut false), a disabled poll or a connect in progress ends
            // this tick without work.
            if (!timedOut || Volatile.Read(ref monitorEnabled) == 0 || bConnecting)
            {
                return;
            }
            // Skips this tick if the previous one is still running, so slow library calls never
            // stack up callbacks.
            if (Interlocked.CompareExchange(ref monitorPollInProgress, 1, 0) != 0)
            {
                return;
            }

            try
            {
                // Library and discovery work stays on this pool thread; only the finished snapshot
                // goes to the UI thread.
                StartBonjourDiscoveryIfDue();
                SPK_RC getSyncDomainNamesReturnCode;
                var scannerSnapshots = GetScannerSnapshots(out getSyncDomainNamesReturnCode);
                if (Volatile.Read(ref monitorEnabled) == 0)
                {
                    return;
                }
                // If an apply is still queued, this snapshot is dropped; the next tick a second
                // later takes a fresh one.
                if (Interlocked.CompareExchange(ref monitorUiUpdatePending, 1, 0) != 0)
                {
                    return;
                }

                try
                {
                    // Table and grid changes must happen on the UI thread; the queued apply checks
                    // again that polling is on and the control still exists.
                    BeginInvoke((MethodInvoker)(() =>
                    {
                        try
                        {
                            if (Volatile.Read(ref monitorEnabled) != 0 && !IsDisposed && !Disposing)
                            {
                                ApplyScannerSnapshot(scannerSnapshots, getSyncDomainNamesReturnCode);
                            }
                        }
                        finally
                        {
                            Interlocked.Exchange(ref monitorUiUpdatePending, 0);
                        }
                    }));
                }
                catch
                {
                    // Clears the pending flag if queueing fails, so later ticks can still queue
                    // updates.
                    Interlocked.Exchange(ref monitorUiUpdatePending, 0);
                    throw;
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                Interlocked.Exchange(ref monitorPollInProgress, 0);
            }
        }

        /// <summary>
        /// Called only from the poll callback, which monitorPollInProgress serializes. A finished
        /// pass is cleared, with its fault logged, and a new one starts only when none is running
        /// and the interval has passed; for example, a pass started at time t allows the next one
        /// at t + 30 s.
        /// </summary>
        private void StartBonjourDiscoveryIfDue()
        {
            if (bonjourTask != null && bonjourTask.IsCompleted)
            {
                if (bonjourTask.IsFaulted)
                {
                    logger.Warn(bonjourTask.Exception.Flatten(), "Bonjour discovery failed.");
                }
                bonjourTask = null;
            }

            var now = DateTime.UtcNow;
            if (bonjourTask != null || now < nextBonjourRefreshUtc)
            {
                return;
            }

            nextBonjourRefreshUtc = now.AddMilliseconds(bonjourRefreshIntervalMilliseconds);
            bonjourTask = Task.Run(bonjourAction);
        }

        /// <summary>
        /// Asks for at most 256 sync domain names; on failure it returns null along with the code,
        /// and ApplyScannerSnapshot checks the code before touching the list.
        /// </summary>
        private List<ScannerSnapshot> GetScannerSnapshots(out SPK_RC rc)
        {
            const uint max = 256;
            uint actualNames = 0;
            var bag = new ScanPackLib.SyncDomainNamesBag();
            rc = (SPK_RC)ScanPackLib.spk_get_sync_domain_names(ref bag, max, ref actualNames);
            if (rc != SPK_RC.SPK_OPERATION_OK)
            {
                return null;
            }

            List<ScannerSnapshot> scanners = new List<ScannerSnapshot>((int)actualNames);
            for (int i = 0; i < actualNames; i++)
            {
                var scanner = bag.sdn[i];
                var connectionStatus = (CONNECTION_STATUS)scanner.ConnectionStatus;
                scanners.Add(new ScannerSnapshot(
                    scanner.name,
                    connectionStatus,
                    CheckForInternalUse && IsLockedForInternalUse(scanner.name)));
            }
            return scanners;
        }

        /// <summary>
        /// False when the handle cannot be obtained or the owner cannot be read; true only when the
        /// owner text equals the internal-use marker exactly.
        /// </summary>
        private static bool IsLockedForInternalUse(string scannerName)
        {
            uint syncDomainHandle = 0;
            if ((SPK_RC)ScanPackLib.spk_get_sync_domain(scannerName, ref syncDomainHandle) != SPK_RC.SPK_OPERATION_OK)
            {
                return false;
            }

            ScanPackLib.MessageBag msgBag = new ScanPackLib.MessageBag();
            return (SPK_RC)ScanPackLib.spk_get_lock_owner(syncDomainHandle, ref msgBag, 100) == SPK_RC.SPK_OPERATION_OK &&
                   INTERNAL_USE_OWNER.Equals(msgBag.Message);
        }

        /// <summary>
        /// Runs on the UI thread in three passes: add or update a row for each snapshot entry,
        /// remove rows whose controller is gone, then reselect the selected controller. The finally
        /// block accepts pending row changes.
        /// </summary>
        private void ApplyScannerSnapshot(List<ScannerSnapshot> scannerSnapshots, SPK_RC rc)
        {
            try
            {
                if (rc != SPK_RC.SPK_OPERATION_OK)
                {
                    FireLogEvent(this, new LogEventArgs($"Getting scanners list error:{ScanPackFailedMessage(rc)}", EventsMsgType.Error));
                    return;
                }

                foreach (var scanner in scannerSnapshots)
                {
                    var name = scanner.Name;
                    var dr = Scanners_Table.Rows.Find(name);
                    if (dr == null)
                    {
                        // New row: anything other than AVAILABLE is stored as the lower-case text
                        // "busy", and the icon shows available, held by us, or held by another.
                        var nr = Scanners_Table.NewRow();
                        var isLocalComputer = IsLocalComputer(name);
                        nr[DisplayNameColumnIndex] = isLocalComputer ? ConstructLocalEmulatorName(name) : name;
                        nr[HostNameColumnIndex] = name;
                        nr["Status"] = scanner.ConnectionStatus == CONNECTION_STATUS.AVAILABLE ? CONNECTION_STATUS.AVAILABLE.ToString().ToLower() : CONNECTION_STATUS.BUSY.ToString().ToLower();
                        nr["StatusImage"] = scanner.ConnectionStatus == CONNECTION_STATUS.AVAILABLE ? imgAvail : scanner.Name.ToLower() == DeviceLockedByMe.ToLower() ? imgBusy : imgBusyByOther;

                        // Local controllers get a ScannerInfo created with true as the second
                        // argument; CheckTheWebForEmulatorStatus then reports them as not foreign
                        // without a web request.
                        var scannerInfo = isLocalComputer ? new ScannerInfo(name, true) : new ScannerInfo(name);
                        nr[InfoColumnIndex] = scannerInfo;
                        // The callback runs later on the UI thread through BeginInvoke, after this
                        // method has added the row, and writes the probe result to both the row
                        // and the ScannerInfo.
                        scannerInfo.QueryWebTask = CheckTheWebForEmulatorStatus(scannerInfo, isLocalComputer, (x) =>
                        {
                            nr[IsForeignEmulatorIndex] = scannerInfo.IsForeignScannerEmulator = x;
                        });
                        Scanners_Table.Rows.Add(nr);

                        CheckLockState(nr, nr[HostNameColumnIndex].ToString(), scanner.ConnectionStatus, scanner.IsLockedForInternalUse);

                        // Our lost controller is back and free, so a non-manual Connect is queued
                        // with its name; the flag makes the lock reinitialize the controller.
                        if (name.ToLower() == DeviceWasLockedByMe.ToLower() && scanner.ConnectionStatus == CONNECTION_STATUS.AVAILABLE)
                        {
                            // the last scaner that this user conenct has reconnected, so let's reconnect...
                            ReconnectingAfterConnectionLost = true;
                            ThreadPool.QueueUserWorkItem(Connect,
                                new ConnectStateObject(name, false));
                        }
                    }
                    else
                    {
                        // Starts a new probe only when the controller is still unclassified, the
                        // last probe has finished and its retry time has passed; for example, a
                        // probe started at time t cannot be repeated before t + 5 s.
                        if (dr[InfoColumnIndex] is ScannerInfo scannerInfo)
                        {
                            if (!scannerInfo.IsForeignScannerEmulator.HasValue &&
                                    scannerInfo?.QueryWebTask?.IsCompleted == true &&
                                    DateTime.UtcNow >= scannerInfo.NextEmulatorQueryUtc)
                            {
                                var isLocalComputer = scannerInfo.IsLocalScannerEmulator == true;
                                scannerInfo.QueryWebTask = CheckTheWebForEmulatorStatus(scannerInfo, isLocalComputer, (x) =>
                                {
                                    dr[IsForeignEmulatorIndex] = scannerInfo.IsForeignScannerEmulator = x;
                                });
                            }
                        }

                        // Status text is compared by lower-case value so that icons and events
                        // change only on a real transition.
                        var connectionStatus = scanner.ConnectionStatus == CONNECTION_STATUS.AVAILABLE ? CONNECTION_STATUS.AVAILABLE.ToString().ToLower() : CONNECTION_STATUS.BUSY.ToString().ToLower();
                        if (dr["Status"].ToString().ToLower() != connectionStatus)
                        {
                            dr["Status"] = connectionStatus;
                            dr["StatusImage"] = scanner.ConnectionStatus == CONNECTION_STATUS.AVAILABLE ? imgAvail : scanner.Name.ToLower() == DeviceLockedByMe.ToLower() ? imgBusy : imgBusyByOther;

                            // Our controller reads as AVAILABLE again, which means our lock is
                            // gone: report a disconnect and the controller as offline, and
                            // remember the name for an automatic reconnect.
                            if (DeviceLockedByMe.Equals(scanner.Name) && scanner.ConnectionStatus == CONNECTION_STATUS.AVAILABLE)
                            {
                                FireConnectionStatusChanged(this, new ConnectionStatusChangedArgs(0, false, DeviceLockedByMe, TranslateControllerNameToEmulatorIfControllerIsRunningLocally(DeviceLockedByMe)));
                                FireOfflineScannerDetected(this, new OfflineScannerDetectedArgs(dr[HostNameColumnIndex].ToString()));
                                DeviceWasLockedByMe = DeviceLockedByMe;
                                DeviceLockedByMe = string.Empty;
                            }
                            // CheckLockState runs on every poll, changed or not, so the buttons
                            // follow unlockAllowed and the internal-use state.
                            CheckLockState(dr, dr[HostNameColumnIndex].ToString(), scanner.ConnectionStatus, scanner.IsLockedForInternalUse);
                        }
                        else
                        {
                            CheckLockState(dr, dr[HostNameColumnIndex].ToString(), scanner.ConnectionStatus, scanner.IsLockedForInternalUse);
                        }
                    }
                }

                //check for scanners that might be gone
                var drListForRemoval = new List<DataRow>();
                // Gone rows are collected first because removing rows while enumerating Rows would
                // break the loop.
                foreach (DataRow dr in Scanners_Table.Rows)
                {
                    if (!scannerSnapshots.Any(scanner => scanner.Name == dr[HostNameColumnIndex].ToString()))
                    {
                        drListForRemoval.Add(dr);
                    }
                }

                // its IS gone!
                drListForRemoval.ForEach(dr =>
                {
                    // check if it was connected scanner
                    if (dr[HostNameColumnIndex].ToString().ToLower() == DeviceLockedByMe.ToLower())
                    {
                        FireConnectionStatusChanged(this, new ConnectionStatusChangedArgs());
                        DeviceWasLockedByMe = DeviceLockedByMe;
                        DeviceLockedByMe = string.Empty;
                    }

                    // notify of offline scanner
                    FireOfflineScannerDetected(this, new OfflineScannerDetectedArgs(
                        dr[HostNameColumnIndex].ToString()));

                    Scanners_Table.Rows.Remove(dr);
                });

                drListForRemoval.Clear();

                // reselect the scanner
                if (!string.IsNullOrEmpty(scannerNameSelected))
                {
                    // Restores the selected row by host name after rows may have been added or
                    // removed.
                    var rows = dgvScanners.Rows.Cast<DataGridViewRow>().Where(
                        r => r.Cells[HostNameColumnIndex].Value.ToString().Equals(scannerNameSelected));
                    if (rows.Count() > 0)
                    {
                        rows.First().Selected = true;
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (ConstraintException) { }
            catch (Exception ex)
            {
                FireLogEvent(this, new LogEventArgs(String.Format("Error during datasource monitoring: {0}", ex.Message), EventsMsgType.Error));
            }
            finally
            {
                // AcceptChanges runs only if at least one row has a state other than Unchanged, so
                // quiet polls leave the table alone.
                bool isDataTableChanged = false;
                foreach (DataRow dr in Scanners_Table.Rows)
                {
                    isDataTableChanged = (dr.RowState != DataRowState.Unchanged);
                    if (isDataTableChanged)
                    {
                        break;
                    }
                }

                if (isDataTableChanged)
                {
                    Scanners_Table.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Logs the status code and accepts only the 2xx range; for example 204 passes and 301 does
        /// not.
        /// </summary>
        private bool IsHTTPStatusCodeOK(HttpStatusCode statusCode, string scannerName)
        {
            logger.Info($"{preamble(scannerName)} HttpStatusCode: {statusCode}");
            return (int)statusCode >= 200 && (int)statusCode < 300;
        }

        /// <summary>
        /// Log prefix, for example "CheckWeb [scanA]:".
        /// </summary>
        private string preamble(string scannerName)
        {
            return $"CheckWeb [{scannerName}]:";
        }

        /// <summary>
        /// Marshals the probe result to the UI thread, since the table rows are bound to the grid;
        /// a null callback is skipped.
        /// </summary>
        private void BeginInvokeCallback(Action<bool?> callback, bool? arg)
        {
            if (callback != null)
            {
                BeginInvoke((Action)(() => { callback(arg); }));
            }
            return;
        }

        /// <summary>
        /// Classifies a controller as foreign emulator or not. An existing result returns null with
        /// no callback; a local controller queues false and returns null. Otherwise it sets the
        /// next retry time and starts a task that asks the device's discovered address for
        /// /IsEmulator. If the device is not in lasers, no callback runs and the controller stays
        /// unclassified, to be tried again later.
        /// </summary>
        private Task CheckTheWebForEmulatorStatus(ScannerInfo scannerInfo, bool isLocalComputer, Action<bool?> callback)
        {
            Task task = null;

            if (scannerInfo?.IsForeignScannerEmulator.HasValue == true)
            {
                var result = scannerInfo.IsForeignScannerEmulator.Value;
                logger.Info($"{preamble(scannerInfo.ScannerName)} IsForeignEmulator: {result}");
                return null;
            }
            if (isLocalComputer)
            {
                logger.Info($"{preamble(scannerInfo.ScannerName)} IsLocalComputer: {isLocalComputer}");
                BeginInvokeCallback(callback, false);
                return task;
            }

            // The retry time is set before the task starts so that the poll does not start a
            // second probe while this one is running.
            scannerInfo.NextEmulatorQueryUtc = DateTime.UtcNow.AddMilliseconds(emulatorRetryDelayMilliseconds);
            task = Task.Run(() =>
            {
                ZeroConfDeviceInfo laserInfo = null;
                lock (lasers)
                {
                    lasers.TryGetValue(scannerInfo.ScannerName, out laserInfo);
                }
                if (laserInfo != null)
                {
                    var scannerControllerRequestUri = $"http://{laserInfo.IpAddressString}/IsEmulator";
                    var request = (HttpWebRequest)WebRequest.Create(scannerControllerRequestUri);
                    request.Timeout = emulatorRequestTimeoutMilliseconds;
                    request.ReadWriteTimeout = emulatorRequestTimeoutMilliseconds;
                    // Binds the request to the local interface address found during discovery;
                    // port 0 lets the system pick the source port.
                    request.ServicePoint.BindIPEndPointDelegate =
                        (servicePoint, remoteEndPoint, retryCount) =>
                        {
                            return new System.Net.IPEndPoint(laserInfo.OutgoingInterfaceIPv4Address, 0);
                        };

                    try
                    {
                        using (var response = request.GetResponse() as HttpWebResponse)
                        {
                            if (IsHTTPStatusCodeOK(response.StatusCode, scannerInfo.ScannerName))
                            {
                                using (var dataStream = response.GetResponseStream())
                                using (var reader = new StreamReader(dataStream, Encoding.GetEncoding("utf-8")))
                                {
                                    {
                                        bool isEmulator = false;
                                        // Reads lines until one contains Yes, ignoring case, which
                                        // means emulator, or until the stream ends, which means
                                        // not an emulator; the result is reported once.
                                        for (; ; )
                                        {
                                            var responseFromServer = reader.ReadLine();
                                            if (responseFromServer != null)
                                            {
                                                if (!FirmwareUpdateUtilities.Extensions.Extensions.Contains(responseFromServer, "Yes", new CultureInfo("en-US"), CompareOptions.OrdinalIgnoreCase))
                                                {
                                                    continue;
                                                }
                                                logger.Info($"{preamble(scannerInfo.ScannerName)} Gentlemen, we have a foreign emulator.");
                                                isEmulator = true;
                                            }
                                            break;
                                        };
                                        BeginInvokeCallback(callback, isEmulator);
                                    }
                                    reader.Close();
                                    response.Close();
                                }
                            }
                            else
                            {
                                logger.Info($"{preamble(scannerInfo.ScannerName)} NOT a foreign Emulator (via return code)");
                                BeginInvokeCallback(callback, false);
                            }
                        }
                    }
                    catch (WebException exception)
                    {
                        // A 404 means the device does not offer the endpoint, so it counts as a
                        // physical controller; every failure reports false.
                        var response = exception.Response as HttpWebResponse;
                        if (response?.StatusCode == HttpStatusCode.NotFound)
                        {
                            logger.Debug($"{preamble(scannerInfo.ScannerName)} /IsEmulator is not supported; treating scanner as physical.");
                        }
                        else
                        {
                            logger.Warn(exception, $"{preamble(scannerInfo.ScannerName)} Emulator classification request failed.");
                        }
                        BeginInvokeCallback(callback, false);
                    }
                    catch (Exception exception)
                    {
                        logger.Warn(exception, $"{preamble(scannerInfo.ScannerName)} Emulator classification failed.");
                        BeginInvokeCallback(callback, false);
                    }
                }
            });

            return task;
        }

        // prepares scanners data grid
        private DataTable CreateScannersTable()
        {
            // Column types decide the grid's column kinds: byte[] becomes image columns and the
            // ScannerInfo column holds the info object. The Name primary key gives Rows.Find and
            // rejects duplicates; any failure returns null.
            try
            {
                DataTable Scanners_Table = new DataTable();
                Scanners_Table.Columns.Add(DisplayNameColumnIndex, typeof(string));
                Scanners_Table.Columns.Add(HostNameColumnIndex, typeof(string));
                Scanners_Table.Columns.Add("Status", typeof(string));
                Scanners_Table.Columns.Add(InfoColumnIndex, typeof(ScannerInfo));
                Scanners_Table.Columns.Add("StatusImage", typeof(byte[]));
                Scanners_Table.Columns.Add("LockButton", typeof(byte[]));
                Scanners_Table.Columns.Add("UnlockButton", typeof(byte[]));
                Scanners_Table.Columns.Add(IsForeignEmulatorIndex, typeof(bool));

                Scanners_Table.DefaultView.Sort = "Name ASC";
                Scanners_Table.PrimaryKey = new DataColumn[] { Scanners_Table.Columns[HostNameColumnIndex] };

                return Scanners_Table;
            }
            catch { return null; }
        }

        #endregion

        #region Events firing

        /// <summary>
        /// Helpers that raise each event only when it has subscribers, on the calling thread.
        /// </summary>
        private void FireLogEvent(object source, LogEventArgs e)
        {
            if (LogEvent != null) LogEvent(source, e);
        }

        private void FireConnectionStatusChanged(object source, ConnectionStatusChangedArgs e)
        {
            // Any not-connected change clears the stored connected name and version, so
            // FetchCurrentConnectionInformation then returns null.
            if (!e.GetConnected())
            {
                versionNumberCurrentConnected = null;
                scannerNameCurrentConnected = string.Empty;
            }
            if (ConnectionStatusChanged != null) ConnectionStatusChanged(source, e);
        }

        private void FireOfflineScannerDetected(object source, OfflineScannerDetectedArgs e)
        {
            if (OfflineScannerDetected != null) OfflineScannerDetected(source, e);
        }

        private void FireScanControllerInfo(object source, ScanControllerInfoArgs e)
        {
            if (ScanControllerInfo != null) ScanControllerInfo(source, e);
        }

        private void FireJobCommandSend(object source, EvrariaScannerJobCommandEventArgs e)
        {
            if (JobCommandSend != null) JobCommandSend(source, e);
        }

        private void FireStartMonitoringWOLock(object source, EvrariaScannerMonitorWOLockEventArgs e)
        {
            if (StartMonitoringWOLock != null) StartMonitoringWOLock(source, e);
        }

        #endregion

        /// <summary>
        /// Saves the icon in icon format; returns null on failure, leaving that cell without an
        /// image.
        /// </summary>
        private byte[] ImageToByteArray(System.Drawing.Icon icon)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    icon.Save(ms);
                    return ms.ToArray();
                }
            }
            catch { return null; }
        }

        private void Error(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Converts the internal-use icon on first use if Init has not already done so.
        /// </summary>
        private byte[] InternalUseIcon { get { return imgInternalUse ?? (imgInternalUse = ImageToByteArray(Resources.InternalUse)); } }

        #region LOCK AND UNLOCK

        /// <summary>
        /// Sets the row's icons from status and ownership. AVAILABLE or UNKNOWN: lock enabled,
        /// unlock disabled, and only AVAILABLE changes the status image. BUSY: lock disabled; the
        /// status shows ours or another's, and unlock is enabled only for our row when allowed.
        /// Internal use overrides the status image and, when not locked, disables lock. Errors are
        /// swallowed.
        /// </summary>
        private void CheckLockState(DataRow dr, string name, ScanPackHelper.CONNECTION_STATUS connectionStatus, bool isLockedForInternalUse)
        {
            try
            {
                switch (connectionStatus)
                {
                    case CONNECTION_STATUS.UNKNOWN:
                    case CONNECTION_STATUS.AVAILABLE:    // Controller connected, no lock is present
                        {
                            dr["LockButton"] = imgLock;
                            dr["UnlockButton"] = imgUnlockDisable;
                            if (connectionStatus == CONNECTION_STATUS.AVAILABLE)
                            {
                                dr["StatusImage"] = imgAvail;
                            }

                            if (isLockedForInternalUse)
                            {
                                dr["LockButton"] = imgLockDisable;
                                dr["StatusImage"] = InternalUseIcon;
                            }
                        }
                        break;
                    case CONNECTION_STATUS.BUSY:
                        {
                            dr["LockButton"] = imgLockDisable;
                            dr["StatusImage"] = DeviceLockedByMe.ToLower() == name.ToLower() ? imgBusy : imgBusyByOther;
                            if (isLockedForInternalUse)
                                dr["StatusImage"] = InternalUseIcon;
                            if (DeviceLockedByMe.ToLower() == name.ToLower())
                            {
                                if (unlockAllowed)
                                {
                                    dr["UnlockButton"] = imgUnlock;
                                }
                                else
                                {
                                    dr["UnlockButton"] = imgUnlockNotAllowed;
                                }
                            }
                            else
                            {
                                dr["UnlockButton"] = imgUnlockDisable;
                            }
                        }
                        break;
                }
            }
            catch { }
        }

        #endregion

        #region Controller Managment

        /// <summary>
        /// Gathers details for one controller and publishes them. Library calls before the await
        /// run on the UI thread; firmware image lookup runs on a pool thread. After the await the
        /// control may be disposed, or the row removed by the poll, and both cases end the query.
        /// The result updates the row's ScannerInfo and is raised as a ScanControllerInfo event.
        /// </summary>
        private async Task GetScanControllerInfoAsync(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                if (!string.IsNullOrEmpty(previousGetScanControllerInfoName))
                {
                    if (string.Compare(previousGetScanControllerInfoName, name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return;
                    }
                }
                previousGetScanControllerInfoName = name;

                string info = string.Empty;
                uint sdn = 0;
                bool isConnectedScanner = string.Compare(name, DeviceLockedByMe, StringComparison.OrdinalIgnoreCase) == 0;
                SPK_RC rc = (SPK_RC)ScanPackLib.spk_get_sync_domain(name, ref sdn);
                if (rc == SPK_RC.SPK_OPERATION_OK)
                {
                    LaserDescription ld = new LaserDescription();
                    ScanPackLib.GetLaserDescription(sdn, out ld);
                    
                    ScanPackLib.Laser_Status_Record status = new ScanPackLib.Laser_Status_Record();
                    ScanPackLib.GetLaserStatus(sdn, ref status);

                    ScanPackLib.SyncDomainInformation info_sd = new ScanPackLib.SyncDomainInformation();
                    ScanPackLib.spk_get_sync_domain_info(sdn, ref info_sd);

                    uint statusCode = 0;
                    ScanPackLib.CheckScanner(name, ref statusCode);
                    // Status code in upper-case hex, for example 255 becomes 0xFF.
                    var hex_stat = "0x" + statusCode.ToString("X");

                    // Multi-line text for the row tooltip; tabs line up the values.
                    info = String.Format("Model:\t\t{0}\nSerial:\t\t{1}\nMessage:\t{2}\nPower:\t\t{3}\nIP Address:\t{4}\nStatus Code:\t{5}",
                        ld.Model, ld.SN, status.Message, status.Power, info_sd.m_LaserIpaddress, hex_stat);

                    ScanPackLib.MessageBag owner = new ScanPackLib.MessageBag();
                    uint length = 1024;
                    ScanPackLib.spk_get_lock_owner(sdn, ref owner, length);

                    var isEmulator = false;

                    var isLocalEmulator = false;
                    var isForeignEmulator = false;

                    string isEmulatedYesOrNo = "--";
                    string emulatorVersion = "--";

                    // The version lookup runs on a pool thread and is given the upgrade manager's
                    // ScanPack lock, so it does not overlap other library use through that
                    // manager.
                    var findImageVersions = await Task.Run(() => FirmwareUpdate.ViewModels.FirmwareUpgradeManager.Instance.GetVersionInfo(null, sdn, FirmwareUpdate.ViewModels.FirmwareUpgradeManager.Instance.ScanPackLock, true));
                    if (IsDisposed || Disposing)
                    {
                        return;
                    }
                    if (findImageVersions != null)
                    {
                        // Any image flagged as an emulator marks the controller emulated; it
                        // counts as local when hosted on this machine and as foreign otherwise.
                        var emulatorVI = findImageVersions.FirstOrDefault(x => x.IsScannerEmulator);
                        isEmulator = (emulatorVI != null);
                        isEmulatedYesOrNo = isEmulator ? "Yes" : "No";
                        if (isEmulator)
                        {
                            isLocalEmulator = IsLocalComputer(name);
                            isForeignEmulator = !isLocalEmulator;

                            emulatorVersion = emulatorVI.VersionCanonical;
                        }
                    }
                    if (isEmulator)
                    {
                        info += "\n(Emulated)";
                    }

                    string firmwareVersion = "Unknown";
                    bool firmwareVersionFromConnection = false;

                    // Firmware text from the connection is used only when the name matches the
                    // connected name and the version values exist; the upgrade note appears when
                    // the truncated current version is below the truncated target.
                    if (!string.IsNullOrEmpty(name) &&
                        name.Equals(scannerNameCurrentConnected))
                    {
                        if (versionNumberCurrentConnected?.Truncated != null)
                        {
                            if (!string.IsNullOrEmpty(versionNumberCurrentConnected?.UserDisplayInGridAsCurrentVersion))
                            {
                                firmwareVersion = ConstructFirmwareVersionString(
                                    versionNumberCurrentConnected.UserDisplayInGridAsCurrentVersion,
                                    versionNumberUpgradableTo,
                                    versionNumberUpgradableTo?.Truncated != null ? (versionNumberCurrentConnected.Truncated < versionNumberUpgradableTo.Truncated) : false);
                                firmwareVersionFromConnection = true;
                            }
                        }
                    }
                    // Otherwise the firmware text comes from the Linux system infrastructure
                    // image, compared in full with the upgradable version; without either source
                    // it stays Unknown.
                    if (!firmwareVersionFromConnection)
                    {
                        var siViewModel = findImageVersions?.FirstOrDefault(x => x.IsLinuxSystemInfrastructure);
                        if (siViewModel?.VersionNumberCanonical != null)
                        {
                            if (!string.IsNullOrEmpty(siViewModel?.VersionCanonical))
                            {
                                firmwareVersion = ConstructFirmwareVersionString(
                                    siViewModel.VersionCanonical,
                                    versionNumberUpgradableTo,
                                    versionNumberUpgradableTo != null ? (siViewModel.VersionNumberCanonical < versionNumberUpgradableTo) : false);
                            }
                        }
                    }

                    // The row is looked up again after the await because the poll may have removed
                    // it meanwhile.
                    var dr = Scanners_Table.Rows.Find(name);
                    if (dr == null)
                    {
                        FireLogEvent(this, new LogEventArgs(Resources.ScannerNotAvailable, EventsMsgType.Error));
                        return;
                    }

                    ScannerInfo si = dr[InfoColumnIndex] as ScannerInfo;
                    if (si != null)
                    {
                        si.ScannerInfoAsString = info;
                        si.IsLocalScannerEmulator = isLocalEmulator;
                        si.IsForeignScannerEmulator = isForeignEmulator;
                        if (isEmulator)
                        {
                            // Emulators get the emulator display name, which the event below also
                            // reports.
                            SetEmulatorDisplayName(dr);
                        }
                        InvalidateScannerRow(dr);
                    }

                    ScanControllerInfo sci = new ScanControllerInfo()
                    {
                        Name = dr[DisplayNameColumnIndex] as string,
                        Model = ld.Model,
                        SerialNo = ld.SN,
                        Message = status.Message,
                        Power = status.Power,
                        IPAddress = info_sd.m_LaserIpaddress,
                        StatusCode = hex_stat,
                        Owner = owner.Message,
                        FirmwareVersion = firmwareVersion,
                        EmulatedYesOrNo = isEmulatedYesOrNo,
                        EmulatorVersion = emulatorVersion,
                        HostName = dr[HostNameColumnIndex] as string
                    };
                    // An emulator we do not hold is reported as not locked, whatever owner the
                    // library returned.
                    if (isEmulator && !isConnectedScanner)
                    {
                        sci.Owner = NOT_LOCKED_OWNER;
                    }
                    FireScanControllerInfo(this, new ScanControllerInfoArgs(sci));
                }
                else
                {
                    FireLogEvent(this, new LogEventArgs("Error getting sync domain handle for " + name + "...", EventsMsgType.Error));
                    FireLogEvent(this, new LogEventArgs(ScanPackFailedMessage(rc), EventsMsgType.Error));
                }
            }
        }

        /// <summary>
        /// Finds the grid row bound to this DataRow and repaints it so that formatting and the
        /// tooltip pick up the new info.
        /// </summary>
        private void InvalidateScannerRow(DataRow dr)
        {
            foreach (DataGridViewRow dgvr in dgvScanners.Rows)
            {
                if ((dgvr.DataBoundItem as DataRowView)?.Row == dr)
                {
                    int idx = dgvr.Index;
                    if (idx >= 0)
                    {
                        dgvScanners.InvalidateRow(idx);
                        return;
                    }
                }
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Disposes the container's components, such as the context menu, before the base
            // control.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid (read-only, single selection, no row headers, fill-docked) and the
        /// context menu with its name header, job commands and monitor item; the formatting, state,
        /// binding and hover handlers are attached here, the rest in Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvScanners = new System.Windows.Forms.DataGridView();
            this.contextMenuStripScannerCommands = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemScannerName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.jobCommandsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemScannerCommandsStart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemScannerCommandsPause = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemScannerCommandsStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.monitorWoLockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvScanners)).BeginInit();
            this.contextMenuStripScannerCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvScanners
            // 
            this.dgvScanners.AllowUserToAddRows = false;
            this.dgvScanners.AllowUserToDeleteRows = false;
            this.dgvScanners.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvScanners.BackgroundColor = System.Drawing.Color.White;
            this.dgvScanners.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvScanners.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvScanners.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvScanners.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvScanners.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Gold;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvScanners.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvScanners.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvScanners.Location = new System.Drawing.Point(0, 0);
            this.dgvScanners.MultiSelect = false;
            this.dgvScanners.Name = "dgvScanners";
            this.dgvScanners.ReadOnly = true;
            this.dgvScanners.RowHeadersVisible = false;
            this.dgvScanners.RowHeadersWidth = 62;
            this.dgvScanners.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvScanners.Size = new System.Drawing.Size(243, 250);
            this.dgvScanners.TabIndex = 2;
            this.dgvScanners.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvScanners_CellFormatting);
            this.dgvScanners.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this.dgvScanners_CellStateChanged);
            this.dgvScanners.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvScanners_DataBindingComplete);
            this.dgvScanners.MouseHover += new System.EventHandler(this.dgvScanners_MouseHover);
            // 
            // contextMenuStripScannerCommands
            // 
            this.contextMenuStripScannerCommands.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripScannerCommands.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2,
            this.toolStripMenuItemScannerName,
            this.toolStripSeparator5,
            this.jobCommandsToolStripMenuItem,
            this.toolStripMenuItemScannerCommandsStart,
            this.toolStripMenuItemScannerCommandsPause,
            this.toolStripMenuItemScannerCommandsStop,
            this.toolStripSeparator1,
            this.monitorWoLockToolStripMenuItem});
            this.contextMenuStripScannerCommands.Name = "contextMenuStripScannerCommands";
            this.contextMenuStripScannerCommands.Size = new System.Drawing.Size(295, 250);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(291, 6);
            // 
            // toolStripMenuItemScannerName
            // 
            this.toolStripMenuItemScannerName.BackColor = System.Drawing.Color.Gray;
            this.toolStripMenuItemScannerName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripMenuItemScannerName.ForeColor = System.Drawing.Color.White;
            this.toolStripMenuItemScannerName.Name = "toolStripMenuItemScannerName";
            this.toolStripMenuItemScannerName.Size = new System.Drawing.Size(294, 38);
            this.toolStripMenuItemScannerName.Text = "Name";
            this.toolStripMenuItemScannerName.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(291, 6);
            // 
            // jobCommandsToolStripMenuItem
            // 
            this.jobCommandsToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.jobCommandsToolStripMenuItem.Enabled = false;
            this.jobCommandsToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jobCommandsToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.jobCommandsToolStripMenuItem.Name = "jobCommandsToolStripMenuItem";
            this.jobCommandsToolStripMenuItem.Size = new System.Drawing.Size(294, 38);
            this.jobCommandsToolStripMenuItem.Text = "Job Commands";
            // 
            // toolStripMenuItemScannerCommandsStart
            // 
            this.toolStripMenuItemScannerCommandsStart.BackColor = System.Drawing.Color.White;
            this.toolStripMenuItemScannerCommandsStart.Name = "toolStripMenuItemScannerCommandsStart";
            this.toolStripMenuItemScannerCommandsStart.Size = new System.Drawing.Size(294, 38);
            this.toolStripMenuItemScannerCommandsStart.Text = "Start";
            this.toolStripMenuItemScannerCommandsStart.Click += new System.EventHandler(this.toolStripMenuItemScannerCommandsStart_Click);
            // 
            // toolStripMenuItemScannerCommandsPause
            // 
            this.toolStripMenuItemScannerCommandsPause.BackColor = System.Drawing.Color.White;
            this.toolStripMenuItemScannerCommandsPause.Name = "toolStripMenuItemScannerCommandsPause";
            this.toolStripMenuItemScannerCommandsPause.Size = new System.Drawing.Size(294, 38);
            this.toolStripMenuItemScannerCommandsPause.Text = "Pause";
            this.toolStripMenuItemScannerCommandsPause.Click += new System.EventHandler(this.toolStripMenuItemScannerCommandsPause_Click);
            // 
            // toolStripMenuItemScannerCommandsStop
            // 
            this.toolStripMenuItemScannerCommandsStop.BackColor = System.Drawing.Color.White;
            this.toolStripMenuItemScannerCommandsStop.Name = "toolStripMenuItemScannerCommandsStop";
            this.toolStripMenuItemScannerCommandsStop.Size = new System.Drawing.Size(294, 38);
            this.toolStripMenuItemScannerCommandsStop.Text = "Stop";
            this.toolStripMenuItemScannerCommandsStop.Click += new System.EventHandler(this.toolStripMenuItemScannerCommandsStop_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(291, 6);
            // 
            // monitorWoLockToolStripMenuItem
            // 
            this.monitorWoLockToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.monitorWoLockToolStripMenuItem.Name = "monitorWoLockToolStripMenuItem";
            this.monitorWoLockToolStripMenuItem.Size = new System.Drawing.Size(294, 38);
            this.monitorWoLockToolStripMenuItem.Text = "Monitor w/o Lock";
            this.monitorWoLockToolStripMenuItem.Click += new System.EventHandler(this.monitorWoLockToolStripMenuItem_Click);
            // 
            // ScanControllers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvScanners);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ScanControllers";
            this.Size = new System.Drawing.Size(243, 250);
            ((System.ComponentModel.ISupportInitialize)(this.dgvScanners)).EndInit();
            this.contextMenuStripScannerCommands.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
