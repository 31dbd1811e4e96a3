/*
 * Coordinates one alignment run over ordered sensor, operator and detector components. Callers
 * add, move or replace components, and UpdateAllComponentsUsedInAO rebuilds the execution lists
 * and buffers. QueueAllSensorScanControllerCommands, ExecutePreloadAsync and ExecutePrimaryAsync
 * then start every component's task and await them all. After a primary run, CalculateResult fits
 * the detector measurements into one transform, writes it to the destination transform slot and
 * stores the sensor images in the image database. OnExecutionCompleted then derives the status and
 * raises ExecutionCompleted. A camera reservation is held across live-camera runs, and an optional
 * processing session appends one metrics row per run to a CSV file.
 */
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Operators;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.ImageDatabase;
using PriraTor.EVRARIACommon;
using PriraTor.EVRARIACommon.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ScanPackHelper;
using AlignmentComponent = PriraTor.AlignmentObjects.Components.AlignmentComponent;
using PriraTor.AlignmentObjects.DataInterface;
using System.Windows.Forms;
using static PriraTor.AlignmentObjects.ImageDatabaseConfig;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects
{
    /// <summary>
    /// Represents the top-level alignment object. <see cref="AlignmentObject"/> owns the ordered sensor,
    /// operator, and detector components that make up one sensor stack, coordinates preload and primary
    /// execution, stores the resulting alignment pose and status, and optionally samples attached sensors from
    /// an image database for offline or historical evaluation.
    /// </summary>
    /// <remarks>
    /// A job can contain multiple alignment objects; each object is evaluated independently but may consume
    /// components that are available at the job level.
    ///
    /// <see cref="DestinationTransform"/> is the zero-based index of the transform written after a run;
    /// <see cref="int.MaxValue"/> disables transform output. The class also creates or opens an
    /// <see cref="AODatabase"/> and can replace attached sensor inputs with stored images when database
    /// override mode is enabled.
    ///
    /// Execution uses stable ordered component collections to avoid repeatedly rediscovering component
    /// relationships. Preload execution prepares the components; primary execution completes sensors,
    /// operators, and detectors, then exposes success or failure through <see cref="AlignmentStatus"/>.
    ///
    /// <see cref="UpdateAllComponentsUsedInAO"/> synchronizes the component snapshots and measurement buffers
    /// for the current object. <see cref="AfterRunDatabaseUpdate"/> stores sensor images of the run that was
    /// just evaluated. <see cref="StartProcessingSession"/> and <see cref="EndProcessingSession"/> bound optional
    /// per-run CSV export. <see cref="AddRunData"/> appends <see cref="RunData"/> in memory, and
    /// <see cref="AddRunDataToCSV"/> writes one row to the active CSV. When <see cref="SaveMetricsToCSV"/> is
    /// disabled the CSV file is not created; in-memory history can still accumulate.
    /// </remarks>
    [Serializable]
    public class AlignmentObject : EVRARIACommonBase, IDeserializationCallback
    {
        /// <summary>
        /// Default alignment calculation results returned when no successful result is available.
        /// </summary>
        public static readonly AlignmentCalculationResults ALIGNMENTCALCULATIONRESULTS_DEFAULT = null;

        /// <summary>
        /// Default <see cref="Guid"/>.
        /// </summary>
        private static readonly Guid DEFAULT_GUID = Guid.Empty;

        /// <summary>
        /// Default <see cref="AlignmentStatus"/> value.
        /// </summary>
        private static readonly AlignmentStatus ALIGNMENTSTATUS_DEFAULT = AlignmentStatus.None;

        /// <summary>
        /// Row name suffix for copied components
        /// </summary>
        private const string copyRowSuffix = "_Copy_";
        /// <summary>
        /// Row name suffix for new components
        /// </summary>
        private const string newRowSuffix = "_New_";

        /// <summary>
        /// Global index of the current alignment run in csv file
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private int csvRunIndex = 0;

        /// <summary>
        /// X-form computed from the last run
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private ScanPackHelper.Xform_3d_type _lastComputedTransform;

        /// <summary>
        /// Set by StartProcessingSession and cleared by EndProcessingSession. CanWriteToCsv
        /// requires it, while AddRunData ignores it and buffers runs in any mode.
        /// </summary>
        [NonSerialized] [XmlIgnore] internal bool IsProcessingMode = false;
        /// <summary>
        /// Full path of the CSV created by StartProcessingSession. It is null outside a session,
        /// which makes ExportRunDataToProcessingCSV return at once.
        /// </summary>
        [NonSerialized] [XmlIgnore] private string _processingCsvFilePath = null;
        /// <summary>
        /// When true, CanWriteToCsv refuses every row. StartProcessingSession sets it back to
        /// false, and nothing else in this class sets it.
        /// </summary>
        [NonSerialized] [XmlIgnore] private bool _isTimeLineRun = false;
        /// <summary>
        /// Being NonSerialized, this list and PastRunsResults are null after deserialization, which
        /// is why AddRunData recreates them lazily.
        /// </summary>
        [NonSerialized] [XmlIgnore] internal List<RunData> PastRuns = new List<RunData>(); // Stores all run data in memory during processing mode (combines both current and past runs)
        [NonSerialized] [XmlIgnore] internal List<int> PastRunsResults = new List<int>(); // Stores all run results in memory during processing mode (combines both current and past runs)

        [NonSerialized] [XmlIgnore] internal Dictionary<string, string> FavoriteMetrics = new Dictionary<string, string>();
        /// <summary>
        /// Serializes appends from ExportRunDataToProcessingCSV, which can run on several
        /// thread-pool threads at once because OnExecutionCompleted hands each row to Task.Run.
        /// OnDeserialization recreates it, because NonSerialized fields come back null.
        /// </summary>
        [NonSerialized] [XmlIgnore] private object _csvWriteLock = new object();
        /// <summary>
        /// Together with _csvNextRetryUtc this forms a retry gate. After an IOException this flag
        /// is set and the retry time moves 5 s ahead; CanWriteToCsv then blocks rows until that
        /// time, and the next successful append clears both.
        /// </summary>
        [NonSerialized] [XmlIgnore] private bool _csvWriteErrorLogged;
        [NonSerialized] [XmlIgnore] private DateTime _csvNextRetryUtc = DateTime.MinValue;
        /// <summary>
        /// Length of the pause after a failed CSV write: a failure at time t allows the next
        /// attempt no earlier than t + 5 s.
        /// </summary>
        private static readonly TimeSpan _csvRetryBackoff = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Static, so shared by every alignment object in the process. The first Full or Warning
        /// disk status raises one warning, and later ones stay silent.
        /// </summary>
        [NonSerialized] [XmlIgnore] private static bool _diskSpaceWarningLogged; 
        /// <summary>
        /// JobName and GroupName are set through SetNameForCsv or UpdateSourceJobInfo. They feed
        /// the CSV file name, each CSV row and the source-job info of the image database.
        /// </summary>
        [NonSerialized] [XmlIgnore] internal string JobName = "";
        [NonSerialized] [XmlIgnore] internal string GroupName = "";

        /// <summary>
        /// Backing field of aODatabase. Assign through that property so that the
        /// DatabasePathChanged subscription and ImageDatabasePath stay in step.
        /// </summary>
        [NonSerialized] [XmlIgnore] private AODatabase _database;
        private string name;
        private int destinationTransform;
        private Guid _guid;
        [NonSerialized] [XmlIgnore] private AlignmentStatus _status;
        /// <summary>
        /// The primary and preload states drive OperationInProgress: a state of Started makes
        /// CancelIfInProgress cancel all components before any edit or new run.
        /// </summary>
        [NonSerialized] [XmlIgnore] private AlignmentExecutionState _primaryExecutionState;
        [NonSerialized] [XmlIgnore] private AlignmentExecutionState _preloadExecutionState;
        [NonSerialized] [XmlIgnore] private AlignmentCalculationResults _alignmentResult;
        [NonSerialized] [XmlIgnore] private AlignmentAnalytics _alignmentAnalytics;
        /// <summary>
        /// Guid of the owning job. Guid.Empty (DEFAULT_GUID) means no job, and DeleteComponent then
        /// leaves the job-level registry untouched.
        /// </summary>
        private Guid _parentJobGuid;
        /// <summary>
        /// The three ordered sets hold only this object's own components. Inputs borrowed from the
        /// job are added to aOSensors and aOOperators instead, never here.
        /// </summary>
        private OrderedSetReadOnlyCache<SensorComponent> _sensorComponents;
        private OrderedSetReadOnlyCache<OperatorComponent> _operatorComponents;
        private OrderedSetReadOnlyCache<DetectorComponent> _detectorComponents;
        /// <summary>
        /// Never handed out as null: the ImageDatabaseConfig property and OnDeserialization replace
        /// a missing value with a new default instance.
        /// </summary>
        private ImageDatabaseConfig _imageDatabaseConfig;
        /// <summary>
        /// Number of valid entries in the _meas arrays after CalculateResult. It is always at most
        /// Detectors.Count, which is the arrays' length.
        /// </summary>
        [NonSerialized] [XmlIgnore] private int _measCount;
        /// <summary>
        /// Number of filled slots in _executionTasks for the current run. ExecuteAsync awaits only
        /// that prefix, so stale tasks beyond it are ignored.
        /// </summary>
        [NonSerialized] [XmlIgnore] private int _executionTaskCount;
        /// <summary>
        /// Shared between QueueAllSensorScanControllerCommands, which starts it, and
        /// ExecutePrimaryAsync, which reuses a running instance so that the measured time also
        /// covers queuing. ExecutePrimaryAsync clears it after the run.
        /// </summary>
        [NonSerialized] [XmlIgnore] private Stopwatch processStopwatch;

        /// <summary>
        /// Sensors used during execution, including inputs taken from other components
        /// </summary>
        internal OrderedSetReadOnlyCache<SensorComponent> aOSensors = new OrderedSetReadOnlyCache<SensorComponent>();
        /// <summary>
        /// Operators used during execution, including inputs taken from other components
        /// </summary>
        internal OrderedSetReadOnlyCache<OperatorComponent> aOOperators = new OrderedSetReadOnlyCache<OperatorComponent>();
        private HashSet<Guid> _globallyAvailableGuids = new HashSet<Guid>();
        /// <summary>
        /// Job-level components of ParentJobGuid keyed by Guid, rebuilt by
        /// UpdateAllComponentsUsedInAO and read by ProcessInputs. Guids must be unique here because
        /// ToDictionary throws on a repeated key.
        /// </summary>
        [NonSerialized] private Dictionary<Guid, AlignmentComponent> _globallyAvailableByGuid = new Dictionary<Guid, AlignmentComponent>();
        [NonSerialized] [XmlIgnore] private List<BitmapInfo> _masterImages = new List<BitmapInfo>();
        /// <summary>
        /// Measurement buffers passed to spk_meas_2_xform_gn_2d, one slot per detector.
        /// UpdateAllComponentsUsedInAO resizes all five together whenever Detectors.Count changes,
        /// and CalculateResult fills them in detector order.
        /// </summary>
        [NonSerialized] [XmlIgnore] private Xform_3d_type[] _measOrientation = Array.Empty<Xform_3d_type>();
        [NonSerialized] [XmlIgnore] private Point_3d_type[] _measPosWeight = Array.Empty<Point_3d_type>();
        [NonSerialized] [XmlIgnore] private Point_3d_type[] _measPosData = Array.Empty<Point_3d_type>();
        [NonSerialized] [XmlIgnore] private Point_3d_type[] _measRotWeight = Array.Empty<Point_3d_type>();
        [NonSerialized] [XmlIgnore] private Point_3d_type[] _measRotData = Array.Empty<Point_3d_type>();
        /// <summary>
        /// Reused task buffer sized in UpdateAllComponentsUsedInAO. If components are added without
        /// that refresh, the buffer can be too short for CollectComponentTasks.
        /// </summary>
        [NonSerialized] [XmlIgnore] private Task[] _executionTasks = Array.Empty<Task>();

        /// <summary>
        /// Logging event callback for warning messages
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public static GenericDelegate<string> LogWarningMessageEvent;
        /// <summary>
        /// Logging event callback for information messages
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public static GenericDelegate<string> LogInfoMessageEvent;

        /// <summary>
        /// Raised when the primary execution has completed
        /// </summary>
        [field: NonSerialized]
        [field: XmlIgnore]
        public event GenericDelegate<AlignmentObject> ExecutionCompleted;

        /// <summary>
        /// Runs once per process before the class is first used. It raises the thread-pool minimum
        /// for worker and I/O threads to the processor count, so that many threads start on demand
        /// instead of through the pool's gradual growth. The setting affects the whole process.
        /// </summary>
        static AlignmentObject()
        {
            ThreadPool.SetMinThreads(Environment.ProcessorCount, Environment.ProcessorCount);
        }

        /// <summary>
        /// Raises warning message event on threadpool
        /// </summary>
        /// <param name="message">Warning message</param>
        internal static void RaiseLogWarningAsync(string message)
        {
            // The delegate is copied first, so an unsubscribe on another thread between the null
            // check and the call cannot leave a null handler.
            GenericDelegate<string> handler = LogWarningMessageEvent;
            if (handler == null)
            {
                return;
            }

            // The handler runs on a pool thread, so the caller never waits on logging. Any
            // exception it throws is swallowed, and the message may arrive after later work has
            // already started.
            ThreadPool.QueueUserWorkItem((object state) =>
            {
                try
                {
                    handler(message);
                }
                catch
                {
                    // ignored
                }
            });
        }

        /// <summary>
        /// Raises information message event on threadpool
        /// </summary>
        /// <param name="message">Information message</param>
        internal static void RaiseLogInfoAsync(string message)
        {
            // Same pattern as RaiseLogWarningAsync: take a snapshot, check for null, then queue a
            // fire-and-forget pool work item whose exceptions are dropped.
            GenericDelegate<string> handler = LogInfoMessageEvent;
            if (handler == null)
            {
                return;
            }

            ThreadPool.QueueUserWorkItem((object state) =>
            {
                try { handler(message); }
                catch
                {
                    // ignored
                }
            });
        }

        /// <summary>
        /// Gets the name of the database file for the current run (from ImageDatabaseConfig).
        /// </summary>
        private string GetCurrentDatabaseNameForRun()
        {
            // Returns only the file name, not the folder, and falls back to the stored
            // ImageDatabasePath when aODatabase is null. The result is empty unless DB override is
            // on, so rows from live runs never name a database.
            if (ImageDatabaseConfig == null)
                return string.Empty;

            if (!ImageDatabaseConfig.OverrideSensorsWithDB)
                return string.Empty;

            string dbPath = aODatabase?.DbFilePath ?? ImageDatabasePath;
            if (!string.IsNullOrEmpty(dbPath))
                return Path.GetFileName(dbPath);

            return string.Empty;
        }

        /// <summary>
        /// Gets the database entry (currDateTime) for the current run (from ImageDatabaseConfig).
        /// </summary>
        private string GetCurrentDatabaseEntryForRun()
        {
            if (ImageDatabaseConfig == null)
                return string.Empty;

            if (!ImageDatabaseConfig.OverrideSensorsWithDB)
                return string.Empty;

            if (aODatabase == null)
                return string.Empty;

            if (aODatabase.ImageGroupsByTime == null)
                return string.Empty;

            // Keep ms (yyyy-MM-dd HH:mm:ss.fff) so the CSV DatabaseEntry identifies the database entry exactly.
            DateTime current = aODatabase.currDateTime;
            // An entry is reported only if currDateTime is an existing key. When
            // SetSensorDBOverride has fallen back to the entry at index 0 for a missing timestamp,
            // this cell stays empty.
            if (!aODatabase.ImageGroupsByTime.ContainsKey(current))
                return string.Empty;

            // Uses a 24-hour clock with milliseconds: a time of 2:05:07.042 PM appears as
            // 14:05:07.042 after the date.
            return current.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// Returns true when this object can write rows to the CSV for processing-mode runs.
        /// </summary>
        private bool CanWriteToCsv()
        {
            // Every condition must hold: an active session, SaveMetricsToCSV on, not a timeline
            // run, a non-negative DestinationTransform, a file path, and either no earlier write
            // error or an elapsed 5 s backoff. int.MaxValue passes the transform test, so objects
            // without transform output still get rows.
            return IsProcessingMode && SaveMetricsToCSV && !_isTimeLineRun && DestinationTransform >= 0 &&
                   !string.IsNullOrEmpty(_processingCsvFilePath) &&
                   (!_csvWriteErrorLogged || DateTime.UtcNow >= _csvNextRetryUtc);
        }


        /// <summary>
        /// Add run info to the CSV file
        /// </summary>
        internal void AddRunDataToCSV()
        {
            try
            {
                // Checked again because this runs on a pool thread after the check in
                // OnExecutionCompleted, and the session may have ended in between.
                if (!CanWriteToCsv())
                    return;

                // DiskSpaceGuard reports on the metrics folder. Full drops this row; Warning only
                // raises the one-time warning and still writes.
                DiskSpaceGuard.DiskStatus diskStatus = DiskSpaceGuard.CanWrite(@"C:\IPGP\EVRARIAScan\Metrics");
                if (diskStatus == DiskSpaceGuard.DiskStatus.Full)
                {
                    if (!_diskSpaceWarningLogged)
                    {
                        _diskSpaceWarningLogged = true;
                        RaiseLogWarningAsync(string.Format(Resources.DiskSpaceFullMessage, Resources.MetricsCsv));
                    }
                    return;
                }
                if (diskStatus == DiskSpaceGuard.DiskStatus.Warning && !_diskSpaceWarningLogged)
                {
                    _diskSpaceWarningLogged = true;
                    RaiseLogWarningAsync(string.Format(Resources.DiskSpaceWarningMessage, Resources.MetricsCsv));
                }

                // Reads _lastComputedTransform, so the row describes the run that CalculateResult
                // finished last, including the identity transform it stores when the fit fails.
                // ExecutionTimeMs is also read at this moment, not at run end.
                Pose pose = HelperMethods.CalculatePose(_lastComputedTransform);

                // For processing mode, use database info if override is enabled, otherwise leave empty to avoid desynchronization
                string dbName = GetCurrentDatabaseNameForRun();
                string dbEntry = GetCurrentDatabaseEntryForRun();

                // Displacement is the in-plane distance from the origin: X = 3 and Y = 4 give 5,
                // and Z and RZ do not enter it. The timestamp is taken when this code runs and is
                // kept to whole seconds.
                RunData run = new RunData
                {
                    Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    X = pose.X,
                    Y = pose.Y,
                    Z = pose.Z,
                    RZ = pose.RZ,
                    Displacement = Math.Sqrt(pose.X * pose.X + pose.Y * pose.Y),
                    ExecutionTime = ExecutionTimeMs.ToString("0.000"),
                    DatabaseName = dbName,
                    DatabaseEntry = dbEntry
                };
                ExportRunDataToProcessingCSV(run);
            }
            catch (IOException ex)
            {
                // An IOException raised before the append, such as from the disk check, starts the
                // same 5 s backoff as a failed append. It warns only once until a later write
                // succeeds.
                _csvNextRetryUtc = DateTime.UtcNow + _csvRetryBackoff;
                if (!_csvWriteErrorLogged)
                {
                    _csvWriteErrorLogged = true;
                    RaiseLogWarningAsync(string.Format(Resources.FileIsInUse, _processingCsvFilePath, ex.Message));
                }
            }
        }

        /// <summary>
        /// Starts the processing session and initializes the csv
        /// </summary>
        public void StartProcessingSession()
        {
            // Resets the per-session state, including the row index, so every session's rows start
            // at index 0.
            IsProcessingMode = true;
            _isTimeLineRun = false; // Explicitly set to false for normal processing
            csvRunIndex = 0;
            _csvWriteErrorLogged = false;
            _csvNextRetryUtc = DateTime.MinValue;

            // With metrics export off, processing mode is still entered, but no file is created
            // and no path is set here.
            if (!SaveMetricsToCSV) return;

            string folderPath = @"C:\IPGP\EVRARIAScan\Metrics";
            if (!Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);

            string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            // The long form is used when either name is present, so an empty group still leaves
            // both separators: JobName J1, GroupName empty and Name AO1 give
            // J1__AO1_<timestamp>.csv. The timestamp has one-second resolution, so two sessions
            // with the same names within a second target the same file.
            string fileName = (!string.IsNullOrEmpty(JobName) || !string.IsNullOrEmpty(GroupName))
                ? JobName + "_" + GroupName + "_" + Name + "_" + timestamp + ".csv"
                : Name + "_" + timestamp + ".csv";

            _processingCsvFilePath = Path.Combine(folderPath, fileName);

            // append is false, so an existing file of that name is overwritten. UTF8Encoding(true)
            // writes a byte order mark, while rows are later appended with UTF8Encoding(false), so
            // the mark appears only once, at the start.
            using (StreamWriter writer = new StreamWriter(_processingCsvFilePath, false, new UTF8Encoding(true)))
            {
                // Thirteen columns, in the same order as the row written in
                // ExportRunDataToProcessingCSV.
                writer.WriteLine("Index,Timestamp,Job,Group,AlignmentObject,Database,DatabaseEntry,X[mm],Y[mm],Z[mm],RZ[°],Displacement[mm],ExecutionTime[ms]");
            }
        }

        /// <summary>
        /// Ends the processing session.
        /// </summary>
        public void EndProcessingSession()
        {
            // Only stops further rows. Rows already queued through Task.Run see the cleared flag
            // and null path and return without writing.
            IsProcessingMode = false;
            _processingCsvFilePath = null;
        }

        /// <summary>
        /// Writes a new row to the combined CSV for processing mode (called after each run).
        /// </summary>
        /// <param name="run">Run data to write</param>
        private void ExportRunDataToProcessingCSV(RunData run)
        {
            // A session that ended between the check in AddRunDataToCSV and this call leaves the
            // path null, and the row is dropped.
            if (string.IsNullOrEmpty(_processingCsvFilePath)) return;

            // The lock makes the index increment and the append one step per object, so concurrent
            // rows get distinct consecutive indices in the order they acquire the lock.
            lock (_csvWriteLock)
            {
                try
                {
                    // FileMode.Append creates the file again if it was deleted after the header
                    // was written. FileShare.ReadWrite lets other programs keep the file open
                    // while rows are added.
                    using (FileStream fs = new FileStream(_processingCsvFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    using (StreamWriter writer = new StreamWriter(fs, new UTF8Encoding(false)))
                    {
                        // Append the new row after current last row with updated Index
                        int index = csvRunIndex++;
                        // Numbers use three decimals in the current culture, and ExecutionTime is
                        // already a string in that form. The index is consumed before the write,
                        // so an append that throws after opening the file leaves that index
                        // unused.
                        writer.WriteLine($"{index},{run.Timestamp},{JobName},{GroupName},{Name},{run.DatabaseName},{run.DatabaseEntry}," +
                            $"{run.X:0.000},{run.Y:0.000},{run.Z:0.000},{run.RZ:0.000},{run.Displacement:0.000},{run.ExecutionTime}");
                    }
                    // A successful append ends any backoff, so the next failure is logged again.
                    if (_csvWriteErrorLogged)
                    {
                        _csvWriteErrorLogged = false;
                        _csvNextRetryUtc = DateTime.MinValue;
                    }
                }
                catch (IOException ex)
                {
                    // Same backoff as in AddRunDataToCSV, so a locked file is retried no sooner
                    // than 5 s later.
                    _csvNextRetryUtc = DateTime.UtcNow + _csvRetryBackoff;
                    if (!_csvWriteErrorLogged)
                    {
                        _csvWriteErrorLogged = true;
                        RaiseLogWarningAsync(string.Format(Resources.FileIsInUse, _processingCsvFilePath, ex.Message));
                    }
                }
            }
        }


        /// <summary>
        /// Adds the run data to the in-memory buffers (PastRuns and PastRunsResults)
        /// regardless of CSV availability.
        /// </summary>
        /// <param name="executionTimeMs">Execution time in ms</param>
        /// <param name="status">Alignment status from the run</param>
        internal void AddRunData(double executionTimeMs, AlignmentStatus status)
        {
            // A negative DestinationTransform skips buffering altogether, while int.MaxValue is
            // still recorded.
            if (DestinationTransform < 0)
                return;

            // Unlike the CSV row, the execution time comes from the executionTimeMs argument
            // rather than from ExecutionTimeMs.
            Pose pose = HelperMethods.CalculatePose(_lastComputedTransform);

            // For processing mode, use database info if override is enabled, otherwise leave empty to avoid desynchronization
            string dbName = GetCurrentDatabaseNameForRun();
            string dbEntry = GetCurrentDatabaseEntryForRun();

            RunData run = new RunData
            {
                Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                X = pose.X,
                Y = pose.Y,
                Z = pose.Z,
                RZ = pose.RZ,
                Displacement = Math.Sqrt(pose.X * pose.X + pose.Y * pose.Y),
                ExecutionTime = executionTimeMs.ToString("0.000"),
                DatabaseName = dbName,
                DatabaseEntry = dbEntry
            };

            // These lists are NonSerialized and OnDeserialization does not recreate them, so they
            // are null after deserialization until they are first used here.
            if (PastRuns == null) PastRuns = new List<RunData>();
            PastRuns.Add(run);

            // PastRunsResults stays index-aligned with PastRuns. Pass is stored as 1, and every
            // other status, including Canceled, is stored as 0.
            int alignmentResult = (status == AlignmentStatus.Pass) ? 1 : 0;
            if (PastRunsResults == null) PastRunsResults = new List<int>();
            PastRunsResults.Add(alignmentResult);
        }

        /// <summary>
        /// Gets the root folder path for writing job backup files when a run fails.
        /// </summary>
        internal static string RootPathForFailureWriting { get; private set; }

        /// <summary>
        /// Gets the image database instance associated with this alignment object.
        /// Setter keeps <see cref="ImageDatabasePath"/> in sync with <see cref="AODatabase.DbFilePath"/>.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public AODatabase aODatabase
        {
            get => _database;
            set
            {
                // Assigning the same instance does nothing, which keeps the event handler from
                // being attached twice.
                if (ReferenceEquals(_database, value))
                    return;
                // The previous database is unsubscribed first, so a replaced or disposed database
                // can no longer change ImageDatabasePath. Assigning null leaves ImageDatabasePath
                // as it was, which lets EnsureDatabase reopen that file later.
                if (_database != null)
                {
                    _database.DatabasePathChanged -= AODatabase_DatabasePathChanged;
                }
                _database = value;
                if (_database != null)
                {
                    ImageDatabasePath = _database.DbFilePath;
                    _database.DatabasePathChanged += AODatabase_DatabasePathChanged;
                }
            }
        }
        [Browsable(false)]
        public string ImageDatabasePath { get; set; }

        /// <summary>
        /// Gets all images from the sensors of the alignment object.
        /// </summary>
        [Browsable(false)]
        public BitmapInfo[] MasterImages
        {
            get
            {
                // Null after deserialization because the field is NonSerialized. Otherwise the
                // same list is cleared and refilled on every read.
                if (_masterImages == null)
                {
                    _masterImages = new List<BitmapInfo>();
                }
                else
                {
                    _masterImages.Clear();
                }
                // Refreshes aOSensors first, so images of sensors borrowed as detector or operator
                // inputs are included. Reading this property therefore also rebuilds the execution
                // lists and buffers.
                UpdateAllComponentsUsedInAO();

                foreach (SensorComponent sensor in aOSensors)
                {
                    if (sensor.MasterImage != null)
                        _masterImages.Add(sensor.MasterImage);
                }
                // ToArray returns a new array, so callers cannot change the cached list. Sensors
                // without a MasterImage are left out, so the array can be shorter than aOSensors.
                return _masterImages?.ToArray();
            }
            set
            {
                // The list stored here is replaced on the next read, because the getter rebuilds
                // it from the sensors.
                _masterImages = value.ToList();
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether to override sensors with db images with master images that are stored onto the subcomponents of the alignment object.
        /// </summary>
        internal bool OverrideWithMasterImages { get; set; }

        /// <summary>
        /// Execution time in ms.
        /// </summary>
        [XmlIgnore]
        [field: NonSerialized]
        internal double ExecutionTimeMs { get; set; }

        [Browsable(false)]
        public ImageDatabaseConfig ImageDatabaseConfig
        {
            get
            {
                // Created lazily so that callers never receive null; the setter likewise turns
                // null into a new default instance.
                if (_imageDatabaseConfig == null)
                    _imageDatabaseConfig = new ImageDatabaseConfig();
                return _imageDatabaseConfig;
            }
            set
            {
                _imageDatabaseConfig = value ?? new ImageDatabaseConfig();
            }
        }

        /// <summary>
        /// Gets the starting frame for the scanner, calculated from all attached sensors.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [field: NonSerialized]
        public uint ScannerStartFrame { get; private set; }

        /// <summary>
        /// Gets the ending frame for the scanner, calculated from all attached sensors.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [field: NonSerialized]
        public uint ScannerEndFrame { get; private set; }

        /// <summary>
        /// Timestamp of the database entry that was last selected for this alignment object.
        /// </summary>
        [Browsable(false)]
        public DateTime? LastSelectedDbTimestamp { get; set; }

        [NonSerialized]
        [XmlIgnore]
        private CameraOperationReservation cameraOperationReservation;

        /// <summary>
        /// Volatile.Read returns the latest reservation stored by another thread through
        /// Interlocked rather than a cached value.
        /// </summary>
        internal CameraOperationReservation CameraOperationReservation => Volatile.Read(ref cameraOperationReservation);

        [Browsable(false)]
        public string Name
        {
            get
            {
                // ThrowIfDisposed makes any use after Dispose fail; the other public accessors
                // here use the same guard.
                ThrowIfDisposed();
                return name;
            }
            set
            {
                ThrowIfDisposed();
                name = value;
            }
        }

        [Browsable(false)]
        public Guid Guid => _guid;

        [Browsable(false)]
        public int DestinationTransform
        {
            get
            {
                ThrowIfDisposed();
                return destinationTransform;
            }
            set
            {
                ThrowIfDisposed();
                destinationTransform = value;
            }
        }

        /// <summary>
        /// Returns a read-only view of the ordered set. Dispose disposes and nulls the sets, which
        /// is why the disposed check comes first.
        /// </summary>
        [Browsable(false)]
        public IReadOnlyList<SensorComponent> Sensors
        {
            get
            {
                ThrowIfDisposed();
                return _sensorComponents.ReadOnlyList;
            }
        }

        [Browsable(false)]
        public IReadOnlyList<OperatorComponent> Operators
        {
            get
            {
                ThrowIfDisposed();
                return _operatorComponents.ReadOnlyList;
            }
        }

        [Browsable(false)]
        public IReadOnlyList<DetectorComponent> Detectors
        {
            get
            {
                ThrowIfDisposed();
                return _detectorComponents.ReadOnlyList;
            }
        }

        /// <summary>
        /// None until a primary run completes. OnExecutionCompleted then sets a failure reason or
        /// Pass, and CancelExecution may set Canceled.
        /// </summary>
        [Browsable(false)]
        public AlignmentStatus AlignmentStatus
        {
            get
            {
                ThrowIfDisposed();
                return _status;
            }
        }

        [Browsable(false)]
        public AlignmentExecutionState PrimaryExecutionState
        {
            get
            {
                ThrowIfDisposed();
                return _primaryExecutionState;
            }
        }

        [Browsable(false)]
        public AlignmentExecutionState PreloadExecutionState
        {
            get
            {
                ThrowIfDisposed();
                return _preloadExecutionState;
            }
        }

        /// <summary>
        /// Gets the final alignment calculation results, or <c>null</c> when
        /// the most recent run did not complete successfully.
        /// </summary>
        [Browsable(false)]
        public AlignmentCalculationResults AlignmentResult
        {
            get
            {
                ThrowIfDisposed();
                return _alignmentResult;
            }
        }

        [Browsable(false)]
        public AlignmentAnalytics AlignmentAnalytics
        {
            get
            {
                ThrowIfDisposed();
                return _alignmentAnalytics;
            }
        }

        [Browsable(false)]
        public Guid ParentJobGuid
        {
            get
            {
                ThrowIfDisposed();
                return _parentJobGuid;
            }
        }

        /// <summary>
        /// When true, this alignment object writes run metrics (X, Y, Z, RZ, Displacement, ExecutionTime) to a CSV when processing mode is active.
        /// </summary>
        [Browsable(false)]
        public bool SaveMetricsToCSV { get; set; } = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlignmentObject"/> class.
        /// </summary>
        public AlignmentObject()
        {
            // Initialize assigns Name and _guid again, so the values set here are replaced. Each
            // construction also creates a new database path and AODatabase.
            Name = string.Empty;
            _guid = Guid.NewGuid();
            Initialize();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so Initialize has already run and the
        /// name set here is the final one.
        /// </summary>
        public AlignmentObject(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Stores the job Guid after Initialize has reset it to Guid.Empty.
        /// </summary>
        public AlignmentObject(Guid jobGuid)
            : this()
        {
            _parentJobGuid = jobGuid;
        }

        public AlignmentObject(string name, Guid jobGuid)
            : this()
        {
            Name = name;
            _parentJobGuid = jobGuid;
        }

        /// <summary>
        /// Keeps ImageDatabasePath matching the file the database uses when the database reports a
        /// new path.
        /// </summary>
        private void AODatabase_DatabasePathChanged(string newPath)
        {
            ImageDatabasePath = newPath;
        }

        /// <summary>
        /// Creates a new database path.
        /// </summary>
        private static string CreateNewDatabasePath()
        {
            // HelperMethods.GetAccessibleFolder decides the root folder, and the ImageDatabases
            // subfolder is created on demand.
            string dbFolder = Path.Combine(HelperMethods.GetAccessibleFolder(), "ImageDatabases");
            if (!Directory.Exists(dbFolder))
                Directory.CreateDirectory(dbFolder);

            // Generate timestamp string
            string timestamp = DateTime.Now.ToString(Properties.Resources.DateTimeFormatYear2Second);

            // Base path combining folder, timestamp, and extension
            string basePath = Path.Combine(dbFolder, timestamp + Properties.Resources.ImageDatabaseFileExtension);

            // Use helper to get the next free database path
            return AODatabase.GetNextDatabasePath(basePath);
        }

        /// <summary>
        /// Initializes the alignment object.
        /// </summary>
        private void Initialize()
        {
            // Puts the object into its not-yet-run state: no status or result, empty component
            // sets, and zero-length measurement and task buffers, which
            // UpdateAllComponentsUsedInAO later sizes.
            _status = ALIGNMENTSTATUS_DEFAULT;
            _alignmentResult = ALIGNMENTCALCULATIONRESULTS_DEFAULT;
            _alignmentAnalytics = new AlignmentAnalytics();

            _sensorComponents = new OrderedSetReadOnlyCache<SensorComponent>();
            _operatorComponents = new OrderedSetReadOnlyCache<OperatorComponent>();
            _detectorComponents = new OrderedSetReadOnlyCache<DetectorComponent>();

            Name = string.Empty;
            _guid = Guid.NewGuid();
            _parentJobGuid = DEFAULT_GUID;

            // Compute database file path for TimeTable processing
            ImageDatabasePath = CreateNewDatabasePath();
            // Creates the database object right away, so each new alignment object gets its own
            // database path.
            aODatabase = new AODatabase(ImageDatabasePath);

            _imageDatabaseConfig = new ImageDatabaseConfig();

            _masterImages = new List<BitmapInfo>();

            _measCount = 0;
            _measOrientation = Array.Empty<Xform_3d_type>();
            _measPosWeight = Array.Empty<Point_3d_type>();
            _measPosData = Array.Empty<Point_3d_type>();
            _measRotWeight = Array.Empty<Point_3d_type>();
            _measRotData = Array.Empty<Point_3d_type>();

            _executionTasks = Array.Empty<Task>();
            _executionTaskCount = 0;
        }

        public void AddComponent(AlignmentComponent alignmentComponent)
        {
            // The ComponentType value chooses both the target set and the cast. A component whose
            // ComponentType does not match its runtime class throws InvalidCastException here.
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            switch (alignmentComponent.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    AddSensorComponent((SensorComponent)alignmentComponent);
                    break;
                case AlignmentComponentTypes.Operator:
                    AddOperatorComponent((OperatorComponent)alignmentComponent);
                    break;
                case AlignmentComponentTypes.Detector:
                    AddDetectorComponent((DetectorComponent)alignmentComponent);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(alignmentComponent.ComponentType);
            }
            // Refreshes after every add so that the execution lists and the task and measurement
            // buffers match the new counts. Without this, CollectComponentTasks could run past the
            // end of _executionTasks.
            UpdateAllComponentsUsedInAO();
        }

        private void AddSensorComponent(SensorComponent sensorComponent)
        {
            NullCheckHelper.ThrowIfNullArg(sensorComponent);

            AddComponent(sensorComponent, _sensorComponents);
        }

        private void AddOperatorComponent(OperatorComponent operatorComponent)
        {
            NullCheckHelper.ThrowIfNullArg(operatorComponent);

            AddComponent(operatorComponent, _operatorComponents);
        }

        private void AddDetectorComponent(DetectorComponent detectorComponent)
        {
            NullCheckHelper.ThrowIfNullArg(detectorComponent);

            AddComponent(detectorComponent, _detectorComponents);
        }

        private void AddComponent<T>(T component, OrderedSetReadOnlyCache<T> targetList)
            where T : AlignmentComponent
        {
            NullCheckHelper.ThrowIfNullArg(component);
            NullCheckHelper.ThrowIfNullArg(targetList);

            // Any running preload or primary execution is cancelled before the set changes, so
            // components are not edited mid-run.
            CancelIfInProgress();

            // Appends at the end of the ordered set. The set's order is the execution and
            // measurement order.
            targetList.Add(component);
        }

        public bool ReplaceComponent(AlignmentComponent componentToReplace, AlignmentComponent replacementComponent)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(componentToReplace);
            NullCheckHelper.ThrowIfNullArg(replacementComponent);

            // Succeeds only when both components share a ComponentType and the set's Replace finds
            // the old one. The execution lists are refreshed only on success.
            bool success = DoReplaceComponent(componentToReplace, replacementComponent);
            if (success)
            {
                UpdateAllComponentsUsedInAO();
            }
            return success;
        }

        public bool ReplaceComponent(Guid guidOfComponentToReplace, AlignmentComponent replacementComponent)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(replacementComponent);

            // Looks the Guid up among sensors, then operators, then detectors, and returns false
            // when nothing matches.
            if (FindComponentByGuid(guidOfComponentToReplace, out AlignmentComponent foundComponent))
            {
                bool success = DoReplaceComponent(foundComponent, replacementComponent);
                if (success)
                {
                    UpdateAllComponentsUsedInAO();
                }
                return success;
            }
            return false;
        }

        private bool DoReplaceComponent(AlignmentComponent componentToReplace, AlignmentComponent replacementComponent)
        {
            NullCheckHelper.ThrowIfNullArg(componentToReplace);
            NullCheckHelper.ThrowIfNullArg(replacementComponent);

            CancelIfInProgress();

            // A component can only be replaced by one of the same kind; any other pair returns
            // false without touching a set, though CancelIfInProgress has already run.
            if (componentToReplace.ComponentType != replacementComponent.ComponentType)
            {
                return false;
            }

            bool success;
            switch (componentToReplace.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    success = _sensorComponents.Replace((SensorComponent)componentToReplace, (SensorComponent)replacementComponent);
                    break;
                case AlignmentComponentTypes.Operator:
                    success = _operatorComponents.Replace((OperatorComponent)componentToReplace, (OperatorComponent)replacementComponent);
                    break;
                case AlignmentComponentTypes.Detector:
                    success = _detectorComponents.Replace((DetectorComponent)componentToReplace, (DetectorComponent)replacementComponent);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(componentToReplace.ComponentType);
            }
            return success;
        }

        public bool InsertComponent(int insertionIndex, AlignmentComponent alignmentComponent)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(alignmentComponent);

            bool success = false;
            switch (alignmentComponent.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    success = InsertSensorComponent(insertionIndex, (SensorComponent)alignmentComponent);
                    break;
                case AlignmentComponentTypes.Operator:
                    success = InsertOperatorComponent(insertionIndex, (OperatorComponent)alignmentComponent);
                    break;
                case AlignmentComponentTypes.Detector:
                    success = InsertDetectorComponent(insertionIndex, (DetectorComponent)alignmentComponent);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(alignmentComponent.ComponentType);
            }
            // The insertion index is passed to the set unchecked here. The set's Insert decides
            // whether it succeeds, and a false result skips the refresh.
            if (success)
            {
                UpdateAllComponentsUsedInAO();
            }
            return success;
        }

        private bool InsertSensorComponent(int insertionIndex, SensorComponent sensorComponent)
        {
            return InsertComponent(insertionIndex, sensorComponent, _sensorComponents);
        }

        private bool InsertOperatorComponent(int insertionIndex, OperatorComponent operatorComponent)
        {
            return InsertComponent(insertionIndex, operatorComponent, _operatorComponents);
        }

        private bool InsertDetectorComponent(int insertionIndex, DetectorComponent detectorComponent)
        {
            return InsertComponent(insertionIndex, detectorComponent, _detectorComponents);
        }

        private bool InsertComponent<T>(int insertionIndex, T alignmentComponent, OrderedSetReadOnlyCache<T> listOfComponents)
            where T : AlignmentComponent
        {
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            NullCheckHelper.ThrowIfNullArg(listOfComponents);

            CancelIfInProgress();

            return listOfComponents.Insert(insertionIndex, alignmentComponent);
        }

        public void MoveComponent(AlignmentComponent alignmentComponent, int destinationIndex)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            // Unlike add, insert and delete, moving does not call UpdateAllComponentsUsedInAO, so
            // aOSensors and aOOperators keep their old order until the next refresh.
            switch (alignmentComponent.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    MoveSensorComponent((SensorComponent)alignmentComponent, destinationIndex);
                    break;
                case AlignmentComponentTypes.Operator:
                    MoveOperatorComponent((OperatorComponent)alignmentComponent, destinationIndex);
                    break;
                case AlignmentComponentTypes.Detector:
                    MoveDetectorComponent((DetectorComponent)alignmentComponent, destinationIndex);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(alignmentComponent.ComponentType);
            }
        }

        private void MoveSensorComponent(SensorComponent sensorComponent, int destinationIndex)
        {
            MoveComponent(sensorComponent, destinationIndex, _sensorComponents);
        }

        private void MoveOperatorComponent(OperatorComponent operatorComponent, int destinationIndex)
        {
            MoveComponent(operatorComponent, destinationIndex, _operatorComponents);
        }

        private void MoveDetectorComponent(DetectorComponent detectorComponent, int destinationIndex)
        {
            MoveComponent(detectorComponent, destinationIndex, _detectorComponents);
        }

        private void MoveComponent<T>(T alignmentComponent, int destinationIndex, OrderedSetReadOnlyCache<T> listOfComponents)
            where T : AlignmentComponent
        {
            CancelIfInProgress();

            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            NullCheckHelper.ThrowIfNullArg(listOfComponents);
            // destinationIndex may equal Count, meaning the end of the list. Any value outside
            // 0..Count throws before the set changes.
            if ((destinationIndex < 0)
                || (destinationIndex > listOfComponents.Count))
            {
                throw new ArgumentOutOfRangeException(nameof(destinationIndex));
            }
            if (!listOfComponents.Contains(alignmentComponent))
            {
                throw new ArgumentException(Properties.Resources.ComponentMustAlreadyExistInAlignmentObject);
            }

            // destinationIndex is a position in the list before removal. When moving forward,
            // removing the component shifts later items left by one, so the target drops by one.
            // In [A, B, C], moving A to 3 gives 2 and yields [B, C, A]. Moving A to 1 becomes 0
            // and leaves the order unchanged.
            int originalIndex = listOfComponents.IndexOf(alignmentComponent);
            if (originalIndex == destinationIndex) return;
            if (originalIndex < destinationIndex) destinationIndex--;
            listOfComponents.Remove(alignmentComponent);
            listOfComponents.Insert(destinationIndex, alignmentComponent);
        }

        public void MoveComponent(AlignmentComponent componentToMove, AlignmentComponent referenceComponent, RelativePosition relativePosition)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(componentToMove);
            switch (componentToMove.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    MoveSensorComponent((SensorComponent)componentToMove, (SensorComponent)referenceComponent, relativePosition);
                    break;
                case AlignmentComponentTypes.Operator:
                    MoveOperatorComponent((OperatorComponent)componentToMove, (OperatorComponent)referenceComponent, relativePosition);
                    break;
                case AlignmentComponentTypes.Detector:
                    MoveDetectorComponent((DetectorComponent)componentToMove, (DetectorComponent)referenceComponent, relativePosition);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(componentToMove.ComponentType);
            }
        }

        private void MoveSensorComponent(SensorComponent sensorToMove, SensorComponent referenceSensorComponent, RelativePosition relativePosition)
        {
            MoveComponent(sensorToMove, referenceSensorComponent, relativePosition, _sensorComponents);
        }

        private void MoveOperatorComponent(OperatorComponent operatorToMove, OperatorComponent referenceOperatorComponent, RelativePosition relativePosition)
        {
            MoveComponent(operatorToMove, referenceOperatorComponent, relativePosition, _operatorComponents);
        }

        private void MoveDetectorComponent(DetectorComponent detectorToMove, DetectorComponent referenceDetectorComponent, RelativePosition relativePosition)
        {
            MoveComponent(detectorToMove, referenceDetectorComponent, relativePosition, _detectorComponents);
        }

        private void MoveComponent<T>(T componentToMove, T referenceComponent, RelativePosition relativePosition, OrderedSetReadOnlyCache<T> listOfComponents)
            where T : AlignmentComponent
        {
            CancelIfInProgress();

            NullCheckHelper.ThrowIfNullArg(componentToMove);
            NullCheckHelper.ThrowIfNullArg(referenceComponent);
            NullCheckHelper.ThrowIfNullArg(listOfComponents);

            // Both components must be of the same kind, and both must already be in this object's
            // set of that kind.
            if (componentToMove.ComponentType != referenceComponent.ComponentType)
            {
                throw new ArgumentException(Properties.Resources.ArgumentsMustBeSameType);
            }
            if (!listOfComponents.Contains(componentToMove))
            {
                throw new ArgumentException(string.Format(Properties.Resources.ComponentMustAlreadyExistInAlignmentObject, nameof(componentToMove)));
            }
            if (!listOfComponents.Contains(referenceComponent))
            {
                throw new ArgumentException(string.Format(Properties.Resources.ComponentMustAlreadyExistInAlignmentObject, nameof(referenceComponent)));
            }

            int originalIndex = listOfComponents.IndexOf(componentToMove);
            int referenceIndex = listOfComponents.IndexOf(referenceComponent);
            // Before uses the reference index and After the index following it; the index-based
            // move then adjusts for the removal. In [A, B, C], moving A after C gives 3, then 2,
            // producing [B, C, A]. Moving C before A gives 0, producing [C, A, B].
            if (originalIndex == referenceIndex) return;

            int destinationIndex;
            switch (relativePosition)
            {
                case RelativePosition.Before:
                    destinationIndex = referenceIndex;
                    break;
                case RelativePosition.After:
                    destinationIndex = referenceIndex + 1;
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(relativePosition);
            }
            // Dispatches through the public index overload, which repeats the disposed and kind
            // checks before reaching the generic index move.
            MoveComponent(componentToMove, destinationIndex);
        }

        private bool FindComponentByGuid(Guid guidOfComponentToFind, out AlignmentComponent foundAlignmentComponent)
        {
            // Searches sensors, then operators, then detectors and stops at the first match, so a
            // Guid present in two kinds resolves to the earlier kind.
            foundAlignmentComponent = FindComponentByGuid(guidOfComponentToFind, Sensors);
            if (foundAlignmentComponent == null)
            {
                foundAlignmentComponent = FindComponentByGuid(guidOfComponentToFind, Operators);
            }
            if (foundAlignmentComponent == null)
            {
                foundAlignmentComponent = FindComponentByGuid(guidOfComponentToFind, Detectors);
            }
            return (foundAlignmentComponent != null);
        }

        private AlignmentComponent FindComponentByGuid<T>(Guid guidOfComponentToFind, IReadOnlyList<T> listOfComponents)
            where T : AlignmentComponent
        {
            // Linear scan over the read-only view that returns null when no component has that
            // Guid.
            foreach (T foundComponent in listOfComponents)
            {
                AlignmentComponent ac = foundComponent;
                if (ac.Guid == guidOfComponentToFind)
                {
                    return ac;
                }
            }
            return null;
        }

        public AlignmentComponent DuplicateComponent(AlignmentComponent alignmentComponent)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(alignmentComponent);

            // cancels any silent execution that is currently in progress
            CancelIfInProgress();

            // The copy gets a fresh name from GetNameForComponent with the copy suffix and is
            // appended to the end of its set; the execution lists are refreshed afterwards.
            AlignmentComponent copyComponent = alignmentComponent.DuplicateComponent();
            copyComponent.Name = GetNameForComponent(copyComponent, true);
            switch (copyComponent.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    _sensorComponents.Add((SensorComponent)copyComponent);
                    break;
                case AlignmentComponentTypes.Operator:
                    _operatorComponents.Add((OperatorComponent)copyComponent);
                    break;
                case AlignmentComponentTypes.Detector:
                    _detectorComponents.Add((DetectorComponent)copyComponent);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(copyComponent.ComponentType);
            }
            UpdateAllComponentsUsedInAO();
            return copyComponent;
        }

        internal string GetNameForComponent(AlignmentComponent component, bool copy = false)
        {
            string[] currentNames;
            // Only names of the same kind count as clashes, so a sensor and an operator may share
            // a name.
            string suffix = copy ? copyRowSuffix : newRowSuffix;
            switch (component.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    currentNames = Sensors.Select((s) => s.Name).ToArray();
                    break;
                case AlignmentComponentTypes.Operator:
                    currentNames = Operators.Select((s) => s.Name).ToArray();
                    break;
                case AlignmentComponentTypes.Detector:
                    currentNames = Detectors.Select((s) => s.Name).ToArray();
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(component.ComponentType);
            }

            // Counts up from 1 until the name is free. If the component is Blob and a sensor
            // Blob_Copy_1 exists, a copy becomes Blob_Copy_2. The suffix is added to the current
            // name, so copying Blob_Copy_1 gives Blob_Copy_1_Copy_1.
            int nc = 1;
            string newName;
            do
            {
                newName = component.Name + suffix + nc.ToString();
                nc++;
            }
            while (currentNames.Contains(newName));

            return newName;
        }

        /// <summary>
        /// Updates the ordered component lists used during execution for the AlignmentObject.
        /// UpdateAllComponentsUsedInAO must be called after any changes to the AlignmentObject.
        /// It is also recommended to call after any changes to the attached control/data path lines.
        /// </summary>
        internal void UpdateAllComponentsUsedInAO(bool skipDeregistration = false)
        {
            // aOSensors and aOOperators start as copies of this object's own sensors and
            // operators, in order. ProcessInputs then appends the inputs that detectors and
            // operators take from elsewhere.
            if (aOSensors == null)
                aOSensors = new OrderedSetReadOnlyCache<SensorComponent>();
            else
                aOSensors.Clear();
            aOSensors.AddRange(Sensors);

            if (aOOperators == null)
                aOOperators = new OrderedSetReadOnlyCache<OperatorComponent>();
            else
                aOOperators.Clear();
            aOOperators.AddRange(Operators);

            // Snapshot once per refresh instead of per component
            Guid selfGuid = Guid;
            // Reads the job-level registry once and builds a Guid lookup, so ProcessInputs does
            // not query the registry for each input.
            IReadOnlyList<AlignmentComponent> availableComponents = AvailableToJobCollection.GetAlignmentComponentsList(ParentJobGuid);
            _globallyAvailableByGuid = availableComponents.Where(c => c != null).ToDictionary(c => c.Guid);

            // Process inputs for both Detectors and Operators
            for (int i = 0; i < Detectors.Count; i++)
            {
                // Detectors are processed before operators, so the inputs of detectors are
                // appended to the lists first.
                ProcessInputs(Detectors[i], selfGuid, skipDeregistration);
            }
            for (int i = 0; i < Operators.Count; i++)
            {
                ProcessInputs(Operators[i], selfGuid, skipDeregistration);
            }

            // Allocate task buffer for component execution tasks
            int taskCount = aOSensors.Count + aOOperators.Count + Detectors.Count;
            // The task count covers every entry of aOSensors and aOOperators plus the own
            // detectors. That is at least the number of tasks ExecuteAsync collects from Sensors,
            // Operators and Detectors. The array is reallocated only when the count changes.
            if (_executionTasks == null || _executionTasks.Length != taskCount)
                _executionTasks = taskCount > 0 ? new Task[taskCount] : Array.Empty<Task>();

            // Allocate buffers for measurement (and MtA) weight and data
            int measCapacity = Detectors.Count;
            // One measurement slot per detector. The five arrays are reallocated together only
            // when Detectors.Count changes, and become empty for zero detectors, so
            // CalculateResult has nothing to fill.
            if (_measOrientation == null || _measOrientation.Length != measCapacity)
            {
                if (measCapacity > 0)
                {
                    _measOrientation = new Xform_3d_type[measCapacity];
                    _measPosWeight = new Point_3d_type[measCapacity];
                    _measPosData = new Point_3d_type[measCapacity];
                    _measRotWeight = new Point_3d_type[measCapacity];
                    _measRotData = new Point_3d_type[measCapacity];
                }
                else
                {
                    _measOrientation = Array.Empty<Xform_3d_type>();
                    _measPosWeight = Array.Empty<Point_3d_type>();
                    _measPosData = Array.Empty<Point_3d_type>();
                    _measRotWeight = Array.Empty<Point_3d_type>();
                    _measRotData = Array.Empty<Point_3d_type>();
                }
            }
        }

        private void ProcessInputs(AlignmentComponent owner, Guid selfGuid, bool skipDeregistration = false)
        {
            // Walks the owner's inputs from last to first, which keeps the remaining indices valid
            // if deregistration removes an entry from that list.
            IReadOnlyList<AlignmentComponent> inputs = owner.InputComponents;
            if (inputs == null) return;

            for (int i = inputs.Count - 1; i >= 0; i--)
            {
                AlignmentComponent foundAC = inputs[i];

                // An input counts as foreign when it has no parent or its parent is a different
                // alignment object. Own components skip both branches below and are always added.
                bool foundAcParentNotSelf = foundAC.Parent == null || foundAC.Parent.Guid != selfGuid;
                bool foundAcInGlobalComponents = _globallyAvailableByGuid.ContainsKey(foundAC.Guid);

                // A foreign input that is in the job registry as a different instance with the
                // same Guid is swapped for the registry instance, so all users of that Guid share
                // one object.
                if (foundAcParentNotSelf && foundAcInGlobalComponents)
                {
                    if (_globallyAvailableByGuid.TryGetValue(foundAC.Guid, out AlignmentComponent globalComponent)
                        && !ReferenceEquals(foundAC, globalComponent))
                    {
                        owner.ReplaceComponent(foundAC, globalComponent);
                        foundAC = globalComponent;
                    }
                }

                // A foreign input missing from the registry is detached from its owner and left
                // out of the lists. When skipDeregistration is set, as during deserialization, it
                // is kept and added like any other input.
                if (!foundAcInGlobalComponents && foundAcParentNotSelf && !skipDeregistration)
                {
                    owner.DeregisterInputComponent(foundAC, false);
                    continue;
                }

                // Kept inputs are appended to the execution lists. Detectors used as inputs go
                // into neither list.
                if (foundAC is SensorComponent sensor)
                {
                    aOSensors.Add(sensor);
                }
                else if (foundAC is OperatorComponent oper)
                {
                    aOOperators.Add(oper);
                }
            }
        }

        public bool DeleteComponent(AlignmentComponent alignmentComponent)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(alignmentComponent);

            CancelIfInProgress();

            if (alignmentComponent == null)
            {
                throw new ArgumentNullException(Properties.Resources.ArgumentCannotBeNull);
            }

            bool success = false;
            switch (alignmentComponent.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    success = _sensorComponents.Remove((SensorComponent)alignmentComponent);
                    break;
                case AlignmentComponentTypes.Operator:
                    success = _operatorComponents.Remove((OperatorComponent)alignmentComponent);
                    break;
                case AlignmentComponentTypes.Detector:
                    success = _detectorComponents.Remove((DetectorComponent)alignmentComponent);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(alignmentComponent.ComponentType);
            }
            // A component not found in its set is neither deleted nor unregistered, and false is
            // returned.
            if (success)
            {
                // Only objects that belong to a job touch the job registry here.
                if (ParentJobGuid != DEFAULT_GUID)
                {
                    if (alignmentComponent is not DetectorComponent)  // Is required input for a timetable -> remove only at the timetable deletion, not detector deletion
                        AvailableToJobCollection.RemoveComponent(ParentJobGuid, alignmentComponent);
                }
                // The component's own DeleteComponent runs once it is out of the set, and the
                // refresh then rebuilds the lists and buffers without it.
                alignmentComponent.DeleteComponent();
                UpdateAllComponentsUsedInAO();
            }
            return success;
        }

        /// <summary>
        /// Every own sensor and operator is removed from the registry under the old job Guid,
        /// whatever its AvailableInJob flag, before the Guid changes. UpdateComponentAvailableToJob
        /// then adds back, under the new Guid, only those marked AvailableInJob.
        /// </summary>
        public void UpdateParentJobGuid(Guid newGuid)
        {
            foreach (SensorComponent sc in _sensorComponents)
            {
                // force update GUID of job in list of available sensor components
                AvailableToJobCollection.RemoveComponent(ParentJobGuid, sc);
            }
            foreach (OperatorComponent oc in _operatorComponents)
            {
                // force update GUID of job in list of available operator components
                AvailableToJobCollection.RemoveComponent(ParentJobGuid, oc);
            }
            _parentJobGuid = newGuid;
            UpdateComponentAvailableToJob();
        }

        public void UpdateComponentAvailableToJob()
        {
            ThrowIfDisposed();

            // Registers or unregisters each own sensor and operator according to its
            // AvailableInJob flag; detectors are not visited.
            CancelIfInProgress();

            foreach (SensorComponent sensor in Sensors)
            {
                UpdateComponentAvailableToJob(sensor);
            }
            foreach (OperatorComponent @operator in Operators)
            {
                UpdateComponentAvailableToJob(@operator);
            }
            // detector components are not stored at job level unless they are the Input for a timetable
        }


        public bool UpdateComponentAvailableToJob(AlignmentComponent alignmentComponent)
        {
            ThrowIfDisposed();
            NullCheckHelper.ThrowIfNullArg(alignmentComponent);
            // Returns false only for an available detector, which is never registered. Otherwise
            // the component is added or removed and true is returned.
            if (alignmentComponent.AvailableInJob)
            {
                // don't store detectors
                if (alignmentComponent is DetectorComponent)
                {
                    return false;
                }

                AvailableToJobCollection.AddComponent(_parentJobGuid, alignmentComponent);
                return true;
            }
            else
            {
                AvailableToJobCollection.RemoveComponent(_parentJobGuid, alignmentComponent);
                return true;
            }
        }

        public void RefreshAvailableComponents()
        {
            ThrowIfDisposed();

            // Order matters: the registry is updated first, so the following refresh can find
            // inputs that just became available instead of deregistering them.
            UpdateComponentAvailableToJob();
            // detector components that are not available to a job have a chance of becoming available now.
            UpdateAllComponentsUsedInAO();
        }


        // AlignmentObject DB interaction

        /// <summary>
        /// Sets DB timestamp for override and replaces attached sensor Alignment Inputs with the data available in the attached database.
        /// </summary>
        public bool SetSensorDBOverride(DateTime selectedDT)
        {
            // The timestamp is stored even if the database has no such entry; the parameterless
            // overload then falls back to the first entry.
            if (aODatabase != null)
            {
                aODatabase.currDateTime = selectedDT;
            }
            return SetSensorDBOverride();
        }

        /// <summary>
        /// Sets DB timestamp for override and replaces attached sensor Alignment Inputs with the data available in the attached database for the current timestamp.
        /// </summary>
        public bool SetSensorDBOverride()
        {
            bool success = false;
            // Two modes: database images when OverrideWithMasterImages is false, and each sensor's
            // own master image when it is true.
            if (!OverrideWithMasterImages)
            {
                // With no database or no entries, every sensor's bitmap override is cleared and
                // false is returned. DatabaseOverrideEnabled still follows the config flags, so
                // sensors can remain in override mode with no bitmap set.
                if (aODatabase == null || aODatabase.ImageGroupsByTime == null || aODatabase.ImageGroupsByTime.Count == 0)
                {
                    foreach (SensorComponent sensor in aOSensors)
                    {
                        sensor.DatabaseOverrideEnabled = ImageDatabaseConfig.OverrideSensorsWithDB || ImageDatabaseConfig.OverrideSensorsWithMasterImages;
                        sensor.DBBitmapOverride = null;
                        sensor.OverrideWithMasterImage = false;
                        sensor.SetNextBitmapInfoOverride(null);
                    }
                    return false;
                }

                DateTime currentTime = aODatabase.currDateTime;
                if (!aODatabase.ImageGroupsByTime.ContainsKey(currentTime))
                {
                    // A missing timestamp falls back to the entry at index 0 without changing
                    // currDateTime.
                    currentTime = aODatabase.GetEntryByIndex(0);
                }

                // Null entries and entries without a bitmap are dropped before matching, so the
                // remaining images move up.
                List<BitmapInfo> bitmapInfos = aODatabase.ImageGroupsByTime[currentTime].Where(sbi => sbi != null && sbi.BitmapInfo != null).Select(sbi => sbi.BitmapInfo).ToList();

                // Images are matched to aOSensors by position: with three sensors and two images,
                // the first two sensors get images and the third gets none. AfterRunDatabaseUpdate
                // stores images in Sensors order and aOSensors begins with Sensors, so own sensors
                // line up when every sensor stored an image. Returns true if at least one sensor
                // received an image.
                for (int i = 0; i < aOSensors.Count; i++)
                {
                    SensorComponent sensor = aOSensors[i];
                    sensor.DatabaseOverrideEnabled = ImageDatabaseConfig.OverrideSensorsWithDB || ImageDatabaseConfig.OverrideSensorsWithMasterImages;

                    // Clearing first means a sensor beyond the image count does not keep a bitmap
                    // from an earlier call.
                    sensor.SetNextBitmapInfoOverride(null);
                    if (i < bitmapInfos.Count)
                    {
                        BitmapInfo bitmapInfo = bitmapInfos[i];
                        if (bitmapInfo != null)
                        {
                            sensor.SetNextBitmapInfoOverride(bitmapInfo);
                            success = true;
                        }
                    }
                }
            }
            else
            {
                foreach (var sensor in aOSensors)
                {
                    sensor.DatabaseOverrideEnabled = ImageDatabaseConfig.OverrideSensorsWithDB || ImageDatabaseConfig.OverrideSensorsWithMasterImages;
                    sensor.SetNextBitmapInfoOverride(null);
                    // success becomes true for any non-empty aOSensors, even when a sensor's
                    // MasterImage is null.
                    sensor.SetNextBitmapInfoOverride(sensor.MasterImage);
                    success = true;
                    // A sensor from outside this object can exist as separate instances with the
                    // same Guid in detector inputs. Each such instance gets the same flag and
                    // master image, so they all behave alike.
                    if (sensor.Parent != this)
                    {
                        var similarSensors = Detectors
                            .SelectMany(d => d.InputComponents.OfType<SensorComponent>()
                                .Where(i => i.Guid == sensor.Guid))
                            .ToList();
                        similarSensors.ForEach(i =>
                        {
                            i.DatabaseOverrideEnabled = sensor.DatabaseOverrideEnabled;
                            i.SetNextBitmapInfoOverride(sensor.MasterImage);
                        });
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Clears the override with db and replaces the attached sensor Alignment Inputs with the master image.
        /// </summary>
        public void ClearAllDBOverrides()
        {
            // Turns off both config flags and master-image mode, so later runs use live inputs
            // until an override is set again.
            ImageDatabaseConfig.OverrideSensorsWithDB = false;
            ImageDatabaseConfig.OverrideSensorsWithMasterImages = false;
            OverrideWithMasterImages = false;
            foreach (var sensor in aOSensors)
            {
                sensor.DatabaseOverrideEnabled = false;
                sensor.DBBitmapOverride = null;
                sensor.OverrideWithMasterImage = false;
                sensor.SetNextBitmapInfoOverride(null);
                // Same-Guid instances in detector inputs are cleared as well, matching the way
                // SetSensorDBOverride set them.
                if (sensor.Parent != this)
                {
                    var similarSensors = Detectors
                        .SelectMany(d => d.InputComponents.OfType<SensorComponent>()
                            .Where(i => i.Guid == sensor.Guid))
                        .ToList();
                    similarSensors.ForEach(i =>
                    {
                        i.DatabaseOverrideEnabled = sensor.DatabaseOverrideEnabled;
                        i.SetNextBitmapInfoOverride(null);
                    });
                }
            }
        }

        /// <summary>
        /// Clears any existing database and initializes a new, empty one.
        /// </summary>
        public void ClearAndInitializeNewDatabase()
        {
            // Release old DB instance
            aODatabase?.Dispose();
            // Assigning null through the property unsubscribes the old database before the new one
            // is attached.
            aODatabase = null;

            // Create new path and new DB instance
            ImageDatabasePath = CreateNewDatabasePath();
            aODatabase = new AODatabase(ImageDatabasePath);
            // The new database immediately records the current job, group and object names.
            ApplySourceJobInfoToDatabase();
        }

        private void ApplySourceJobInfoToDatabase()
        {
            AODatabase db = aODatabase;
            if (db == null)
                return;
            // Keeps the database's existing SourceJobPath; only UpdateSourceJobInfo with a path
            // changes it.
            db.SetSourceJobInfo(JobName ?? string.Empty, db.SourceJobPath ?? string.Empty, GroupName ?? string.Empty, Name ?? string.Empty);
        }

        /// <summary>
        /// Updates source job name when the job is renamed or moved. Pass jobPath to also update the job path.
        /// </summary>
        public void UpdateSourceJobInfo(string jobName, string jobPath = null)
        {
            // A null jobPath keeps the database's current SourceJobPath.
            JobName = jobName ?? string.Empty;
            AODatabase db = aODatabase;
            if (db == null)
                return;
            db.SetSourceJobInfo(JobName, jobPath ?? db.SourceJobPath ?? string.Empty, GroupName ?? string.Empty, Name ?? string.Empty);
        }



        public void QueueAllSensorScanControllerCommands()
        {
            // Takes the camera reservation only when live camera inputs are needed. On success it
            // is kept for the following ExecutePrimaryAsync, which finds it already held.
            EnsureCameraOperationReservation();

            try
            {
                // Starts the stopwatch that ExecutePrimaryAsync reuses, so the reported time is
                // measured from this point.
                processStopwatch = Stopwatch.StartNew();

                foreach (SensorComponent sensor in Sensors) // reset CTS for all sensors before queuing upcoming frames to reduce risk of extra frames
                {
                    sensor.ResetCancellationTokenSource();
                }

                // Sensors in database override mode get no scanner commands; SetSensorDBOverride
                // supplies their next input instead.
                foreach (SensorComponent sensor in Sensors)
                {
                    if (!sensor.DatabaseOverrideEnabled)
                    {
                        sensor.QueueSensorScannerCommands();
                    }
                }
            }
            catch
            {
                // Any failure while queuing gives the reservation back before rethrowing, so a
                // failed start does not keep the camera reserved.
                ReleaseCameraOperationReservation();
                throw;
            }
        }

        private bool RequiresCameraOperationReservation()
        {
            // No reservation is needed when inputs come from the database or master images, or the
            // source is not the live camera. Otherwise one is needed only if some camera sensor is
            // not in database override mode.
            if (ImageDatabaseConfig.OverrideSensorsWithDB || ImageDatabaseConfig.OverrideSensorsWithMasterImages || ImageDatabaseConfig.Source != AcquisitionSource.LiveCamera)
                return false;

            return Sensors.Any(sensor => sensor is ICameraSensor && sensor.DatabaseOverrideEnabled == false);
        }

        private void EnsureCameraOperationReservation(
            CameraOperationReservation parentReservation = null,
            bool forceReservation = false)
        {
            // forceReservation skips that test, and an already held reservation is reused.
            if (!forceReservation && !RequiresCameraOperationReservation())
                return;

            if (cameraOperationReservation != null)
                return;

            // When the controller refuses, an InvalidOperationException names the operation
            // currently using the camera. parentReservation is passed through to the controller
            // with the request.
            if (!Singleton<DataCaptureController>.Instance.TryReserveCameraOperation(
                    CameraOperationKind.AlignmentObject,
                    parentReservation,
                    out CameraOperationReservation reservation))
            {
                throw new InvalidOperationException(
                    string.Format(
                        Resources.CameraBusyWithOperation,
                        Singleton<DataCaptureController>.Instance.CurrentCameraOperation));
            }

            // If another thread stored a reservation between the null check and here, that one is
            // kept and the one just obtained is disposed, so at most one is held.
            if (Interlocked.CompareExchange(ref cameraOperationReservation, reservation, null) != null)
            {
                reservation.Dispose();
            }
        }

        private void ReleaseCameraOperationReservation()
        {
            // Exchanging with null makes release idempotent: the first call disposes the
            // reservation, and later calls find null and do nothing.
            CameraOperationReservation reservation = Interlocked.Exchange(ref cameraOperationReservation, null);
            reservation?.Dispose();
        }

        internal async Task ExecuteComponentPrimaryAsync(AlignmentComponent alignmentComponent)
        {
            if (alignmentComponent is null)
                throw new ArgumentNullException(nameof(alignmentComponent));

            ThrowIfDisposed();
            // Forces a reservation for a live camera sensor not in override mode, regardless of
            // the config flags. Other components reserve only when
            // RequiresCameraOperationReservation asks for it.
            bool forceReservation = alignmentComponent is ICameraSensor
                                     && alignmentComponent is SensorComponent sensor
                                     && !sensor.DatabaseOverrideEnabled;
            EnsureCameraOperationReservation(forceReservation: forceReservation);
            try
            {
                // Runs only this component's primary step, without resetting the component or the
                // object state. The reservation is released whatever the outcome.
                await alignmentComponent.ComponentExecutePrimary().ConfigureAwait(false);
            }
            finally
            {
                ReleaseCameraOperationReservation();
            }
        }

        /// <summary>
        /// Returns the camera acquisition time of the first live camera in
        /// milliseconds, or 0 when no participating sensor used the camera.
        /// </summary>
        private double GetFirstCameraExcludedMs()
        {
            // Only the first camera sensor with a positive ExcludedDowntimeUs counts, converted
            // from µs to ms: 2500 µs gives 2.5. Downtime of any further camera sensors is not
            // subtracted.
            foreach (SensorComponent sensor in Sensors)
            {
                if (sensor is ICameraSensor cam && cam.ExcludedDowntimeUs > 0)
                    return cam.ExcludedDowntimeUs / 1000.0;
            }
            return 0;
        }

        public Task ExecutePrimaryAsync(bool resetExecution)
        {
            // Same as the two-argument form with no parent reservation.
            return ExecutePrimaryAsync(resetExecution, null);
        }

        public async Task ExecutePrimaryAsync(
            bool resetExecution,
            CameraOperationReservation parentReservation)
        {
            ThrowIfDisposed();

            // The outer try releases the reservation even if the stopwatch setup throws. The inner
            // finally releases it first, and the second release then does nothing.
            EnsureCameraOperationReservation(parentReservation);
            try
            {

            // Reuses a running stopwatch from QueueAllSensorScanControllerCommands, restarts a
            // stopped one, or starts a new one, so a direct call without queuing measures only
            // this method.
            Stopwatch localStopwatch = processStopwatch;
            if (localStopwatch is null)
            {
                localStopwatch = Stopwatch.StartNew();
                processStopwatch = localStopwatch;
            }
            else if (!localStopwatch.IsRunning)
            {
                localStopwatch.Restart();
            }

            bool executionFailed = false;
            try
            {
                // Because of ConfigureAwait(false), the rest of this method, including event
                // handlers, may continue on a thread-pool thread rather than in the caller's
                // context.
                await ExecuteAsync(ExecutionMode.PrimaryMode, resetExecution)
                    .ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Let the finally publish the failed state before observers react.
                executionFailed = true;
                throw;
            }
            finally
            {
                // The finally runs on success and on failure alike, so state, timing and the
                // completion event are always published.
                localStopwatch.Stop();

                // Refresh per-run analytics so the UI completion event reads current values.
                // Subtract the camera acquisition time from the object total so
                // only sensor + operator + detector processing remains.
                double totalMs = localStopwatch.Elapsed.TotalMilliseconds;
                // Example: 120 ms elapsed and 80 ms of camera downtime give ExecutionTimeMs = 40.
                double cameraMs = GetFirstCameraExcludedMs();
                ExecutionTimeMs = totalMs - cameraMs;

                if (!executionFailed)
                {
                    // CalculateResult runs only after a run without exceptions, and before
                    // OnPrimaryExecutionCompleted, so the destination transform, the database and
                    // _lastComputedTransform are current when the completion event and CSV row
                    // read them. After a failed run they keep the previous run's values.
                    CalculateResult();
                }

                // Released before the completion event, so a handler that starts another run does
                // not find the camera still reserved by this one.
                ReleaseCameraOperationReservation();

                OnPrimaryExecutionCompleted();

                // Clears the stopwatch only if no other call has replaced it meanwhile, so the
                // next run starts a fresh measurement.
                if (ReferenceEquals(processStopwatch, localStopwatch))
                {
                    processStopwatch = null;
                }
            }

            }
            finally
            {
                ReleaseCameraOperationReservation();
            }
        }

        private async Task ExecuteAsync(ExecutionMode executionMode, bool resetExecution)
        {
            // Cancels a still running execution of the components before starting a new one; the
            // object's execution states are overwritten just below.
            CancelIfInProgress();

            // The camera check applies only to live camera input with no override active.
            if (!ImageDatabaseConfig.OverrideSensorsWithDB
                && !ImageDatabaseConfig.OverrideSensorsWithMasterImages
                && ImageDatabaseConfig.Source == AcquisitionSource.LiveCamera)
            {
                ThrowIfCameraNotInitialized();
            }

            switch (executionMode)
            {
                case ExecutionMode.PreloadMode:
                    if (resetExecution)
                    {
                        ResetPreloadExecution();
                    }
                    _preloadExecutionState = AlignmentExecutionState.Started;
                    break;
                case ExecutionMode.PrimaryMode:
                    if (resetExecution)
                    {
                        ResetPrimaryExecution();
                    }
                    _primaryExecutionState = AlignmentExecutionState.Started;
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(executionMode);
            }

            _executionTaskCount = 0;
            // All sensor, operator and detector tasks are started in that order without waiting in
            // between, then awaited together. Any ordering between components must come from the
            // components themselves.
            CollectComponentTasks(executionMode, Sensors);
            CollectComponentTasks(executionMode, Operators);
            CollectComponentTasks(executionMode, Detectors);

            if (_executionTaskCount > 0)
            {
                // Take limits the wait to this run's tasks. If several tasks fail, await rethrows
                // the first exception of the aggregate.
                await Task.WhenAll(_executionTasks.Take(_executionTaskCount)).ConfigureAwait(false);
            }
        }

        private void CollectComponentTasks<T>(ExecutionMode executionMode, IReadOnlyList<T> listOfComponents)
            where T : AlignmentComponent
        {
            for (int i = 0; i < listOfComponents.Count; i++)
            {
                AlignmentComponent component = listOfComponents[i];
                // Claims only components without a parent; a component already owned elsewhere
                // keeps its parent.
                if (component.Parent is null)
                    component.Parent = this;

                switch (executionMode)
                {
                    case ExecutionMode.PreloadMode:
                        // The buffer index is not bounds-checked here; it relies on
                        // UpdateAllComponentsUsedInAO having sized _executionTasks for the current
                        // component counts.
                        _executionTasks[_executionTaskCount++] = component.ComponentExecutePreload();
                        break;
                    case ExecutionMode.PrimaryMode:
                        _executionTasks[_executionTaskCount++] = component.ComponentExecutePrimary();
                        break;
                }
            }
        }

        public void ResetPrimaryExecution()
        {
            ThrowIfDisposed();

            ResetPrimaryExecution(Sensors);
            ResetPrimaryExecution(Operators);
            ResetPrimaryExecution(Detectors);
            // Marks the destination transform Uninitialized unless output is disabled with
            // int.MaxValue or a detector reads its reference offset from that same transform,
            // which would otherwise have its input cleared before the run.
            if (DestinationTransform != int.MaxValue && !UsesDestinationTransformAsDetectorReference())
                Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[DestinationTransform].SetState(TransformStates.Uninitialized);
            _primaryExecutionState = AlignmentExecutionState.NotStarted;
            // Status returns to None so that OnExecutionCompleted can set Pass again.
            _status = ALIGNMENTSTATUS_DEFAULT;
        }

        public void ResetPreloadExecution()
        {
            ThrowIfDisposed();

            ResetPreloadExecution(Sensors);
            ResetPreloadExecution(Operators);
            ResetPreloadExecution(Detectors);
            _preloadExecutionState = AlignmentExecutionState.NotStarted;
        }

        private void ResetPreloadExecution<T>(IReadOnlyList<T> listOfComponents)
            where T : AlignmentComponent
        {
            ResetExecution(listOfComponents, ExecutionMode.PreloadMode);
        }

        private void ResetPrimaryExecution<T>(IReadOnlyList<T> listOfComponents)
            where T : AlignmentComponent
        {
            ResetExecution(listOfComponents, ExecutionMode.PrimaryMode);
        }

        private void ResetExecution<T>(IReadOnlyList<T> listOfComponents, ExecutionMode executionMode)
            where T : AlignmentComponent
        {
            // Cancels any running execution before resetting; the primary reset passes false to
            // each component.
            CancelIfInProgress();

            foreach (T ac in listOfComponents)
            {
                switch (executionMode)
                {
                    case ExecutionMode.PreloadMode:
                        ac.ResetComponentPreloadExecution();
                        break;
                    case ExecutionMode.PrimaryMode:
                        ac.ResetComponentPrimaryExecution(false);
                        break;
                    default:
                        throw EnumHelper.GetEnumNotHandledException(executionMode);
                }
            }
        }

        public async Task ExecutePreloadAsync()
        {
            ThrowIfDisposed();

            EnsureCameraOperationReservation();
            try
            {
                try
                {
                    // Preload always resets every component's preload state first.
                    await ExecuteAsync(ExecutionMode.PreloadMode, true);
                }
                finally
                {
                    // Releases the reservation and marks preload Completed even when a component
                    // throws. The failure state comes from component statuses, and the exception
                    // still reaches the caller.
                    ReleaseCameraOperationReservation();
                    OnPreloadExecutionCompleted();
                }
            }
            finally
            {
                ReleaseCameraOperationReservation();
            }
        }

        internal List<AlignmentComponent> GetAvailableInputComponents(AlignmentComponent targetComponent, bool includeExistingInputs)
        {
            ThrowIfDisposed();
            NullCheckHelper.ThrowIfNullArg(targetComponent);
            // Sensors take no inputs and get an empty list. Operators share the detector path and
            // also get a circular-dependency filter.
            bool isOperator = false;
            switch (targetComponent.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    return new List<AlignmentComponent>();
                case AlignmentComponentTypes.Operator:
                    isOperator = true;
                    // fall-through intended
                    goto case AlignmentComponentTypes.Detector;
                case AlignmentComponentTypes.Detector:
                    List<AlignmentComponent> availableComponents = new List<AlignmentComponent>();
                    // Candidates are job-level components first, then own sensors and operators.
                    // Duplicates are dropped while keeping the first position, and the target
                    // itself is removed. Own detectors are never candidates.
                    availableComponents.AddRange(AvailableToJobCollection.GetAlignmentComponentsList(_parentJobGuid));
                    availableComponents.AddRange(Sensors);
                    availableComponents.AddRange(Operators);
                    availableComponents = HelperMethods.RemoveDuplicatesPreserveOrder(availableComponents);
                    availableComponents.Remove(targetComponent);
                    if (!includeExistingInputs)
                    {
                        // With includeExistingInputs false, components already wired to the target
                        // are removed, leaving only new choices.
                        availableComponents.RemoveAll(c => targetComponent.InputComponents.Contains(c));
                    }
                    if (isOperator)
                    {
                        // Walks backwards so that RemoveAt does not shift items not yet checked.
                        // Any candidate for which CheckCircularDependency returns true is dropped.
                        for (int i = availableComponents.Count - 1; i >= 0; i--)
                        {
                            if (targetComponent.CheckCircularDependency(availableComponents[i]))
                            {
                                availableComponents.RemoveAt(i);
                            }
                        }
                    }
                    return availableComponents;
                default:
                    throw EnumHelper.GetEnumNotHandledException(targetComponent.ComponentType);
            }
        }

        public bool Contains(AlignmentComponent alignmentComponent)
        {
            ThrowIfDisposed();

            NullCheckHelper.ThrowIfNullArg(alignmentComponent);

            bool contains;
            // Searches only the set of the component's own kind, so a component borrowed as an
            // input is not reported.
            switch (alignmentComponent.ComponentType)
            {
                case AlignmentComponentTypes.Sensor:
                    contains = Sensors.Contains(alignmentComponent);
                    break;
                case AlignmentComponentTypes.Operator:
                    contains = Operators.Contains(alignmentComponent);
                    break;
                case AlignmentComponentTypes.Detector:
                    contains = Detectors.Contains(alignmentComponent);
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(alignmentComponent.ComponentType);
            }
            return contains;
        }

        public void ClearAllExceptions()
        {
            ThrowIfDisposed();

            // Cancels a running execution first, then clears exceptions on own components only.
            CancelIfInProgress();

            List<AlignmentComponent> allComponents = new List<AlignmentComponent>();
            allComponents.AddRange(Sensors);
            allComponents.AddRange(Operators);
            allComponents.AddRange(Detectors);
            foreach (AlignmentComponent alignmentComponent in allComponents)
            {
                alignmentComponent.ClearException();
            }
        }

        public void CancelExecution()
        {
            ThrowIfDisposed();

            try
            {
                CancelExecution(Sensors);
                CancelExecution(Operators);
                CancelExecution(Detectors);
                // Status becomes Canceled only if neither preload nor primary had completed. Both
                // states are then forced to Completed, so OperationInProgress reports false
                // afterwards; no completion handler is run by this method.
                if (PreloadExecutionState != AlignmentExecutionState.Completed
                    && PrimaryExecutionState != AlignmentExecutionState.Completed)
                {
                    _status = AlignmentStatus.Canceled;
                }
                _preloadExecutionState = AlignmentExecutionState.Completed;
                _primaryExecutionState = AlignmentExecutionState.Completed;
            }
            finally
            {
                ReleaseCameraOperationReservation();
            }
        }

        private void CancelExecution<T>(IReadOnlyList<T> listOfComponents)
            where T : AlignmentComponent
        {
            foreach (T ac in listOfComponents)
            {
                // Null entries are skipped.
                ac?.CancelExecution();
            }
        }

        private void OnPreloadExecutionCompleted()
        {
            OnExecutionCompleted(ExecutionMode.PreloadMode);
        }

        private void OnPrimaryExecutionCompleted()
        {
            OnExecutionCompleted(ExecutionMode.PrimaryMode);
        }

        private void CalculateResult()
        {
            _measCount = 0;
            // Any nonzero value marks the run invalid. It is set to 1 at the first failing
            // detector, and the loop stops there.
            uint OrientationInvalidCount = 0;

            // measurement-to-alignment option
            bool isMtAEnabled = Detectors.Count > 0 && Detectors.All(detector =>
                detector.Tool == AlignmentComponentTools.DetectorCognexFindLine ||
                detector.Tool == AlignmentComponentTools.DetectorCognexCaliper);
            // Measurement-to-alignment mode applies only when there is at least one detector and
            // every detector is a FindLine or Caliper tool. The offset is then used only if all
            // detectors report the same reference offset transform.
            int offsetTransformIndex = -1;
            bool isOffsetTransformValid = false;
            if (isMtAEnabled)
            {
                isOffsetTransformValid = TryGetCommonDetectorReferenceOffset(out offsetTransformIndex);
            }
            Xform_3d_type offsetXform = BindableTransform.IDENTITY_TRANSFORM;
            Xform_3d_type invOffsetXform = BindableTransform.IDENTITY_TRANSFORM;
            if (isOffsetTransformValid)
            {
                // Waits for the offset transform's value. If no value is obtained, the run
                // continues without offset correction. The inverse is computed once for all
                // detectors.
                isOffsetTransformValid = Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[offsetTransformIndex].TryWaitAndGetValue(out offsetXform);
                if (isOffsetTransformValid)
                {
                    ScanPackLib.spk_inv_xform(ref offsetXform, ref invOffsetXform);
                }
            }

            for (int i = 0; i < Detectors.Count; i++)
            {
                DetectorComponent dc = Detectors[i];
                // A detector without results, or with any result other than Pass, stops collection
                // and no fit is done. The outcome is the identity transform with state Invalid.
                if (dc.ComponentResults == null)
                {
                    OrientationInvalidCount = 1;
                    break;
                }
                if (dc.ComponentResults is DetectorComponentResults detectorResults)
                {
                    if (detectorResults.DetectorResults != DetectorResultEnum.Pass)
                    {
                        OrientationInvalidCount = 1;
                        break;
                    }

                    Xform_3d_type orientation = HelperMethods.Transformation_To_Xform_3d_type(detectorResults.DetectorOrientation);
                    // For these tools the orientation's translation part is zeroed, keeping only
                    // its axes.
                    if (dc.Tool == AlignmentComponentTools.DetectorCognexBlob
                        || dc.Tool == AlignmentComponentTools.DetectorCognexPatMax
                        || dc.Tool == AlignmentComponentTools.DetectorCognexFindCircle
                        || dc.Tool == AlignmentComponentTools.DetectorCognexFindEllipse)
                    {
                        orientation.Dx = 0;
                        orientation.Dy = 0;
                        orientation.Dz = 0;
                    }
                    if (dc.Tool == AlignmentComponentTools.DetectorCognexFindLine)
                    {
                        // The found line should produce y positive, regardless of direction selection, to match other detectors: Flip x and y axis
                        float temp = orientation.Xx;
                        float temp2 = orientation.Xy;
                        // The new X axis is the old Y axis and the new Y axis is the negated old X
                        // axis: X = (1, 0), Y = (0, 1) becomes X = (0, 1), Y = (-1, 0).
                        orientation.Xx = orientation.Yx;
                        orientation.Xy = orientation.Yy;
                        orientation.Yx = -temp;
                        orientation.Yy = -temp2;
                    }
                    Pose pose = detectorResults.ResultPose;
                    if (isOffsetTransformValid)
                    {
                        // With a valid offset, each detector pose is expressed in the offset frame
                        // by multiplying with the inverse offset. The fitted result is multiplied
                        // by the offset again below, returning it to the original frame.
                        Xform_3d_type posXform = HelperMethods.CalculateTransform(pose);
                        Xform_3d_type posCorrected = BindableTransform.IDENTITY_TRANSFORM;
                        ScanPackLib.spk_mult_xform(ref invOffsetXform, ref posXform, ref posCorrected);
                        pose = HelperMethods.CalculatePose(posCorrected);
                    }
                    // Slot _measCount receives this detector's orientation, position, rotation and
                    // weights, so the slots stay in detector order.
                    _measOrientation[_measCount] = orientation;
                    _measPosData[_measCount] = pose.ToPoint_3d_type_Position();
                    _measRotData[_measCount] = pose.ToPoint_3d_type_Rotation();
                    _measPosWeight[_measCount] = detectorResults.ResultWeight.PositionWeight;
                    _measRotWeight[_measCount] = detectorResults.ResultWeight.RotationWeight;
                    _measCount++;
                }
                else
                {
                    throw new InvalidOperationException("Unexpected results type. Expected DetectorComponentResults; found " + dc.ComponentResults.GetType().Name);
                }
            }

            // calculate alignment results based on detector results
            Xform_3d_type pXformOut = BindableTransform.IDENTITY_TRANSFORM;
            Point_3d_type pErr = default;
            uint pMeasOut = 0;// only used if PtP calculation
            // The state starts Valid only if every detector passed. Zero detectors also leave it
            // Valid with the identity transform, because no fit is attempted.
            TransformStates transformState = OrientationInvalidCount > 0 ? TransformStates.Invalid : TransformStates.Valid;
            if (OrientationInvalidCount == 0 && _measCount > 0)
            {
                // A nonzero return from the fit means failure: the state becomes Invalid and the
                // identity transform is used. pMeasOut and pErr are not read afterwards.
                if (ScanPackLib.spk_meas_2_xform_gn_2d(ref pMeasOut, (uint)_measCount, _measOrientation, _measPosWeight, _measPosData, _measRotWeight, _measRotData, ref pXformOut, ref pErr) != 0)
                {
                    // invalid transfom / unable to calculate alignment for some reason
                    transformState = TransformStates.Invalid;
                    pXformOut = BindableTransform.IDENTITY_TRANSFORM;
                }
                else
                {
                    // flip sign of xy and yx matrix elements for orientation
                    float tempXy = pXformOut.Xy;
                    float tempYx = pXformOut.Yx;
                    pXformOut.Xy = -tempXy;
                    pXformOut.Yx = -tempYx;

                    if (isOffsetTransformValid)
                    {
                        Xform_3d_type pXformCopy = pXformOut;
                        Xform_3d_type pXformCorrected = BindableTransform.IDENTITY_TRANSFORM;
                        // Premultiplying by the offset undoes the inverse offset applied to each
                        // detector pose.
                        ScanPackLib.spk_mult_xform(ref offsetXform, ref pXformCopy, ref pXformCorrected);
                        pXformOut = pXformCorrected;
                    }
                }
            }
            // Stored for AddRunData and AddRunDataToCSV, which derive the pose of a run from it.
            _lastComputedTransform = pXformOut;

            // update value and state of the destination transform
            if (DestinationTransform != int.MaxValue)
            {
                // Indexes the configured transforms by DestinationTransform; int.MaxValue skips
                // this block.
                var transform = Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[DestinationTransform];

                // When the main window exists and this thread is not its UI thread, the update is
                // posted with BeginInvoke and runs later on the UI thread; this method does not
                // wait for it. In that case ExecutionTimeMs is read when the posted delegate runs.
                Form mainForm = Application.OpenForms["MainForm"];
                if (mainForm != null && mainForm.InvokeRequired)
                {
                    mainForm.BeginInvoke((Action)(() =>
                    {
                        transform.SetValueAndState(pXformOut, transformState);
                        transform.Parent = this;
                        transform.SetParentExecutionTime(ExecutionTimeMs);
                    }));
                }
                else
                {
                    transform.SetValueAndState(pXformOut, transformState);
                    transform.Parent = this;
                    transform.SetParentExecutionTime(ExecutionTimeMs);
                }
            }

            // Runs regardless of DestinationTransform, so sensor images are stored even when
            // transform output is disabled.
            AfterRunDatabaseUpdate(OrientationInvalidCount > 0); // update DB record with result of most recent run
        }

        /// <summary>
        /// Returns true only when every detector reports a reference offset index and all indices
        /// are equal. Indices 4, 4, 4 give 4; indices 4, 4, 5, or any detector without an index,
        /// give false. Zero detectors give false because the index stays -1.
        /// </summary>
        private bool TryGetCommonDetectorReferenceOffset(out int referenceOffsetIndex)
        {
            referenceOffsetIndex = -1;

            for (int i = 0; i < Detectors.Count; i++)
            {
                if (!Detectors[i].TryGetReferenceOffsetIndex(out int currentOffsetIndex))
                    return false;

                if (referenceOffsetIndex < 0)
                {
                    referenceOffsetIndex = currentOffsetIndex;
                    continue;
                }

                if (referenceOffsetIndex != currentOffsetIndex)
                    return false;
            }

            return referenceOffsetIndex >= 0;
        }

        /// <summary>
        /// Returns true when a detector uses the same transform as its source transform.
        /// Such an alignment object intentionally feeds its required input before its own
        /// execution, so resetting the primary execution must not clear that transform.
        /// </summary>
        private bool UsesDestinationTransformAsDetectorReference()
        {
            for (int i = 0; i < Detectors.Count; i++)
            {
                if (Detectors[i].TryGetReferenceOffsetIndex(out int referenceOffsetIndex)
                    && referenceOffsetIndex == DestinationTransform)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stores the sensor images of the most recent run in the image database
        /// together with the information whether a detector failed.
        /// </summary>
        public void AfterRunDatabaseUpdate(bool detectorFailed)
        {
            // Makes sure a database is open or created before any images are written.
            EnsureDatabase();
            IReadOnlyList<SensorComponent> sensors = Sensors;
            int count = sensors.Count;
            var currentImages = new System.Collections.Generic.List<(Guid SensorGuid, BitmapInfo Info)>(count);
            for (int i = 0; i < count; i++)
            {
                SensorComponent sensor = sensors[i];
                // Only own sensors whose results are 2D processing results with a bitmap
                // contribute, in Sensors order. Others are skipped, so the list can be shorter
                // than Sensors.
                ProcessingComponentResults2D r = sensor.ComponentResults as ProcessingComponentResults2D;
                if (r?.BitmapInfo != null)
                    currentImages.Add((sensor.Guid, r.BitmapInfo));
            }
            // ImageDatabaseConfig decides from its own settings what to store for this run.
            ImageDatabaseConfig.AfterRunDatabaseUpdate(detectorFailed, aODatabase, currentImages);
        }

        /// <summary>
        /// Creates and/or loads the image database from <see cref="ImageDatabasePath"/>. See <see cref="aODatabase"/>.
        /// </summary>
        internal void EnsureDatabase()
        {
            // Reopens the file at ImageDatabasePath when it exists and otherwise creates a new
            // database at a new path; an already open database is left as it is. Source job info
            // is applied in every case.
            try
            {
                if (aODatabase == null)
                {
                    string path = ImageDatabasePath;
                    if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                    {
                        var db = new AODatabase(path);
                        db.Load();
                        aODatabase = db;
                    }
                    else
                    {
                        ClearAndInitializeNewDatabase();
                    }
                }

                ApplySourceJobInfoToDatabase();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so callers continue and aODatabase may still be null.
                RaiseLogWarningAsync(string.Format(Resources.AlignmentObjectImageDatabaseInitializationFailed, ImageDatabasePath, ex.GetType().Name, ex.Message));
            }
        }

        /// <summary>
        /// Marks the mode Completed, then derives the status from component statuses. Sensor
        /// failure takes precedence over operator failure, and operator failure over detector
        /// failure; later groups are not checked once an earlier group has failed.
        /// </summary>
        private void OnExecutionCompleted(ExecutionMode executionMode)
        {
            switch (executionMode)
            {
                case ExecutionMode.PreloadMode:
                    _preloadExecutionState = AlignmentExecutionState.Completed;
                    break;
                case ExecutionMode.PrimaryMode:
                    _primaryExecutionState = AlignmentExecutionState.Completed;
                    break;
                default:
                    throw EnumHelper.GetEnumNotHandledException(executionMode);
            }

            bool hasSensorFailed = false;
            bool hasOperatorFailed = false;
            bool hasDetectorFailed = false;
            foreach (SensorComponent sc in Sensors)
            {
                if (sc.AlignmentComponentStatus == AlignmentComponentStatus.Fail)
                {
                    hasSensorFailed = true;
                }
            }
            if (!hasSensorFailed)
            {
                foreach (OperatorComponent oc in Operators)
                {
                    if (oc.AlignmentComponentStatus == AlignmentComponentStatus.Fail)
                    {
                        hasOperatorFailed = true;
                        break;
                    }
                }
            }
            if (!hasSensorFailed && !hasOperatorFailed)
            {
                foreach (DetectorComponent dc in Detectors)
                {
                    if (dc.AlignmentComponentStatus == AlignmentComponentStatus.Fail)
                    {
                        hasDetectorFailed = true;
                        break;
                    }
                }
            }

            if (hasSensorFailed)
            {
                _status = AlignmentStatus.SensorFailed;
                _alignmentResult = ALIGNMENTCALCULATIONRESULTS_DEFAULT;
            }
            else if (hasOperatorFailed)
            {
                _status = AlignmentStatus.OperatorFailed;
                _alignmentResult = ALIGNMENTCALCULATIONRESULTS_DEFAULT;
            }
            else if (hasDetectorFailed)
            {
                _status = AlignmentStatus.DetectorFailed;
                _alignmentResult = ALIGNMENTCALCULATIONRESULTS_DEFAULT;
            }
            else if (executionMode == ExecutionMode.PrimaryMode)
            {
                // Pass is set only from None, so an existing status such as Canceled is kept. A
                // preload without failures leaves the status unchanged. Pass reflects component
                // statuses only; the fitted transform's state is reported separately on the
                // destination transform.
                if (_status == ALIGNMENTSTATUS_DEFAULT)
                {
                    _status = AlignmentStatus.Pass;
                    _alignmentResult = new AlignmentCalculationResults();
                }
            }

            // Record total alignment execution time (in microseconds).
            if (!ReferenceEquals(_alignmentResult, ALIGNMENTCALCULATIONRESULTS_DEFAULT))
            {
                // Stored in microseconds: 40 ms becomes 40000.
                _alignmentResult.TotalAlignmentTimeUs = ExecutionTimeMs * 1000.0;
            }

            // Execution related events shall be triggered for the primary execution, only
            if (executionMode == ExecutionMode.PrimaryMode)
            {
                // Handlers run synchronously on this thread before the CSV row is queued.
                TriggerEvent(ExecutionCompleted);

                if (CanWriteToCsv())
                {
                    // The row is written on a pool thread, so disk access does not delay
                    // completion. It reads _lastComputedTransform and ExecutionTimeMs when it
                    // runs.
                    Task.Run(() => AddRunDataToCSV());
                }
            }
        }

        private void TriggerEvent(GenericDelegate<AlignmentObject> targetEvent)
        {
            if (targetEvent == null)
                return;
            // Each handler runs in subscription order. An exception from one handler skips the
            // remaining ones and propagates out of OnExecutionCompleted.
            foreach (GenericDelegate<AlignmentObject> @delegate in targetEvent.GetInvocationList())
            {
                @delegate(this);
            }
        }

        private bool OperationInProgress()
        {
            // Only Started counts as in progress; NotStarted and Completed do not.
            return (PrimaryExecutionState == AlignmentExecutionState.Started
                || PreloadExecutionState == AlignmentExecutionState.Started);
        }

        private void CancelIfInProgress()
        {
            // Cancels own components only and leaves the execution states unchanged.
            if (OperationInProgress())
            {
                CancelExecution(Sensors);
                CancelExecution(Operators);
                CancelExecution(Detectors);
            }
        }

        private void ThrowIfCameraNotInitialized()
        {
            // If the camera is connected nothing more is checked. Otherwise any camera sensor
            // among the own sensors makes this throw.
            if (Singleton<DataCaptureController>.Instance.IsCameraConnected())
                return;
            foreach (SensorComponent sc in Sensors)
            {
                if (sc is ICameraSensor)
                {
                    if (!Singleton<DataCaptureController>.Instance.IsCameraConnected())
                    {
                        throw new InvalidOperationException(Properties.Resources.CameraIsNotInitialized);
                    }
                }
            }
        }

        public bool HasAnyCameraSensor()
        {
            ThrowIfDisposed();

            // Cancels a running execution as a side effect before answering.
            CancelIfInProgress();

            // A source other than the live camera counts as having no camera sensor.
            if (ImageDatabaseConfig.Source != AcquisitionSource.LiveCamera)
                return false;

            foreach (SensorComponent sensor in Sensors)
            {
                if (sensor is ICameraSensor)
                {
                    return true;
                }
            }
            return false;
        }

        public void UpdateName(string newName)
        {
            Name = newName;
        }

        public bool AreRequiredTransformsReady()
        {
            // Checks aOSensors and aOOperators, which include inputs borrowed from the job, plus
            // the own detectors. It stops at the first component that is not ready.
            for (int i = 0; i < aOSensors.Count; i++)
            {
                if (!aOSensors[i].AreRequiredTransformsReady())
                {
                    return false;
                }
            }

            for (int i = 0; i < aOOperators.Count; i++)
            {
                if (!aOOperators[i].AreRequiredTransformsReady())
                {
                    return false;
                }
            }

            for (int i = 0; i < Detectors.Count; i++)
            {
                if (!Detectors[i].AreRequiredTransformsReady())
                {
                    return false;
                }
            }

            return true;
        }

        public void SetGuid()
        {
            // Gives the object and each own component a new Guid.
            _guid = Guid.NewGuid();
            List<AlignmentComponent> acs = new List<AlignmentComponent>();
            acs.AddRange(_sensorComponents);
            acs.AddRange(_operatorComponents);
            acs.AddRange(_detectorComponents);
            foreach (AlignmentComponent ac in acs)
            {
                ac.SetGuid();
            }

            // The membership sets, and then each component's input and output sets, are rebuilt
            // after the Guid change, before anything looks components up again.
            _sensorComponents.RebuildMembershipSet();
            _operatorComponents.RebuildMembershipSet();
            _detectorComponents.RebuildMembershipSet();

            foreach (AlignmentComponent ac in acs)
            {
                ac.RebuildInputOutputMembershipSets();
            }

            // A new database is created, so this object no longer uses the previous database file.
            ClearAndInitializeNewDatabase();
        }

        public void DeleteAlignmentObject()
        {
            // Delete all items that are in the AlignmentObject, in case they are not inside the job.
            // but don't delete the components that are available in the job, as they will be deleted with the job.
            List<AlignmentComponent> components = new List<AlignmentComponent>();
            components.AddRange(_sensorComponents);
            components.AddRange(_operatorComponents);
            components.AddRange(_detectorComponents);

            // when the timetable is deleted, we need to remove all the available components so that we do not attempt to delete them later.
            bool hasBeenDeleted = false;
            // RemoveJob drops the parent job's whole registry entry, including components of other
            // alignment objects in that job, and per-component removal is then skipped.
            if (ParentJobGuid != DEFAULT_GUID)
            {
                AvailableToJobCollection.RemoveJob(ParentJobGuid);
                hasBeenDeleted = true;
            }

            foreach (AlignmentComponent item in components)
            {
                // Without a job, each component is removed under Guid.Empty before its own
                // DeleteComponent runs.
                if (!hasBeenDeleted)
                    AvailableToJobCollection.RemoveComponent(ParentJobGuid, item);
                // remove or dispose all of the items inside the AlignmentObject.
                item.DeleteComponent();
            }
        }

        public void UpdateForFrames()
        {
            // Considers own camera sensors only and ignores those with a start frame of 0. The
            // result is the smallest start and the largest end among the rest: (10, 40) and (5,
            // 30) give 5 and 40. With no qualifying sensor, both are 0.
            ICameraSensor lowStart = null, highEnd = null;

            foreach (SensorComponent sensor in _sensorComponents)
            {
                if (sensor is not ICameraSensor cse)
                    continue;
                if (cse.ScannerStartFrame == 0) continue;
                if (lowStart is null || cse.ScannerStartFrame < lowStart.ScannerStartFrame)
                    lowStart = cse;
                if (highEnd is null || cse.ScannerEndFrame > highEnd.ScannerEndFrame)
                    highEnd = cse;
            }
            ScannerStartFrame = (uint)(lowStart?.ScannerStartFrame ?? 0);
            ScannerEndFrame = (uint)(highEnd?.ScannerEndFrame ?? 0);
        }

        protected override void Dispose(bool isDisposing)
        {
            // Disposal order: release the camera, remove and delete the object's components,
            // dispose the components and their sets, then close the database file.
            PerformDispose(
                isDisposing,
                () =>
                {
                    ReleaseCameraOperationReservation();
                    DeleteAlignmentObject();
                    DisposeListItems(_sensorComponents);
                    DisposeListItems(_operatorComponents);
                    DisposeListItems(_detectorComponents);
                    DisposeAndNull(ref _sensorComponents);
                    DisposeAndNull(ref _operatorComponents);
                    DisposeAndNull(ref _detectorComponents);
                    // Side effect: releases file handle of the image database.
                    aODatabase?.Dispose();
                },
                () => base.Dispose(isDisposing));
        }

        public void OnDeserialization(object sender)
        {
            // Runtime state is reset to its not-run values because NonSerialized fields come back
            // with defaults. _database is left null, and EnsureDatabase reopens it from
            // ImageDatabasePath when needed.
            _status = ALIGNMENTSTATUS_DEFAULT;
            _alignmentResult = ALIGNMENTCALCULATIONRESULTS_DEFAULT;
            _alignmentAnalytics = new AlignmentAnalytics();
            _primaryExecutionState = AlignmentExecutionState.NotStarted;
            _preloadExecutionState = AlignmentExecutionState.NotStarted;
            _database = null;

            if (_imageDatabaseConfig == null)
                _imageDatabaseConfig = new ImageDatabaseConfig();

            // A new lock object is required, because the NonSerialized one is null after
            // deserialization and lock on null throws.
            _csvWriteLock = new object();

            _executionTaskCount = 0;
            _measCount = 0;
            // skipDeregistration keeps inputs that are not yet in the job registry instead of
            // detaching them. The refresh also sizes the task and measurement buffers.
            UpdateAllComponentsUsedInAO(skipDeregistration: true);
        }

        public void SetNameForCsv(string jobName, string groupName)
        {
            // Null names become empty strings, and the database's source job info is updated to
            // match.
            JobName = jobName ?? "";
            GroupName = groupName ?? "";
            ApplySourceJobInfoToDatabase();
        }
    }

}
