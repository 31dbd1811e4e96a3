/*
 * Polls the ScanPack library on a timer and shows each sync domain (laser controller) as a grid
 * row. A thread-pool wait on _stop times out every interval and posts a refresh onto the UI
 * thread. The refresh adds rows for unseen names to Scanners_Table and re-reads each row's status
 * word to choose a status value and icon. OnLoad binds the grid to that table, loads the icon
 * bytes and starts polling, so the table and images exist only after the control has loaded. Cell
 * clicks pause polling, lock, unlock or query a sync domain, record the locked name in
 * ScannerNameLocked, then resume polling. Results leave the control only through its events, and
 * ScanPackError also carries informational text with code 0.
 */
using ScanPackHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
 
namespace BelneDex
{
    public partial class LaserDiscoveryCtrl : UserControl
    {
        /// <summary>
        /// Name of the column holding the displayed controller name. The name filter searches this
        /// column, and clicking a cell in it raises EvrariaScannerSelected.
        /// </summary>
        private const string DisplayNameColumnIndex = "Controller";

        /// <summary>
        /// Holds the raw sync domain name. It is the table's primary key and is hidden in the grid.
        /// </summary>
        private const string scannersTableColumnNameName = "Name";
        private const string scannersTableColumnNameStatus = "Status";
        private const string scannersTableColumnNameStatusImage = "StatusImage";
        private const string scannersTableColumnNameStatusCode = "StatusCode";
        private const string scannersTableColumnNameScannerParticularities = "ScannerParticularities";
        private const string scannersTableColumnNameEmulatorWebRequest = "EmulatorWebRequest";
        private const string scannersTableColumnNameUnlockButton = "UnLockButton";
        private const string scannersTableColumnNameLockButton = "LockButton";

        /// <summary>
        /// Read only in OnLoad, so setting it after the control has loaded does not change whether
        /// the status code column is shown.
        /// </summary>
        public bool show_status_code;
        /// <summary>
        /// When false, clicks on the status image and status code cells do nothing.
        /// </summary>
        public bool enable_experiments;
        /// <summary>
        /// When true, each poll asks the library for the lock owner of controllers that have bit 0
        /// set but not bit 3. This costs two extra library calls per such row.
        /// </summary>
        public bool query_lock_owner;
        private byte[] imgAvail;
        private byte[] imgUnAvail;
        private byte[] imgBusy;
        private byte[] imgReadyToGo;

        /// <summary>
        /// Name of the row that was clicked last. It is set before any lock, unlock or query runs.
        /// </summary>
        private string ScannerNameSelected = String.Empty;
        /// <summary>
        /// Empty means this control holds no lock. A lock click is refused while it is non-empty,
        /// so at most one controller is locked through this control.
        /// </summary>
        private string ScannerNameLocked = String.Empty;
        private DataTable Scanners_Table = null;

        /// <summary>
        /// create a .net wait handle for threadpool.RegisterWaitForSingleObject
        /// </summary>
        private AutoResetEvent _stop = new AutoResetEvent(false);
        /// <summary>
        /// Used as the timeout of the registered wait, so it is also the period between poll
        /// refreshes.
        /// </summary>
        private const int checkIpglasersConfigurationInterval = 1000; // in ms

        /// <summary>
        /// making dictionary of EVRARIA Lasers and respective current LAN connection status, to be used in main thread
        /// where we call methods on UI components, like rows highlighting and status images
        /// </summary>
        private Dictionary<string, EvrariaLaserLANConnectionStatus> scannersLANStatus = new Dictionary<string, EvrariaLaserLANConnectionStatus>();
        /// <summary>
        /// Passed as the wait's state object so the callback can reach, and unregister, the
        /// RegisteredWaitHandle of its own registration.
        /// </summary>
        internal class TaskInfo
        {
            public RegisteredWaitHandle handle = null;
        }

        /// <summary>
        /// Returns the dictionary of scanner/controller names and respective status
        /// </summary>
        public SortedDictionary<string, string> ScannerList
        {
            get
            {
                // The result is keyed and sorted by sync domain name. The Name primary key keeps
                // Add from meeting a duplicate.
                SortedDictionary<string, string> _rv = new SortedDictionary<string, string>();
                // Scanners_Table is created in OnLoad, so this getter needs the control to have
                // loaded first.
                foreach (DataRow dr in Scanners_Table.Rows)
                {
                    string _name = dr[scannersTableColumnNameName].ToString();
                    uint __h = 0;
                    // Each call queries the library again rather than reading the table, so values
                    // can differ from what the grid shows.
                    ScanPackLib.CheckScanner(_name, ref __h);
                    // The status word is stored as a decimal string, e.g. 65545 rather than the
                    // grid's hexadecimal 0x00010009.
                    _rv.Add(_name, __h.ToString());
                }
                return _rv;
            }
        }

        /// <summary>
        /// fires an event when user clicked the name cell of a particular EVRARIA Laser in data grid view
        /// </summary>
        public event EventHandler EvrariaScannerSelected;
        protected virtual void OnEvrariaScannerSelected(EvrariaScannerSelectedEventArgs e)
        {
            if (EvrariaScannerSelected != null)
            {
                EvrariaScannerSelected(this, e);
            }
        }

        /// <summary>
        /// fires when user locked the scanner
        /// </summary>
        public event EventHandler EvrariaScannerLocked;
        protected virtual void OnEvrariaScannerLocked(EvrariaScannerLockedEventArgs e)
        {
            if (EvrariaScannerLocked != null)
            {
                EvrariaScannerLocked(this, e);
            };
        }

        /// <summary>
        /// fires when user unlocked the scanner
        /// </summary>
        public event EventHandler EvrariaScannerUnLocked;
        protected virtual void OnEvrariaScannerUnLocked(EvrariaScannerUnLockedEventArgs e)
        {
            if (EvrariaScannerUnLocked != null)
            {
                EvrariaScannerUnLocked(this, e);
            }
        }

        /// <summary>
        /// Fires when ScanPack returns a fail after calling an API
        /// </summary>
        public event EventHandler ScanPackError;
        protected virtual void OnScanPackError(EvrariaScannerScanPackErrorEventArgs e)
        {
            // The handler is copied to a local before the null test, then invoked through that
            // copy.
            EventHandler handler = (EventHandler)ScanPackError;
            if (null != handler)
                handler(this, e);
        }

        /// <summary>
        /// finds whether first user selection happened already.
        /// </summary>
        private volatile bool firstSelectionByUser = false;

        private volatile bool allowUserToClickButtons = true;

        //******************************************* Constructors ********************************
        /// <summary>
        /// a parameterless constructor
        /// </summary>
        public LaserDiscoveryCtrl()
        {
            InitializeComponent();

            // Hooked in the constructor, before OnLoad sets DataSource, so the very first binding
            // already clears the selection.
            this.dgvScanners.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(dgvScanners_DataBindingComplete);
        }

        public void SetCulture(System.Globalization.CultureInfo cultureInfo)
        {
            // Affects display names built after this call, through ConstructLocalEmulatorName.
            // Names already in the table keep the text they were given.
            Resources.NonFormResources.ResourcesEVRARIALaserDiscoveryCtrl.Culture = cultureInfo;
        }

        /// <summary>
        /// gives the embedded resource path of the images
        /// </summary>
        /// <returns></returns>
        public string GetEmbeddedResourcePath()
        {
            // Prefix joined with a file name to form a manifest resource name, e.g. the prefix
            // plus "Lock.png".
            return "BelneDex.Resources.";
        }

        /// <summary>
        /// this event fires when data binding happens for datagrid view. We want to deselect any selected cell within grid
        /// </summary>
        private void dgvScanners_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Until the first cell click, every rebinding clears the selection and current cell so
            // no row looks preselected. After that click, the user's selection is left alone.
            if (!firstSelectionByUser)
            {
                this.dgvScanners.ClearSelection();
                this.dgvScanners.CurrentCell = null;
            }
        }

        /// <summary>
        /// has to be done here as Main form encounters index out of bound exception
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Icons are loaded once and cached as bytes; byte arrays are the type of the
            // StatusImage column. A failed load leaves the field null, and rows given that status
            // show no image.
            imgAvail = ImageToByteArray("AvailableToAnyApp.ico", System.Drawing.Imaging.ImageFormat.Icon);
            imgUnAvail = ImageToByteArray("UnAvailable.ico", System.Drawing.Imaging.ImageFormat.Icon);
            imgBusy = ImageToByteArray("LockedByAnotherApp.png", System.Drawing.Imaging.ImageFormat.Png);
            imgReadyToGo = ImageToByteArray("LockedByThisApp.ico", System.Drawing.Imaging.ImageFormat.Icon);

            // Creating the table only when it is missing means a reload keeps the rows already
            // discovered.
            if (Scanners_Table == null)
            {
                Scanners_Table = CreateScannersTable();
            }

            dgvScanners.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Grid columns are generated from the table, so the visibility and header changes
            // below are possible only after DataSource is set. The null checks guard against a
            // missing column.
            dgvScanners.AutoGenerateColumns = true;
            dgvScanners.DataSource = Scanners_Table;

            if (dgvScanners.Columns[scannersTableColumnNameName] != null) dgvScanners.Columns[scannersTableColumnNameName].Visible = false;
            if (dgvScanners.Columns[scannersTableColumnNameStatus] != null) dgvScanners.Columns[scannersTableColumnNameStatus].Visible = false;

            if (dgvScanners.Columns[scannersTableColumnNameStatusImage] != null) dgvScanners.Columns[scannersTableColumnNameStatusImage].HeaderText = scannersTableColumnNameStatus;
            if (dgvScanners.Columns[scannersTableColumnNameStatusCode] != null) dgvScanners.Columns[scannersTableColumnNameStatusCode].Visible = show_status_code;
            if (dgvScanners.Columns[scannersTableColumnNameScannerParticularities] != null) dgvScanners.Columns[scannersTableColumnNameScannerParticularities].Visible = false;
            if (dgvScanners.Columns[scannersTableColumnNameEmulatorWebRequest] != null) dgvScanners.Columns[scannersTableColumnNameEmulatorWebRequest].Visible = false;

            // Add a Button column
            DataGridViewImageColumn btnlock = new DataGridViewImageColumn();
            // A missing or unreadable resource is swallowed here, and the column keeps its default
            // image.
            try { btnlock.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetEmbeddedResourcePath() + "Lock.png")); } 
            catch (Exception) { }
            // The button columns are unbound, so each is added after the bound columns and appears
            // to their right.
            dgvScanners.Columns.Add(btnlock);
            btnlock.HeaderText = "Lock";
            btnlock.Name = scannersTableColumnNameLockButton;

            DataGridViewImageColumn btnUnlock = new DataGridViewImageColumn();
            try { btnUnlock.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetEmbeddedResourcePath() + "Unlock.png")); }
            catch { }
            dgvScanners.Columns.Add(btnUnlock);
            btnUnlock.Name = scannersTableColumnNameUnlockButton;
            btnUnlock.HeaderText = "UnLock";

            dgvScanners.RowsDefaultCellStyle.BackColor = Color.White;
            dgvScanners.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;

            // Both handlers are attached here, after the table exists, since both read
            // Scanners_Table.
            this.dgvScanners.CellContentClick += new DataGridViewCellEventHandler(dgvScanners_CellContentClick);
            txtFilterByName.TextChanged += new EventHandler(txtFilterByName_TextChanged);

            // Polling starts only once the table and icons are ready, because every refresh writes
            // into them.
            StartStopEvrariaLasersDiscoveryMonitor(true);
        }

        private void txtFilterByName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Single quotes are doubled so the text stays inside the RowFilter string literal,
                // e.g. lab's gives Controller LIKE '%lab''s%'. Empty text gives '%%', which
                // matches every non-null display name.
                string __filterVal = txtFilterByName.Text.Trim().Replace("'", "''");
                // If the DataView rejects the expression, the exception is swallowed and the
                // previous filter stays in effect.
                Scanners_Table.DefaultView.RowFilter = String.Format("{0} LIKE '%{1}%'", DisplayNameColumnIndex, __filterVal);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// creates a dictionary of bool EVRARIA laser flags int values and their Log2Bit positions
        /// </summary>
        public Dictionary<uint, string> Flags = new Dictionary<uint, string>()
        {
            {0, "SYNC_DOMAIN" },
            {1, "MESSAGE_SOCKET" },
            {2, "STATUS_SOCKET" },
            {3, "COMMAND_SOCKET"},
            {4, "STATUS_THREAD" },
            {5, "COMMAND_THREAD"},
            {6, "OUTPUT_PENDING"},
            {7, "DYING/ZOMBIE"},
            {8, "SPK_UNLOCKED"},
            {9, "SPK_LOCKED" },
            {12, "LIB_REGISTERED"},
            {13, "LIB_INITIALIZED" },
            {14, "LIB_CAL_LOADED"},
            {15, "LIB_OFFLINE"},
            {16, "NET_UNLOCKED"},
            {17, "NET_LOCKED" }
        };

        /// <summary>
        /// to be shown in Error Dialog for particular SPK Call error
        /// </summary>
        /// <param name="flags"></param>
        /// <param name="log_map"></param>
        /// <returns></returns>
        public string decode(uint flags, Dictionary<uint, string> log_map)
        {
            // Every set bit whose position is a key in log_map adds that name plus ", ". For
            // example, flags 0x9 (bits 0 and 3) gives "(SYNC_DOMAIN, COMMAND_SOCKET, )".
            string _rv_s = "";
            bool unknown = false;
            // All 32 bit positions are tested. Positions that are not keys in the map, such as 10,
            // 11 or 18 to 31, do not add a name.
            for (uint i = 0; i < 32;i++)
            {
                if ((flags & 1 << (int)i) != 0)
                {
                    if (log_map.ContainsKey(i))
                    {
                        _rv_s += log_map[i] + ", ";
                    }
                    else
                        unknown = true;
                }
            }
            // Any unmapped set bit adds one " UNDEFINED" marker, however many such bits there are.
            // For example, 0x401 gives "(SYNC_DOMAIN,  UNDEFINED)".
            if (unknown)
            {
                _rv_s += " UNDEFINED";
            }

            return "(" + _rv_s + ")";
        }

        /// <summary>
        /// code behind cell clicked data grid view
        /// </summary>
        private void dgvScanners_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // After the first click, DataBindingComplete stops clearing the grid selection.
            if (!firstSelectionByUser)
                firstSelectionByUser = true;

            // if a previous task is not yet done, don't allow to execute new job
            if (!allowUserToClickButtons)
                return;

            // Polling is paused for the whole click and re-registered at the end, so the first
            // refresh after a click comes one interval later.
            this.StartStopEvrariaLasersDiscoveryMonitor(false);         // start/stop  laser discovery

            // Header clicks have a negative row index. They skip all actions and leave the click
            // guard open, but still pause and restart polling.
            if (e.RowIndex >= 0)
            {
                allowUserToClickButtons = false;
                // Reads the hidden Name cell, the primary key, rather than the display name, which
                // may have been rewritten for a local emulator.
                ScannerNameSelected = this.dgvScanners.Rows[e.RowIndex].Cells[scannersTableColumnNameName].Value.ToString();

                string _clickedColumn = this.dgvScanners.Columns[e.ColumnIndex].Name;
                if (_clickedColumn == scannersTableColumnNameLockButton)
                {
                    if (String.IsNullOrEmpty(ScannerNameLocked))
                    {
                        SPK_RC rc;
                        uint _handle = 0;

                        // On success the sync domain is locked and _handle holds its handle, which
                        // is handed to subscribers with the sync domain info.
                        if ((rc = GetSyncDomainAndConnect(ScannerNameSelected, out _handle)) == SPK_RC.SPK_OPERATION_OK)
                        {
                            ScanPackLib.SyncDomainInformation nfo = new ScanPackLib.SyncDomainInformation();
                            rc = (SPK_RC)ScanPackLib.spk_get_sync_domain_info(_handle, ref nfo);
                            if (rc != SPK_RC.SPK_OPERATION_OK)
                                OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(ScannerNameSelected, (uint)rc));
                            else
                            {
                                OnEvrariaScannerLocked(new EvrariaScannerLockedEventArgs(ScannerNameSelected, _handle, nfo));
                                // Recorded only after the info call succeeds and the Locked event
                                // has been raised.
                                ScannerNameLocked = ScannerNameSelected;
                            }
                        }
                        else
                        {
                            OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(ScannerNameSelected, (uint)rc));
                        }
                    }
                    else
                        OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(ScannerNameSelected + ": Another scanner is already locked.", 0));
                }
                else if (_clickedColumn == scannersTableColumnNameUnlockButton) // try to unlock and notify to disable selection
                {
                    SPK_RC rc;
                    // Returns SPK_NOT_LOCKED without calling the library when bit 0 of the
                    // scanner's status word is clear. ScannerNameLocked is then kept.
                    if ((rc = DisconnectAndCloseSyncDomain(ScannerNameSelected)) == SPK_RC.SPK_OPERATION_OK)
                    {
                        OnEvrariaScannerUnLocked(new EvrariaScannerUnLockedEventArgs(ScannerNameSelected));
                        ScannerNameLocked = string.Empty;
                    }
                    else
                    {
                        OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(ScannerNameSelected, (uint)rc));
                    }
                }
                else if (_clickedColumn == DisplayNameColumnIndex)
                {

                    // Rows.Find works because Name is the primary key. A null row yields null
                    // particularities in the event.
                    DataRow dr = Scanners_Table.Rows.Find(ScannerNameSelected);
                    ScannerParticularities _p = dr != null ? dr[scannersTableColumnNameScannerParticularities] as ScannerParticularities : null;
                    OnEvrariaScannerSelected(new EvrariaScannerSelectedEventArgs(ScannerNameSelected, _p));
                }
                else if (_clickedColumn == scannersTableColumnNameStatusImage)
                {
                    if (enable_experiments)
                    {
                        uint _cc = 0;
                        ScanPackLib.CheckScanner(ScannerNameSelected, ref _cc);
                        // what's the status code?
                        string _statusMsg = "";
                        uint _scanner_handle = 0;
                        // Diagnostic path: each outcome is reported through ScanPackError. Success
                        // messages carry code 0 so subscribers can tell them from library
                        // failures.
                        SPK_RC rc = (SPK_RC)ScanPackLib.spk_get_sync_domain(ScannerNameSelected, ref _scanner_handle);
                        if (rc != SPK_RC.SPK_OPERATION_OK)
                        {
                            OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(ScannerNameSelected, (uint)rc));
                        }
                        else
                        {
                            _statusMsg = (ScannerNameSelected + " is connected with SyncDomain handle: " + _scanner_handle.ToString());
                            OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(_statusMsg, 0));

                            // who is the current lock holder?
                            ScanPackLib.MessageBag bag_of_msg = new ScanPackLib.MessageBag();
                            // Passed as the message buffer length to spk_get_lock_owner.
                            uint msg_len = 1024;
                            rc = (SPK_RC)ScanPackLib.spk_get_lock_owner(_scanner_handle, ref bag_of_msg, msg_len);
                            if (rc != SPK_RC.SPK_OPERATION_OK)
                            {
                                OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(ScannerNameSelected, (uint)rc));
                            }
                            else
                            {
                                _statusMsg = ScannerNameSelected + " is locked by: " + bag_of_msg.Message;
                                OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(_statusMsg, 0));
                            }
                        }
                    }
                }
                else if (_clickedColumn == scannersTableColumnNameStatusCode)
                {
                    if (enable_experiments)
                    { 
                        uint _cc = 0;
                        ScanPackLib.CheckScanner(ScannerNameSelected, ref _cc); 
                        // Renders the status word with the Flags names. For example, word 0x9
                        // reports "name status: (SYNC_DOMAIN, COMMAND_SOCKET, )".
                        string _statusMsg = ScannerNameSelected + " status: " + decode(_cc, Flags);
                        OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(_statusMsg, 0));
                    }
                }
            }

            // Restart registers a fresh wait, so the next refresh comes one interval after the
            // click was handled.
            this.StartStopEvrariaLasersDiscoveryMonitor(true);      // start/stop  laser discovery
        }//end of function

        /// <summary>
        /// This function discovers laser controllers/peripherals starting a polling as popping out the controller list dialog
        /// </summary>
        /// <param name="start">True if start laser discovery thread</param>
        public void StartStopEvrariaLasersDiscoveryMonitor(bool start)
        {
            // Only used when starting. A stop just signals _stop, which wakes the current
            // registration's callback with timedOut false so it unregisters itself.
            TaskInfo _taskInfo = new TaskInfo();
            if (!start)
            {
                _stop.Set();
                return;
            }
            // The event must be unsignaled before registering, or the new wait would fire at once
            // as signaled and unregister without polling.
            _stop.Reset();
            // With executeOnlyOnce false, the callback runs on every timeout until the handle is
            // unregistered. The handle is stored in TaskInfo after registration, which is why the
            // callback tests it for null.
            _taskInfo.handle = ThreadPool.RegisterWaitForSingleObject(_stop, PollingThread, _taskInfo, checkIpglasersConfigurationInterval, false);
        }

        EvrariaLaserLANConnectionStatus decode(uint stat)
        {
            // Only bits 16 and 17 count, named NET_UNLOCKED and NET_LOCKED in Flags. For example,
            // 0x00010009 gives 1, which is AVAILABLE, and 0x00020000 gives 2, which is BUSY.
            uint lan_flags = ((stat >> 16) & 3);
            if (lan_flags == 0)
                return EvrariaLaserLANConnectionStatus.UNAVAILABLE;
            else if (lan_flags == 1)
                return EvrariaLaserLANConnectionStatus.AVAILABLE;
            else if (lan_flags == 2)
                return EvrariaLaserLANConnectionStatus.BUSY;
            // Value 3 (both bits set) falls through to UNAVAILABLE.
            return EvrariaLaserLANConnectionStatus.UNAVAILABLE;
        }

        public byte[] icon_get(EvrariaLaserLANConnectionStatus s)
        {
            // Returns the cached icon bytes, which are null if loading failed in OnLoad. Any other
            // status value also gives null.
            switch (s) {
                case EvrariaLaserLANConnectionStatus.UNAVAILABLE: return imgUnAvail;
                case EvrariaLaserLANConnectionStatus.AVAILABLE: return imgAvail;
                case EvrariaLaserLANConnectionStatus.BUSY: return imgBusy;
                case EvrariaLaserLANConnectionStatus.READY: return imgReadyToGo;
                default: return null;
        }
        }
        /// <summary>
        /// polling thread method triggered by threadpool evraria laser discovery wait handler
        /// </summary>
        protected virtual void PollingThread(Object state, bool timedOut)
        {
            try
            {
                TaskInfo taskInfo = (TaskInfo)state;

                // The thread was signaled; dispose RegisteredWaitHandle to release memory if unregistered succeeded
                if (!timedOut && taskInfo.handle != null)
                    taskInfo.handle.Unregister(null);

                // A timeout is one poll tick. A signal only unregisters and posts no refresh.
                if (timedOut)
                {
                    // The refresh is queued to the UI thread because it edits the bound table and
                    // grid. The pool thread returns at once. If the control is gone, BeginInvoke
                    // throws and the outer catch ends this tick.
                    this.dgvScanners.BeginInvoke((MethodInvoker)(() => {

                        bool dt_insert = false;
                        try
                        {
                            /* get sync domain list*/

                            ScanPackLib.SyncDomainNamesBag bag_of_sd_names = new ScanPackLib.SyncDomainNamesBag();
                            // Capacity of the name bag passed to the library. _used_ receives how
                            // many entries were filled, and only that many are read.
                            uint _used_ = 0;
                            SPK_RC rc = (SPK_RC)ScanPackLib.spk_get_sync_domain_names(ref bag_of_sd_names, ScanPackLib.SyncDomainNamesBag.Size, ref _used_);
                            if (rc != SPK_RC.SPK_OPERATION_OK)
                            {
                                OnScanPackError(new EvrariaScannerScanPackErrorEventArgs("spk_get_sync_domain_names", (uint)rc));
                                // Returning still runs the finally block, so the click guard
                                // reopens even when the name list cannot be read.
                                return;
                            }

                            for (int i = 0; i < _used_; i++)
                            {
                                string sdn = bag_of_sd_names.sdn[i].name;

                                // insert
                                if (Scanners_Table.Rows.Find(sdn) == null)
                                {
                                    var dr_new = Scanners_Table.NewRow();
                                    dr_new[scannersTableColumnNameName] = sdn;

                                    // A name matching this computer gets an emulator display name
                                    // and particularities built with true.
                                    bool local = IsLocalComputer(sdn);
                                    string dispName = local ? ConstructLocalEmulatorName(sdn) : sdn;

                                    dr_new[DisplayNameColumnIndex] = dispName;
                                    dr_new[scannersTableColumnNameScannerParticularities] = local ? new ScannerParticularities(true) : new ScannerParticularities();
                                    Scanners_Table.Rows.Add(dr_new);
                                    dt_insert = true;
                                }
                            }
                            if (dt_insert)
                            {
                                // New rows are accepted at once so the status updates below start
                                // from an unchanged row state.
                                Scanners_Table.AcceptChanges();
                                dt_insert = false;
                            }

                            /* iterate laser controller list now */
                            foreach (DataRow dr in Scanners_Table.Rows)
                            {
                                string name = dr[scannersTableColumnNameName].ToString();
                                uint _cc = 0;
                                ScanPackLib.CheckScanner(name, ref _cc);

                                EvrariaLaserLANConnectionStatus stts = decode(_cc);
                                // Eight hexadecimal digits, e.g. 0x00010009. This string is also
                                // the change detector used below.
                                string _controllerStatus = "0x" + _cc.ToString("X8");
                                // Bit 0 (SYNC_DOMAIN in Flags) set means the sync domain is held.
                                // Bit 3 (COMMAND_SOCKET) overrides the LAN status with READY. For
                                // example, 0x00010009 decodes to AVAILABLE and then becomes READY.
                                if ((_cc & (1 << 0)) != 0)
                                {
                                    if ((_cc & (1 << 3)) != 0)
                                    {
                                        stts = EvrariaLaserLANConnectionStatus.READY;
                                    }
                                    else if (query_lock_owner)
                                    {
                                        uint handle = 0;

                                        if ((rc = (SPK_RC)ScanPackLib.spk_get_sync_domain(name, ref handle)) == SPK_RC.SPK_OPERATION_OK)
                                        {
                                            ScanPackLib.MessageBag msg_holder = new ScanPackLib.MessageBag();
                                            if ((rc = (SPK_RC)ScanPackLib.spk_get_lock_owner(handle, ref msg_holder, 1024)) == SPK_RC.SPK_OPERATION_OK)
                                            {
                                                // Exact text compare: only this message gives
                                                // AVAILABLE, and any other owner text gives BUSY.
                                                // Failed calls keep the decoded status.
                                                stts = msg_holder.Message == "System Not Locked" ? EvrariaLaserLANConnectionStatus.AVAILABLE : EvrariaLaserLANConnectionStatus.BUSY;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // When the controller this control locked reports bit 0 clear,
                                    // the lock is released and ScannerNameLocked is cleared,
                                    // whatever the release call returns.
                                    if(ScannerNameLocked == name)
                                    { 
                                        if ((rc = DisconnectAndCloseSyncDomain(name)) == SPK_RC.SPK_OPERATION_OK)
                                        {
                                            OnEvrariaScannerUnLocked(new EvrariaScannerUnLockedEventArgs(name));
                                        }
                                        else
                                        {
                                            OnScanPackError(new EvrariaScannerScanPackErrorEventArgs(name, (uint)rc));
                                        }
                                        ScannerNameLocked = string.Empty;
                                    }
                                }
                                // update the row only if its status code changed
                                string existing = dr[scannersTableColumnNameStatusCode].ToString();
                                if (existing != _controllerStatus)
                                {
                                    dr[scannersTableColumnNameStatusCode] = _controllerStatus;
                                    // Stored lowercased, e.g. READY becomes "ready".
                                    dr[scannersTableColumnNameStatus] = stts.ToString().ToLower();
                                    dr[scannersTableColumnNameStatusImage] = icon_get(stts);

                                    dt_insert = true;
                                }
                            }//end of for

                            if (dt_insert)
                            {
                                Scanners_Table.AcceptChanges();
                            }
                        }
                        catch (ObjectDisposedException) { }
                        catch (Exception) { }
                        finally
                        {
                            // Commits edits left pending when an exception ended the loop early.
                            // It then reopens the click guard on every path, including failures.
                            if (dt_insert) 
                            { 
                                Scanners_Table.AcceptChanges(); 
                                dt_insert = false; 
                            }
                            allowUserToClickButtons = true;
                        }
                    }));// end of begin invoke main form loop
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception) { }
        }// end of function

        public void DisconnectAndClose(string name)
        {
            // The return code is ignored and no event is raised. The locked name is cleared even
            // when release fails.
            DisconnectAndCloseSyncDomain(name);
            ScannerNameLocked = string.Empty;
        }

        /// <summary>
        /// USE to release handle from other applications
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        public SPK_RC DisconnectAndCloseSyncDomain(string _name)
        {
            uint _cc = 0;
            ScanPackLib.CheckScanner(_name, ref _cc);
            // Bit 0 clear means there is no held sync domain to release, so the library is not
            // called.
            if ((_cc & (1 << 0)) == 0)
                return SPK_RC.SPK_NOT_LOCKED;
            SPK_RC rc;
            uint _handle = 0;
            if ((rc = (SPK_RC)ScanPackLib.spk_get_sync_domain(_name, ref _handle)) == SPK_RC.SPK_OPERATION_OK)
            {
                // Unlock and close both run. An unlock failure code takes priority over the close
                // result, so a failed close is reported only when the unlock succeeded.
                SPK_RC unlockRC = (SPK_RC)ScanPackLib.spk_unlock_sync_domain(_handle);                    
                SPK_RC closeRC = (SPK_RC)ScanPackLib.spk_close_sync_domain(_handle);
                rc = unlockRC != SPK_RC.SPK_OPERATION_OK ? unlockRC : closeRC;
            }
            return rc;
        }

        /// <summary>
        /// find sync domain by its name and lock it
        /// </summary>
        private SPK_RC GetSyncDomainAndConnect(string host_name, out uint _handle)
        {
            uint h = 0;
            // The return code starts as enum value 0. Every exit either returns a library code,
            // success, or SPK_SHUTDOWN for an exception.
            SPK_RC _rc = 0;

            try
            {
                _rc = (SPK_RC)ScanPackLib.spk_get_sync_domain(host_name, ref h);
                if (_rc != SPK_RC.SPK_OPERATION_OK)
                {
                    return _rc;
                }
                // A lock failure returns its code, but the finally block still hands out the
                // handle already obtained.
                _rc = (SPK_RC)ScanPackLib.spk_lock_sync_domain(h);
                if (_rc != SPK_RC.SPK_OPERATION_OK)
                {
                    return _rc;
                }
                return SPK_RC.SPK_OPERATION_OK;
            }

            catch (Exception)
            {                
                return SPK_RC.SPK_SHUTDOWN;
            }
            finally
            {
                // Runs on every path, including exceptions, so the out handle is 0 or the value
                // the get call wrote.
                _handle = h;
            }
        }
        /// <summary>
        /// gives icon images in bytes from embedded resource
        /// </summary>
        /// <param name="key">key to get image from embedded resource</param>
        /// <param name="_format">file format like icon, jpg..</param>
        /// <returns></returns>
        protected virtual byte[] ImageToByteArray(string key, System.Drawing.Imaging.ImageFormat _format)
        {
            try
            {
                byte[] imageBytes = null;
                // Icons go through Icon.Save, which keeps the icon format. Other formats are
                // re-encoded with Image.Save in the requested format.
                if (_format.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                {
                    string assemblyPath = GetEmbeddedResourcePath();
                    Icon _icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyPath + key));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        _icon.Save(ms);
                        imageBytes = ms.ToArray();
                    }
                }
                else
                {
                    Image _img = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(GetEmbeddedResourcePath() + key));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        _img.Save(ms, _format);
                        imageBytes = ms.ToArray();
                    }
                }
                return imageBytes;
            }
            catch { return null; }
        }
        /// <summary>
        /// data table creator which contains lasers, their availability status, name, hostname, status
        /// </summary>
        /// <returns>returns the datatable</returns>
        protected virtual DataTable CreateScannersTable()
        {
            try
            {
                DataTable Scanners_Table = new DataTable();
                Scanners_Table.Columns.Add(DisplayNameColumnIndex, typeof(string));
                Scanners_Table.Columns.Add(scannersTableColumnNameName, typeof(string));
                Scanners_Table.Columns.Add(scannersTableColumnNameStatus, typeof(string));
                Scanners_Table.Columns.Add(scannersTableColumnNameStatusImage, typeof(byte[]));
                Scanners_Table.Columns.Add(scannersTableColumnNameStatusCode, typeof(string));
                Scanners_Table.Columns.Add(scannersTableColumnNameScannerParticularities, typeof(ScannerParticularities));
                Scanners_Table.Columns.Add(scannersTableColumnNameEmulatorWebRequest, typeof(WebClientAction));
                // The view is sorted by the raw name. The primary key on Name makes Rows.Find
                // possible and rejects duplicate names.
                Scanners_Table.DefaultView.Sort = "Name ASC";
                Scanners_Table.PrimaryKey = new DataColumn[1] { Scanners_Table.Columns[scannersTableColumnNameName] };

                return Scanners_Table;
            }
            catch { return null; }
        }

        private string ScanPackFailedMessage(SPK_RC rc)
        {
            // {0} formats the enum by its member name, or by its number when the value is not a
            // defined member.
            return String.Format("ScanPack failed with error code: {0}", rc);
        }

        /// <summary>
        /// This method needs to be invoked before getting bunch of scanner data. non-null means success
        /// </summary>
        /// <param name="ScannerHandle"></param>
        /// <returns></returns>
        public bool? IsEmulator(uint ScannerHandle)
        {
            // null means the version query failed or returned no entries. false means the entries
            // were read and none matched. true means one description contains the phrase.
            bool? rv = null;

            try
            {
                // Capacity passed to the library. v_info_created tells how many entries were
                // filled, and only those are examined.
                const uint v_info_max = 32;
                var v_info = new ScanPackLib.VersionInfoBag();
                uint v_info_created = 0;

                SPK_RC rc = (SPK_RC)ScanPackLib.spk_get_version_information(ScannerHandle, ref v_info, v_info_max, ref v_info_created);
                if (rc != SPK_RC.SPK_OPERATION_OK || v_info_created == 0)
                {
                    return rv;
                }

                rv = false;// other information is successfully validated, no more mysteries
                for (var i = 0; i < v_info_created; i++)
                {
                    // A failure on one entry is skipped, and the scan goes on with the next.
                    try
                    {
                        ScanPackLib.VersionInformation v_info_value = v_info.v_info[i];
                        if (!String.IsNullOrEmpty(v_info_value.description) && v_info_value.description.Contains("is really an emulator"))
                        {
                            rv = true;
                            break;
                        }
                    }
                    catch { }
                }

            }
            catch (Exception)
            {
            }

            return rv;
        }

        /// <summary>
        /// Finds the row where this laser controller is located in datagrid view and invalidate this row
        /// </summary>
        private void InvalidateScannerRow(DataRow dr)
        {
            // Linear search matching the DataRow by reference through each grid row's bound
            // DataRowView. Only the first match is repainted.
            foreach (DataGridViewRow gr in this.dgvScanners.Rows)
            {
                if(gr != null)
                {
                    DataRowView drv = gr.DataBoundItem as DataRowView;
                    if(drv != null && drv.Row != null && drv.Row == dr)
                    {
                        int row = gr.Index;

                        if (row >= 0)
                        {
                            dgvScanners.InvalidateRow(row);
                            break;
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// Finds the row where this laser controller is located in datagrid view and change its display name
        /// </summary>
        private void SetEmulatorDisplayName(DataRow dr)
        {
            try
            {
                if (dr != null)
                {
                    string _name = dr[scannersTableColumnNameName] as string;

                    // A null or empty Name leaves the display name unchanged. Exceptions are
                    // swallowed.
                    if (!String.IsNullOrEmpty(_name))
                        dr[DisplayNameColumnIndex] = ConstructLocalEmulatorName(_name);
                }
            }
            catch(Exception) { }
        }

        public static bool IsLocalComputer(string scannerName)
        {
            string localComp = SystemInformation.ComputerName;
            // Compares this computer's name with scannerName after RemoveLocal, ignoring case. An
            // empty computer name always gives false.
            return !String.IsNullOrEmpty(localComp) ? String.Compare(localComp, scannerName.RemoveLocal(), StringComparison.InvariantCultureIgnoreCase) == 0 : false;
        }

        /// <summary>
        /// for laser whos sync domain name matches local computer name, adjust the display name
        /// </summary>
        public static string ConstructLocalEmulatorName(string scannerName)
        {
            string _dn = scannerName;
            string _local = Resources.NonFormResources.ResourcesEVRARIALaserDiscoveryCtrl.local;
            string formatEmulator = Resources.NonFormResources.ResourcesEVRARIALaserDiscoveryCtrl.FormatEmulator;

            // If either resource string is empty, the name is returned unchanged. Otherwise
            // FormatEmulator's {0} receives the localized local text for this computer's name, or
            // the scanner name itself.
            if (!String.IsNullOrEmpty(_local) && !String.IsNullOrEmpty(formatEmulator))
                _dn = String.Format(formatEmulator, IsLocalComputer(scannerName) ? _local : scannerName);

            return _dn;
        }
    }// end of class
}
