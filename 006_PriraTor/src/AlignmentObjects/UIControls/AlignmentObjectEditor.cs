/*
 * Edits one alignment object and runs it. Its sensors, operators and detectors are listed in three
 * grids, where rows can be added, edited, copied, deleted, reordered and traced through their
 * input and output chains. Each run's pose, time and favourite metrics are shown, and runs can be
 * driven from an image-database strip using live or database source, previous and next, or play
 * and pause. Load fills the grids and hooks database and execution events. Grid mouse handlers map
 * a row's GUID cell to its component, and every edit ends in a full grid reload. Strip and
 * database-driven runs serialise on _runLock and are cancelled through _autoRunCts and _playCts,
 * while _isUiReady, _isClosing and the two suppress flags stop late or programmatic events from
 * touching the UI or starting runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Operators;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.ImageDatabase;
using PriraTor.EVRARIACommon.Events;
using PriraTor.EVRARIACommon.Factories;
using PriraTor.EVRARIACommon.Localization;
using PriraTor.EVRARIACommon.UIControls;

namespace PriraTor.AlignmentObjects.UIControls
{
    using Point = System.Drawing.Point;

    /// <summary>
    /// Window for AO PAGe
    /// </summary>
    public partial class AlignmentObjectEditor : Form
    {
        /// <summary>
        /// Drag auto-scroll helper shared by the three component grids. The constructor registers
        /// each grid, OnDragOver starts scrolling with direction -1 (up) or 1 (down), and
        /// StopScrolling is called on drag leave, on drop and whenever the cursor is back in the
        /// grid's middle zone.
        /// </summary>
        private GridAutoScroller scrollManager = new GridAutoScroller();
        /// <summary>
        /// current alignment object
        /// </summary>
        private AlignmentObject alignmentObject;
        /// <summary>
        /// AO ProcessingComponentResults grids (Grids for Sensors, Calculators, and Detectors)
        /// </summary>
        private DataGridView[] allGrids;
        //Sensors Section GUI Grid
        private const string sensorGuid = "guidColumn1";
        /// <summary>
        /// Column keys must match the Name values the designer gives the grid columns, because
        /// cells are looked up with row.Cells[name]. Renaming a column in the designer without
        /// changing these constants makes those lookups throw.
        /// </summary>
        private const string sensorName = "nameColumn1";

        //Operator Section GUI Grid
        private const string operatorGuid = "guidColumn2";
        /// <summary>
        /// The operator name cell is compared with the component's current name in UpdateOperator
        /// to decide whether the detector grid must reload.
        /// </summary>
        private const string operatorName = "nameColumn2";
        /// <summary>
        /// The input cell holds the comma-joined names of an operator's input components and is
        /// rewritten on every UpdateOperator call.
        /// </summary>
        private const string operatorInput = "inputColumn2";

        //Detector Section GUI Grid
        private const string detectorGuid = "guidColumn3";
        /// <summary>
        /// The detector name cell is overwritten unconditionally by UpdateDetector, because no
        /// other grid shows detector names as inputs.
        /// </summary>
        private const string detectorName = "nameColumn3";
        /// <summary>
        /// The detector input cell uses the same comma-joined name format as the operator input
        /// column.
        /// </summary>
        private const string detectorInput = "inputColumn3";
        /// <summary>
        /// The metric cell holds CalculatedMetric formatted with "0.###". SortByValue sorts this
        /// column numerically rather than as text.
        /// </summary>
        private const string detectorMetric = "metricColumn3";
        /// <summary>
        /// The result cell holds the detector's ResultPoseToString text, or null when the detector
        /// has no results yet.
        /// </summary>
        private const string detectorResult = "resultColumn3";

        /// <summary>
        /// The time columns hold ComponentExecutionTimeMs values. SortByValue parses them as
        /// doubles so that 10.5 sorts after 9 instead of before it.
        /// </summary>
        private const string sensorTime = "timeColumn1";
        private const string operatorTime = "timeColumn2";
        private const string detectorTime = "timeColumn3";
        /// <summary>
        /// UpdateOnCellClick compares the clicked column's Name with these edit, status, delete and
        /// copy names to pick the action. A click in any other column only selects the row and
        /// highlights related rows.
        /// </summary>
        private const string sensorEdit = "editColumn1";
        private const string operatorEdit = "editColumn2";
        private const string detectorEdit = "editColumn3";
        private const string sensorStatus = "statusColumn1";
        private const string operatorStatus = "statusColumn2";
        private const string detectorStatus = "statusColumn3";
        private const string sensorDelete = "deleteColumn1";
        private const string operatorDelete = "deleteColumn2";
        private const string detectorDelete = "deleteColumn3";
        private const string sensorCopy = "copyColumn1";
        private const string operatorCopy = "copyColumn2";
        private const string detectorCopy = "copyColumn3";
        /// <summary>
        /// Only a click in this metrics-grid column opens the metric details window.
        /// </summary>
        private const string detailColumn = "detailsColumn";
        /// <summary>
        /// Fallback results title when the object has no destination transform. For an object named
        /// "AO1" the group box reads "AO1_Transform" followed by the localized results text.
        /// </summary>
        private const string transformSuffix = "_Transform";
        /// <summary>
        /// Current selection color
        /// </summary>
        private Color selectionColor = Color.LightBlue;
        /// <summary>
        /// Color for rows of globally needed inputs from ao sensors
        /// </summary>
        private Color inputsColor = Color.DarkGray;
        /// <summary>
        /// Color of components who take in output from others
        /// </summary>
        private Color outputstColor = Color.LightGray;
        /// <summary>
        /// Width of panel
        /// </summary>
        private int buffer = 30;
        /// <summary>
        /// Boolean to track if sensor grid is minimized
        /// </summary>
        private bool isSensorMinimized = false;
        /// <summary>
        /// Bool to track if operator grid is minimized
        /// </summary>
        private bool isOperatorMinimized = true;
        /// <summary>
        /// Bool to track if detector grid is minimized
        /// </summary>
        private bool isDetectorMinimized = false;
        /// <summary>
        /// If selecting a db strip entry should fire the automated execution
        /// </summary>
        private bool _autoRunOnSelection = true;
        /// <summary>
        /// Optional guard against concurrent runs
        /// </summary>
        private readonly SemaphoreSlim _runLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Suppress SelectedGroupChanged handling while programmatically updating selection
        /// </summary>
        private bool _suppressStripSelection = false;
        /// <summary>
        /// Count tracking for newly made databases
        /// </summary>
        private int _lastKnownDbEntryCount = 0;
        /// <summary>
        /// Latest image timestamp
        /// </summary>
        private DateTime _lastKnownNewestTs = DateTime.MinValue;
        /// <summary>
        /// Suppress the database initialization if the AO has already been loaded with a db
        /// </summary>
        private bool _suppressSourceChanged;
        /// <summary>
        /// Holds the database instance whose DatabasePathChanged event is currently hooked.
        /// HookDatabaseEvents and FormClosing unsubscribe from this exact instance even after
        /// aODatabase has been replaced.
        /// </summary>
        private PriraTor.AlignmentObjects.ImageDatabase.AODatabase _subscribedDb;
        /// <summary>
        /// Created for each play click, cancelled by pause or by FormClosing, and disposed and set
        /// to null in btn_play_Click's finally block.
        /// </summary>
        private CancellationTokenSource _playCts;
        /// <summary>
        /// Re-entrancy guard: a second play click while the playback loop is running returns
        /// immediately.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Each strip selection cancels the previous source before creating a new one. Only the
        /// latest selection can get past the 150 ms delay and start a run.
        /// </summary>
        private CancellationTokenSource _autoRunCts;

        /// <summary>
        /// Prevents late grid / control access if user opens then closes AO PAGe fast
        /// </summary>
        private bool _isUiReady;
        /// <summary>
        /// True after FormClosing — blocks forced wait()
        /// </summary>
        private bool _isClosing;
        /// <summary>
        /// Original text of the results group box
        /// </summary>
        private string resultsGroupBoxText;
        /// <summary>
        /// Selected row index when dragging
        /// </summary>
        private int rowIndexFromMouseDown;
        /// <summary>
        /// The target row that the dragged row will land on
        /// </summary>
        private int rowIndexOfItemUnderMouseToDrop;
        /// <summary>
        /// The dragged row
        /// </summary>
        private DataGridViewRow draggedRow;
        /// <summary>
        /// Row that was cut
        /// </summary>
        private DataGridViewRow cutRow;
        /// <summary>
        /// Last grid where row was cut
        /// </summary>
        private DataGridView cutSourceGrid;
        /// <summary>
        /// Row index of cut row
        /// </summary>
        private int cutRowIndex = -1;

        /// <summary>
        /// Default constructor for the Alignment Object Page
        /// </summary>
        /// <param name="ao"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public AlignmentObjectEditor(AlignmentObject ao)
        {
            // A null object throws an ArgumentNullException with no parameter name, so the form
            // never exists without an alignment object.
            if (ao != null)
            {
                // The form is registered for localization before InitializeComponent, and
                // UpdateCulture runs after it, because the controls must exist before their texts
                // can be switched to the current UI culture.
                ResourceLib.RegisterLocalizableForm(this);
                alignmentObject = ao;
                InitializeComponent();
                ResourceLib.UpdateCulture(AppCulture.UICulture, this);
                // The base results title is captured after localization. Load later prepends the
                // transform name to this saved text rather than to the live Text, which avoids
                // stacking prefixes when Load runs again.
                resultsGroupBoxText = this.evrariaGroupBox1.Text;

                this.evrariaGroupBox2.TextCenterAlign = true;
                // Metric headers are kept on one line so favourite names such as StdDev(X) do not
                // wrap the header row.
                this.metricsGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
                // The first equal split uses the panel height from the designer layout, because
                // the form has not been shown or resized yet.
                SetEqualSplitterDistances();

                // The grids are listed in sensor, operator, detector order. ClearSelection and
                // LoadAllGrids walk this array, so a fourth component grid has to be added here to
                // be reset.
                this.allGrids = new DataGridView[] { sensorsGrid, operatorsGrid, detectorsGrid };
                scrollManager.RegisterGrid(sensorsGrid);
                scrollManager.RegisterGrid(operatorsGrid);
                scrollManager.RegisterGrid(detectorsGrid);

                // Each grid stops its own auto-scroll when a drag leaves it. This matches the stop
                // calls in OnDragDrop and in the middle zone of OnDragOver.
                sensorsGrid.DragLeave += (s, e) => scrollManager.StopScrolling(sensorsGrid);
                operatorsGrid.DragLeave += (s, e) => scrollManager.StopScrolling(operatorsGrid);
                detectorsGrid.DragLeave += (s, e) => scrollManager.StopScrolling(detectorsGrid);

                // The config event may be raised off the UI thread. When the handle exists and
                // another thread is calling, the label update is posted with BeginInvoke;
                // otherwise it runs inline on the calling thread.
                alignmentObject.ImageDatabaseConfig.DatabasePathChanged += (path) =>
                {
                    if (this.IsHandleCreated && this.InvokeRequired)
                    {
                        this.BeginInvoke(new Action(() => SetCurrentDbLabel(path)));
                    }
                    else
                    {
                        SetCurrentDbLabel(path);
                    }
                };
            }
            else
            {
                // This is reached only for a null object; all initialization above is skipped.
                throw new ArgumentNullException();
            }
        }
        
        /// <summary>
        /// Change stored AO in page
        /// </summary>
        public AlignmentObject AlignmentObject
        {
            // Setting the property only swaps the reference. No grid reload, event rewiring or
            // database hook happens here.
            get => alignmentObject;
            set => alignmentObject = value;
        }

        /// <summary>
        /// Operations to perform upon window load
        /// </summary>
        private void AlignmentObjectEditor_Load(object sender, EventArgs e)
        {
            // The flags are reset at load. _isUiReady stays false until every grid, table and hook
            // is ready, so ExecutionCompleted and CompleteRunAsync ignore UI updates during setup.
            _isClosing = false;
            _isUiReady = false;

            if (this.AlignmentObject != null)
            {
                // The database is ensured before LoadAllGrids, because LoadAllGrids ends in
                // InitializeImageStrip, which reads aODatabase and its entries.
                EnsureDatabaseForEditor();
                // If live capture is running when the editor opens, it is stopped before the grids
                // are filled.
                if (DataCaptureController.Instance.IsLive)
                {
                    // Ensure grids and results are not updated while camera is scanning to preserve edit functionality
                    DataCaptureController.Instance.Stop();
                }

                // Grids are filled before the status colour and tables, so row styles and the
                // strip are ready before any result is shown.
                LoadAllGrids();

                // Pass is green; SensorFailed, DetectorFailed and OutsideLimits are red; None and
                // any other value are grey. UpdateResultsTable repeats this mapping and also sets
                // the status text.
                switch (alignmentObject.AlignmentStatus)
                {
                    case AlignmentStatus.Pass:
                        statusLabel.ForeColor = Color.Green;
                        break;
                    case AlignmentStatus.SensorFailed:
                    case AlignmentStatus.DetectorFailed:
                    case AlignmentStatus.OutsideLimits:
                        statusLabel.ForeColor = Color.Red;
                        break;
                    case AlignmentStatus.None:
                    default:
                        statusLabel.ForeColor = Color.Gray;
                        break;
                }

                // The window title is the object's name.
                this.Text = alignmentObject.Name;
                // The call order matters. InitializeMetricsTable seeds the single row and the
                // default favourites, UpdateMetricsTable then rebuilds the favourite columns from
                // them, and UpdateResultsTable(true) shows the pose with a time of "0.000".
                InitializeMetricsTable();
                UpdateMetricsTable();
                UpdateResultsTable(true);
                // FormClosing removes this handler, so a run that finishes after the form is gone
                // does not call into it.
                alignmentObject.ExecutionCompleted += AlignmentObject_ExecutionCompleted;
                // The title falls back to the name plus suffix when DestinationTransform is
                // negative; otherwise the configured transform's name is used.
                string destinationTransform = alignmentObject.Name + transformSuffix;
                if (alignmentObject.DestinationTransform >= 0)
                {
                    // The non-negative index is used directly against the configured transforms
                    // list.
                    destinationTransform =
                        DataInterface.DataInterface.Instance.Configuration.Transforms[alignmentObject.DestinationTransform].Name;
                }
                // The group box reads "<transform> <localized results text>".
                this.evrariaGroupBox1.Text = destinationTransform + " " + resultsGroupBoxText;

                // The path is chosen in order: the loaded database's file path, then the stored
                // ImageDatabasePath, then an empty string, so the label never receives null.
                string dbFullPath =
                    alignmentObject.aODatabase?.DbFilePath
                    ?? alignmentObject.ImageDatabasePath
                    ?? string.Empty;

                SetCurrentDbLabel(dbFullPath);     // handles null/empty internally

                // Hooking the database also rebinds the strip to the current database and rewrites
                // the label from its path.
                HookDatabaseEvents();
                // From here on, ExecutionCompleted and CompleteRunAsync are allowed to update the
                // grids and tables.
                _isUiReady = true;   // everything needed is ready

            }

        }
        /// <summary>
        /// Returns false for a null grid, a disposed grid or a grid with no columns. The metrics
        /// and results methods check it so that a run finishing after the form is torn down does
        /// not index into missing columns.
        /// </summary>
        private static bool HasUsableColumns(DataGridView grid)
        {
            return grid != null && !grid.IsDisposed && grid.Columns.Count > 0;
        }

        /// <summary>
        /// Update the results style text box to the latest calculator X, Y, Z, RX, RY, and RZ values.
        /// </summary>
        private void UpdateResultsTable(bool intialLoad = false)
        {
            // No object or no usable results grid means nothing is written, not even the status
            // label.
            if (alignmentObject == null || !HasUsableColumns(resultsGrid))
            {
                return;
            }

            // The status text and colour are refreshed even when there is no destination
            // transform, so the label reflects the latest run in every case.
            this.statusLabel.Text = DescriptionLocalizedML.GetLocalizedDescription(alignmentObject.AlignmentStatus);
            switch (alignmentObject.AlignmentStatus)
            {
                case AlignmentStatus.Pass:
                    this.statusLabel.ForeColor = Color.Green;
                    break;
                case AlignmentStatus.SensorFailed:
                case AlignmentStatus.DetectorFailed:
                case AlignmentStatus.OutsideLimits:
                    this.statusLabel.ForeColor = Color.Red;
                    break;
                case AlignmentStatus.None:
                default:
                    this.statusLabel.ForeColor = Color.Gray;
                    break;
            }
            // With no destination transform the method returns here, and the results grid keeps
            // whatever rows it had before.
            if (alignmentObject.DestinationTransform < 0)
            {
                return;
            }

            // The pose is derived from the destination transform's current value, not from any
            // detector result in the grids.
            Pose result = HelperMethods.CalculatePose(
                DataInterface.DataInterface.Instance.Configuration.Transforms[alignmentObject.DestinationTransform]
                    .Value);

            // The grid always holds exactly one row: it is cleared and refilled with X, Y, Z, RX,
            // RY, RZ and the time.
            resultsGrid.Rows.Clear();
            // On initial load the time shows "0.000"; afterwards ExecutionTimeMs is formatted with
            // three decimals, so 12.3456 becomes "12.346".
            string exeTime = intialLoad ? "0.000" : alignmentObject.ExecutionTimeMs.ToString("F3");
            resultsGrid.Rows.Add(
                result.X.ToString("F3"),
                result.Y.ToString("F3"),
                result.Z.ToString("F3"),
                result.RX.ToString("F3"),
                result.RY.ToString("F3"),
                result.RZ.ToString("F3"),
                exeTime
            );
        }

        /// <summary>
        /// Initialize the favorite metrics window with dashes if there are no calculated metrics for favorites
        /// </summary>
        private void InitializeMetricsTable()
        {
            // The method returns when the metrics grid has no columns, for example after the form
            // is disposed.
            if (!HasUsableColumns(metricsGrid))
            {
                return;
            }

            // A single row is seeded with "--" in the first (runs) column. Every other metrics
            // method writes only to row 0.
            if(metricsGrid.Rows.Count == 0)
            {
                metricsGrid.Rows.Add("--");
            }
            // When no favourites are stored, two default favourites keyed by resource strings are
            // created with "--" values. AddFavoriteMetricColumns later turns each key into a
            // column.
            if (alignmentObject.FavoriteMetrics == null ||
                alignmentObject.FavoriteMetrics.Count == 0)
            {
                alignmentObject.FavoriteMetrics = new Dictionary<string, string>
                {
                    { Properties.Resources.DefaultFavoriteMetric1, "--" },
                    { Properties.Resources.DefaultFavoriteMetric2, "--" },
                };
            }
        }

        /// <summary>
        /// After AO is ran, update the metrics table with run data and add any computed metric columns for favorites (ie StdDev(X)).
        /// </summary>
        private void UpdateMetricsTable()
        {
            // The column rebuild below needs at least the runs and details columns, which this
            // guard implies.
            if (!HasUsableColumns(metricsGrid))
            {
                return;
            }

            // A null run list becomes empty, so the count below is 0 rather than throwing.
            if (alignmentObject.PastRunsResults == null)
                alignmentObject.PastRunsResults = new List<int>();

            if (metricsGrid.Rows.Count == 0)
            {
                metricsGrid.Rows.Add("--");
            }

            // Every column between the first (runs) and the last (details) is removed, walking
            // backwards so indexes stay valid. With runs, rotation, displacement and details
            // (count 4), i goes from 2 to 1, leaving runs and details before the favourites are
            // re-added.
            for (int i = metricsGrid.ColumnCount - 2; i >= 1; i--)
                metricsGrid.Columns.RemoveAt(i);

            // Favourite columns are inserted before details, so details always stays last.
            AddFavoriteMetricColumns();
            // Cell 0 shows how many past runs are recorded.
            metricsGrid.Rows[0].Cells[0].Value = alignmentObject.PastRunsResults.Count;

            // With no past runs, every column except the last (details image) is set to "0",
            // including the runs count and any favourite values just written.
            if (alignmentObject.PastRunsResults.Count == 0)
            {
                foreach (DataGridViewColumn col in metricsGrid.Columns)
                {
                    if (col.Index != metricsGrid.Columns.Count - 1)
                        metricsGrid.Rows[0].Cells[col.Index].Value = "0";
                }

                return;
            }
            // Only when runs exist are favourite headers of the form Metric(Axis) recomputed from
            // the past runs.
            PopulateComputedMetrics();
        }

        /// <summary>
        /// The method needs at least two columns and the seeded row; otherwise it returns without
        /// adding anything.
        /// </summary>
        private void AddFavoriteMetricColumns()
        {
            if (!HasUsableColumns(metricsGrid) || metricsGrid.Columns.Count < 2 || metricsGrid.Rows.Count == 0)
            {
                return;
            }
            //Loop through and add each favorited metric as a column in the metrics table.
            foreach (var kvp in alignmentObject.FavoriteMetrics)
            {
                // The favourite key is used as both the column Name and the HeaderText.
                // PopulateComputedMetrics parses the HeaderText, so a key such as "Avg(X)" is
                // computed while any other key just shows its stored value.
                string header = kvp.Key;
                // An existing column with the same name is reused, so duplicate keys never create
                // duplicate columns.
                if (!metricsGrid.Columns.Contains(header))
                {
                    var column = new DataGridViewTextBoxColumn
                    {
                        Name = header,
                        HeaderText = header,
                        ReadOnly = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet
                    };
                    // Insert column before the last column or it won't show up in the table on update.
                    metricsGrid.Columns.Insert(metricsGrid.Columns.Count - 1, column);
                }

                // The stored favourite value is written first. PopulateComputedMetrics may
                // overwrite it when the header matches the metric pattern.
                metricsGrid.Rows[0].Cells[header].Value = kvp.Value;
            }

        }

        /// <summary>
        /// Populate the metrics table with any computed metrics (avg, std dev, min, max)
        /// </summary>
        private void PopulateComputedMetrics()
        {
            // There is nothing to compute without usable columns and the seeded row.
            if (!HasUsableColumns(metricsGrid) || metricsGrid.Rows.Count == 0)
            {
                return;
            }

            // Axis names from the helper are matched against the text inside the parentheses of
            // each header.
            var axes = MetricAnalysisHelper.GetAxes();

            foreach (DataGridViewColumn col in metricsGrid.Columns)
            {
                // A header must match the whole pattern. "StdDev(RZ)" gives metric "StdDev" and
                // axis "RZ", while "Std(RZ)" or "Avg X" is skipped and keeps its stored value.
                Match match = Regex.Match(col.HeaderText, @"^(Avg|StdDev|Min|Max)\((.+)\)$");
                if (!match.Success) continue;

                // The metric word must parse to a MetricType name; otherwise the column is
                // skipped.
                if (!Enum.TryParse(match.Groups[1].Value, out MetricType metricType)) continue;

                string axisName = match.Groups[2].Value;
                var axis = axes.FirstOrDefault(a => a.Name == axisName);
                // Columns whose axis has no selector are skipped, and so is every column when
                // there are no past runs.
                if (axis.Selector == null || alignmentObject.PastRuns.Count == 0) continue;

                // The selector pulls one axis value per past run, and the chosen statistic is
                // computed over those values.
                var values = MetricAnalysisHelper.GetValues(alignmentObject.PastRuns, axis.Selector);

                double result;
                // Avg, Min and Max map to their helpers; StdDev and any other parsed type use the
                // standard deviation.
                switch (metricType)
                {
                    case MetricType.Avg:    result = MetricAnalysisHelper.Avg(values);    break;
                    case MetricType.Min:    result = MetricAnalysisHelper.Min(values);    break;
                    case MetricType.Max:    result = MetricAnalysisHelper.Max(values);    break;
                    case MetricType.StdDev:
                    default:                result = MetricAnalysisHelper.StdDev(values); break;
                }

                // The statistic is written with three decimals, for example 0.01234 becomes
                // "0.012".
                metricsGrid.Rows[0].Cells[col.Index].Value = result.ToString("F3");
            }
        }

        // ------------------------------------------------------------------------------------
        // Loading And clearing of Grids 
        //  when AO loads, update switches AO, or AO ran to update the information.

        /// <summary>
        /// Load the AO execution components into the placeholder grids.
        /// </summary>
        private void LoadAllGrids()
        {
            // All three grids are cleared before the component lists are refreshed and read.
            foreach (var grid in allGrids)
            {
                grid.Rows.Clear();
            }

            // The component lists are refreshed before the grids read aOSensors, aOOperators and
            // Detectors.
            alignmentObject.UpdateAllComponentsUsedInAO(false);

            // Order: rows are filled, then styled, then reset to white by ClearSelection, then the
            // splitters are sized. The source toggle is restored before the strip is initialized
            // because InitSourceToggleFromConfig sets AllowTimestampSelection, which the strip
            // setup depends on.
            LoadSensorsGrid();
            LoadOperatorsGrid();
            LoadDetectorsGrid();
            SetDefaultStyle();
            ClearSelection();
            UpdateSplitterDistance();
            InitSourceToggleFromConfig();
            InitializeImageStrip();
        }
        /// <summary>
        /// Lighter than LoadAllGrids: styles, selection colours, splitters, the source toggle and
        /// the strip subscription are left as they are. Each Load*Grid clears its own rows before
        /// refilling.
        /// </summary>
        private void ReloadAllGrids()
        {
            alignmentObject.UpdateAllComponentsUsedInAO(false);

            LoadSensorsGrid();
            LoadOperatorsGrid();
            LoadDetectorsGrid();

            // refresh strip after grids (so selection/params are current)
            imageDatabaseStripControl.MasterImages = alignmentObject.MasterImages;
            // The strip is rebound after the grids, so its master images and selection reflect the
            // component changes just made.
            imageDatabaseStripControl.Rebind();
        }

        /// <summary>
        /// Load the sensor components into the placeholder grid.
        /// </summary>
        private void LoadSensorsGrid()
        {
            // The grid is rebuilt from aOSensors, and components that are not effectively enabled
            // are skipped.
            sensorsGrid.Rows.Clear();

            foreach (var sensor in alignmentObject.aOSensors)
            {
                if (!sensor.IsEffectivelyEnabled)
                {
                    continue;
                }

                // Cell order follows the designer columns: blank 1x1 display placeholder, status
                // icon, name, GUID, localized tool text and execution time. The edit, copy and
                // delete cells keep their column's default image.
                int rowIndex = sensorsGrid.Rows.Add(new Bitmap(1, 1),
                    GetComponentStatusIcon(sensor.AlignmentComponentStatus),
                    sensor.Name,
                    sensor.Guid,
                    DescriptionLocalizedML.GetLocalizedDescription(sensor.Tool), 
                    sensor.ComponentResults?.ComponentExecutionTimeMs);

                // Sensors listed in aOSensors but absent from Sensors are painted grey, including
                // their selection colours, so selecting them does not change their look.
                if (!alignmentObject.Sensors.Contains(sensor))
                {
                    var row = sensorsGrid.Rows[rowIndex];
                    row.DefaultCellStyle.BackColor = Color.LightGray;
                    row.DefaultCellStyle.ForeColor = Color.DarkGray;
                    row.DefaultCellStyle.SelectionBackColor = Color.LightGray;
                    row.DefaultCellStyle.SelectionForeColor = Color.DarkGray;
                }
                
            }
        }

        /// <summary>
        /// Load the operator components into the placeholder grid.
        /// </summary>
        private void LoadOperatorsGrid()
        {
            // Same rebuild as the sensor grid, with an extra input column that joins the non-null
            // input components' names with commas, for example "Sensor1,Sensor2".
            operatorsGrid.Rows.Clear();
            foreach (var op in alignmentObject.aOOperators)
            {
                if (!op.IsEffectivelyEnabled)
                {
                    continue;
                }

                int rowIndex = operatorsGrid.Rows.Add(new Bitmap(1, 1),
                    GetComponentStatusIcon(op.AlignmentComponentStatus),
                    op.Name,
                    op.Guid,
                    DescriptionLocalizedML.GetLocalizedDescription(op.Tool),
                    string.Join(",",
                        op.InputComponents?.Where(ip => ip != null)
                            .Select(ip => ip.Name)
                            .ToList()),
                    op.ComponentResults?.ComponentExecutionTimeMs);

                // Operators that are not in the object's own Operators list are greyed like
                // sensors.
                if (!alignmentObject.Operators.Contains(op))
                {
                    var row = operatorsGrid.Rows[rowIndex];
                    row.DefaultCellStyle.BackColor = Color.LightGray;
                    row.DefaultCellStyle.ForeColor = Color.DarkGray;
                    row.DefaultCellStyle.SelectionBackColor = Color.LightGray;
                    row.DefaultCellStyle.SelectionForeColor = Color.DarkGray;
                }
            }
        }

        /// <summary>
        /// Load the detector components into the placeholder grid.
        /// </summary>
        private void LoadDetectorsGrid()
        {
            // Detectors come from Detectors, and disabled ones are skipped. The group column is
            // always "A", the result column holds the pose text, and the metric uses "0.###" so
            // that 1.23456 shows "1.235" and 2.5 shows "2.5".
            detectorsGrid.Rows.Clear();
            foreach (var detector in alignmentObject.Detectors)
            {
                if (!detector.IsEffectivelyEnabled)
                {
                    continue;
                }

                detectorsGrid.Rows.Add(new Bitmap(1, 1),
                    GetComponentStatusIcon(detector.AlignmentComponentStatus),
                    detector.Name,
                    detector.Guid,
                    DescriptionLocalizedML.GetLocalizedDescription(detector.Tool),
                    string.Join(",",
                        detector.InputComponents?.Where(ip => ip != null)
                            .Select(ip => ip.Name)
                            .ToList()),
                    "A",
                    ((DetectorComponentResults)detector.ComponentResults)
                        ?.ResultPoseToString(),
                    detector.ComponentResults?.ComponentExecutionTimeMs,
                    (detector.ComponentResults as DetectorComponentResults)?.CalculatedMetric.ToString("0.###"));
            }
        }

        /// <summary>
        /// Pass is a green circle, Fail red, and None or any other status grey. SortByValue orders
        /// the status column by these icon colours.
        /// </summary>
        private Image GetComponentStatusIcon(AlignmentComponentStatus status)
        {
            switch (status)
            {
                case AlignmentComponentStatus.Pass:
                    return Properties.Resources.circle_icon;
                case AlignmentComponentStatus.Fail:
                    return Properties.Resources.circle_red;
                case AlignmentComponentStatus.None:
                default:
                    return Properties.Resources.circle_grey;
            }
        }

        /// <summary>
        /// Called from OnMouseDown for left clicks. The hit test is repeated here; headers (index
        /// -1) do nothing. Otherwise every grid is reset, this row is marked, related rows are
        /// highlighted, and the clicked column's Name chooses edit, copy, delete or the status
        /// popup.
        /// </summary>
        private void UpdateOnCellClick(object sender, MouseEventArgs e, AlignmentComponent component)
        {
            DataGridView dataGridView = sender as DataGridView;
            var hit = dataGridView.HitTest(e.X, e.Y);
            int rowIndex = hit.RowIndex;
            int columnIndex = hit.ColumnIndex;

            // Make sure the click is on a valid row and column.
            if (rowIndex >= 0 && columnIndex >= 0)
            {
                // Highlights from the previous click are wiped before the new ones are painted, so
                // only one dependency chain is coloured at a time.
                ClearSelection();
                
                dataGridView.Rows[rowIndex].DefaultCellStyle.SelectionBackColor = selectionColor;
                HighlightDependentRows(component);

                if (dataGridView.Columns[columnIndex].Name == sensorEdit ||
                    dataGridView.Columns[columnIndex].Name == operatorEdit ||
                    dataGridView.Columns[columnIndex].Name == detectorEdit)
                {
                    UpdateComponent(dataGridView, component, rowIndex);
                }
                else if (dataGridView.Columns[columnIndex].Name == sensorCopy ||
                         dataGridView.Columns[columnIndex].Name == operatorCopy ||
                         dataGridView.Columns[columnIndex].Name == detectorCopy)
                {
                    CopyComponent(dataGridView, component, rowIndex);
                }
                else if (dataGridView.Columns[columnIndex].Name == sensorDelete ||
                         dataGridView.Columns[columnIndex].Name == operatorDelete ||
                         dataGridView.Columns[columnIndex].Name == detectorDelete)
                {
                    DeleteComponent(dataGridView, rowIndex, component);
                }
                else if (dataGridView.Columns[columnIndex].Name == sensorStatus ||
                         dataGridView.Columns[columnIndex].Name == operatorStatus ||
                         dataGridView.Columns[columnIndex].Name == detectorStatus)
                {
                    ShowStatusPopup(component);
                }
            }
        }

        /// <summary>
        /// A results ErrorMessage takes precedence and ends the method; otherwise a caught
        /// exception's message is shown. A component with neither shows nothing.
        /// </summary>
        private void ShowStatusPopup(AlignmentComponent component)
        {
            if (component != null)
            {
                if (component.ComponentResults?.ErrorMessage != null)
                {
                    MessageBox.Show(component.ComponentResults.ErrorMessage,
                        Properties.Resources.ComponentErrorMessageCaption, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
            }

            if (component?.CaughtException != null)
            {
                MessageBox.Show(component.CaughtException.Message,
                    Properties.Resources.ComponentErrorMessageCaption, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        // Update Grid Buttons
        //------------------------------------------------------------------------------------
        // Updating of the grids (edit, or add a component)
        //  This will also ensure the components update.

        private void UpdateComponent(DataGridView grid, AlignmentComponent component, int rowIndex)
        {
            // Only components whose parent is this object can be edited. After the modal editor
            // closes, a changed GUID means the editor returned a different component, which
            // replaces the old one at the same index; an unchanged GUID refreshes the row in
            // place.
            if (ComponentIsInSameAO(component))
            {
                var updateForm = new AlignmentComponentEditorForm(component, alignmentObject, this);
                updateForm.ShowDialog();

                // A different GUID means the edit produced a new component object. The old one is
                // removed without a prompt and the new one is inserted at the same row index in
                // both the grid and the object.
                if (component.Guid != updateForm.AlignmentComponent.Guid)
                {
                    // DeleteComponent with showDialog false removes the component from the object
                    // and the grid and reloads all grids before the replacement is inserted.
                    DeleteComponent(grid, rowIndex, component, false);
                    component = updateForm.AlignmentComponent;
                    if (grid == sensorsGrid)
                    {
                        grid.Rows.Insert(rowIndex, new Bitmap(1, 1),
                            GetComponentStatusIcon(component.AlignmentComponentStatus),
                            component.Name,
                            component.Guid,
                            DescriptionLocalizedML.GetLocalizedDescription(component.Tool),
                            component.ComponentResults?.ComponentExecutionTimeMs);
                        // The typed InsertComponent overload keeps the new sensor at the old
                        // position in the object's list.
                        alignmentObject.InsertComponent(rowIndex, (SensorComponent)component);
                    }
                    else if (grid == operatorsGrid)
                    {
                        grid.Rows.Insert(rowIndex, new Bitmap(1, 1),
                            GetComponentStatusIcon(component.AlignmentComponentStatus),
                            component.Name,
                            component.Guid,
                            DescriptionLocalizedML.GetLocalizedDescription(component.Tool),
                            string.Join(",",
                                component.InputComponents?.Select(ip => ip.Name).ToList()),
                            component.ComponentResults?.ComponentExecutionTimeMs);
                        // The operator replacement goes to the same index in the object as in the
                        // grid.
                        alignmentObject.InsertComponent(rowIndex, (OperatorComponent)component);
                    }
                    else if (grid == detectorsGrid)
                    {
                        var detectorComponent = component as DetectorComponent;
                        grid.Rows.Insert(rowIndex, new Bitmap(1, 1),
                            GetComponentStatusIcon(detectorComponent.AlignmentComponentStatus),
                            detectorComponent.Name,
                            detectorComponent.Guid,
                            DescriptionLocalizedML.GetLocalizedDescription(detectorComponent.Tool),
                            string.Join(",",
                                detectorComponent.InputComponents?.Select(ip => ip.Name).ToList()),
                            "A",
                            (detectorComponent.ComponentResults as DetectorComponentResults)?.ResultPoseToString(),
                            detectorComponent.ComponentResults?.ComponentExecutionTimeMs,
                            (detectorComponent.ComponentResults as DetectorComponentResults)?.CalculatedMetric.ToString("0.###"));
                        // The detector replacement goes in at the old index.
                        alignmentObject.InsertComponent(rowIndex, detectorComponent);
                    }

                    // Selecting the row raises SelectionChanged. ClearSelection then wipes the
                    // colours that handler applied, and only this row is repainted with the
                    // selection colour.
                    grid.Rows[rowIndex].Selected = true;
                    ClearSelection();
                    grid.Rows[rowIndex].DefaultCellStyle.SelectionBackColor = selectionColor;
                }
                else
                {
                    // With the same GUID, the row is refreshed from the editor's component,
                    // picking the update routine by grid.
                    component = updateForm.AlignmentComponent;
                    if (grid == sensorsGrid)
                    {
                        UpdateSensor((SensorComponent)component, rowIndex);
                    }
                    else if (grid == operatorsGrid)
                    {
                        UpdateOperator((OperatorComponent)component, rowIndex);
                    }
                    else if (grid == detectorsGrid)
                    {
                        UpdateDetector((DetectorComponent)component, rowIndex);
                    }
                }

                // A full reload follows every edit, so the grid always ends up matching the
                // object's lists whichever branch ran.
                ReloadAllGrids();
            }
        }
        
        /// <summary>
        /// Update the sensor component row in the grid with the latest sensor values.
        /// </summary>
        /// <param name="sensor">The sensor object</param>
        /// <param name="rowIndex">Row to change</param>
        private void UpdateSensor(SensorComponent sensor, int rowIndex)
        {
            // A changed sensor name is written and the operator grid is reloaded, because operator
            // input cells show sensor names; the row is then reselected and its chain highlighted
            // again.
            DataGridViewRow row = sensorsGrid.Rows[rowIndex];
            if (row.Cells[sensorName].Value.ToString() != sensor.Name)
            {
                row.Cells[sensorName].Value = sensor.Name;
                LoadOperatorsGrid();
                ResetSelection(sensorsGrid, sensor, rowIndex);
            }

            // The status icon and time are refreshed on every call, name change or not.
            row.Cells[sensorStatus].Value = GetComponentStatusIcon(sensor.AlignmentComponentStatus);
            row.Cells[sensorTime].Value = sensor.ComponentResults?.ComponentExecutionTimeMs;
        }

        /// <summary>
        /// Update the operator component row in the grid with the latest operator values.
        /// </summary>
        /// <param name="op">The operator object</param>
        /// <param name="rowIndex">Row to change</param>
        private void UpdateOperator(OperatorComponent op, int rowIndex)
        {
            // A changed operator name triggers a detector grid reload, because detector input
            // cells show operator names.
            DataGridViewRow row = operatorsGrid.Rows[rowIndex];
            if (row.Cells[operatorName].Value.ToString() != op.Name)
            {
                row.Cells[operatorName].Value = op.Name;
                LoadDetectorsGrid();
                ResetSelection(operatorsGrid, op, rowIndex);
            }

            row.Cells[operatorStatus].Value = GetComponentStatusIcon(op.AlignmentComponentStatus);
            // The inputs are rejoined each time, so edits to an operator's inputs show up without
            // a reload.
            row.Cells[operatorInput].Value = string.Join(",",
                op.InputComponents?.Select(ip => ip.Name).ToList());
            row.Cells[operatorTime].Value = op.ComponentResults?.ComponentExecutionTimeMs;
        }

        /// <summary>
        /// Update the detector component row in the grid with the latest detector values.
        /// </summary>
        /// <param name="detector">The detector object</param>
        /// <param name="rowIndex">Row to change</param>
        private void UpdateDetector(DetectorComponent detector, int rowIndex)
        {
            // Every detector cell is rewritten. No other grid shows detector names, so nothing
            // else reloads.
            DataGridViewRow row = detectorsGrid.Rows[rowIndex];
            row.Cells[detectorStatus].Value = GetComponentStatusIcon(detector.AlignmentComponentStatus);
            row.Cells[detectorName].Value = detector.Name;
            row.Cells[detectorInput].Value = string.Join(",",
                detector.InputComponents?
                    .Select(ip => ip.Name).ToList());
            row.Cells[detectorMetric].Value =
                (detector.ComponentResults as DetectorComponentResults)?.CalculatedMetric.ToString("0.###");
            row.Cells[detectorResult].Value = ((DetectorComponentResults)detector.ComponentResults)
                ?.ResultPoseToString();
            row.Cells[detectorTime].Value = detector.ComponentResults?.ComponentExecutionTimeMs;
        }

        /// <summary>
        /// Set the current row to highlighted selection
        /// </summary>
        /// <param name="grid">Grid</param>
        /// <param name="component">Alignment component</param>
        /// <param name="rowIndex">Index of grid row</param>
        private void ResetSelection(DataGridView grid, AlignmentComponent component, int rowIndex)
        {
            // Selected is set first, which raises SelectionChanged. ClearSelection then resets
            // every row, this row is painted and scrolled into view, and its input and output
            // chain is highlighted again.
            grid.Rows[rowIndex].Selected = true;
            ClearSelection();
            grid.Rows[rowIndex].DefaultCellStyle.SelectionBackColor = selectionColor;
            grid.FirstDisplayedScrollingRowIndex = rowIndex;
            HighlightDependentRows(component);
        }

        /// <summary>
        /// If the AO Component isn't from the same AO, the component can't be edited.
        /// </summary>
        /// <param name="component">AlignmentComponent</param>
        /// <returns>Boolean on if it's from the same AO</returns>
        internal bool ComponentIsInSameAO(AlignmentComponent component)
        {
            // Ownership is decided by comparing the parent's GUID with this editor's object GUID.
            // The edit, copy and delete paths all check it first.
            if (component.Parent.Guid == this.AlignmentObject.Guid)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copy a grid component, add it to the grid, and add it to the current AO
        /// </summary>
        /// <param name="grid">Grid to add the row</param>
        /// <param name="component">Component to clone and add</param>
        /// <param name="rowIndex">The row that was clicked</param>
        private void CopyComponent(DataGridView grid, AlignmentComponent component, int rowIndex)
        {
            // Only components owned by this object are copied. DuplicateComponent adds the copy to
            // the object, and its parent is then set to this object.
            if (ComponentIsInSameAO(component))
            {
                AlignmentComponent copyComponent = alignmentObject.DuplicateComponent(component);
                copyComponent.Parent = alignmentObject;

                // The copy gets a row appended at the end of its grid. ReloadAllGrids below
                // rebuilds the grids from the object's lists, so the final position follows the
                // object's ordering.
                if (grid == sensorsGrid)
                {
                    grid.Rows.Add(new Bitmap(1, 1),
                        GetComponentStatusIcon(copyComponent.AlignmentComponentStatus),
                        copyComponent.Name,
                        copyComponent.Guid,
                        DescriptionLocalizedML.GetLocalizedDescription(copyComponent.Tool),
                        copyComponent.ComponentResults?.ComponentExecutionTimeMs);
                }
                else if (grid == operatorsGrid)
                {
                    operatorsGrid.Rows.Add(new Bitmap(1, 1),
                        GetComponentStatusIcon(copyComponent.AlignmentComponentStatus),
                        copyComponent.Name,
                        copyComponent.Guid,
                        DescriptionLocalizedML.GetLocalizedDescription(copyComponent.Tool),
                        string.Join(",",
                            copyComponent.InputComponents?.Select(ip => ip.Name).ToList()),
                        copyComponent.ComponentResults?.ComponentExecutionTimeMs);
                }
                else if (grid == detectorsGrid)
                {
                    detectorsGrid.Rows.Add(new Bitmap(1, 1),
                        GetComponentStatusIcon(copyComponent.AlignmentComponentStatus),
                        copyComponent.Name,
                        copyComponent.Guid,
                        DescriptionLocalizedML.GetLocalizedDescription(copyComponent.Tool),
                        string.Join(",",
                            copyComponent.InputComponents?.Select(ip => ip.Name).ToList()),
                        "A",
                        copyComponent.AlignmentComponentStatus,
                        copyComponent.ComponentResults?.ComponentExecutionTimeMs,
                        ((DetectorComponentResults)((DetectorComponent)copyComponent).ComponentResults)?.CalculatedMetric
                        .ToString("0.###"));
                }
                // Rows are reloaded after the copy so the grids match the object's lists.
                ReloadAllGrids();
            }
        }


        /// <summary>
        /// Remove the selected grid component from the grid and the current AO
        /// </summary>
        /// <param name="grid">Grid to remove row</param>
        /// <param name="rowIndex">Currently clicked row</param>
        /// <param name="component">Component to remove</param>
        /// <param name="showDialog">Boolean if to show message backs</param>
        private void DeleteComponent(DataGridView grid, int rowIndex, AlignmentComponent component, bool showDialog = true)
        {
            // Deletion applies only to components owned by this object. With showDialog true, the
            // user must answer Yes; with false, deletion goes ahead without a prompt.
            if (ComponentIsInSameAO(component))
            {
                DialogResult dialogResult = DialogResult.Yes;
                if (showDialog)
                {
                    // The prompt text comes from a resource format string filled with the
                    // component name, and the caption names the component type.
                    dialogResult = MessageBox.Show(String.Format(Properties.Resources.DeleteComponentMessage, component.Name), $"Delete {component.ComponentType}",
                        MessageBoxButtons.YesNo);
                }

                if (dialogResult == DialogResult.Yes || !showDialog)
                {
                    // remove component from settings
                    alignmentObject.DeleteComponent(component);

                    if (grid == sensorsGrid)
                    {
                        grid.Rows.RemoveAt(rowIndex);
                    }
                    else if (grid == operatorsGrid)
                    {
                        grid.Rows.RemoveAt(rowIndex);
                    }
                    else if (grid == detectorsGrid)
                    {
                        grid.Rows.RemoveAt(rowIndex);
                    }

                    ReloadAllGrids();
                }

                // Highlights are cleared whether or not the delete went ahead.
                ClearSelection();
            }
        }

       

        // Metric and Grid Equations
        //------------------------------------------------------------------------------------

        /// <summary>
        /// On metrics click (where we have favorite metrics), and click to open up a new window
        /// to show all the metric results over time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MetricsGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only a click in the details column opens the modal details window for this object.
            if (metricsGrid.Columns[e.ColumnIndex].Name == detailColumn)
            {
                MetricDetailsWindow window = new MetricDetailsWindow
                {
                    AlignmentObject = this.AlignmentObject,
                };
                // When the details window closes, the metrics table is rebuilt in case favourites
                // changed there.
                window.FormClosed += MetricWindow_FormClosed;
                window.ShowDialog(this);
            }
        }

        private void MetricWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            UpdateMetricsTable();
        }

        /// <summary>
        /// SelectionChanged event handler for sensor grid
        /// </summary>
        private void SensorsGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Each grid passes its own component list and GUID column key to the shared handler.
            UpdateGridOnSelectionChanged(sensorsGrid, alignmentObject.aOSensors, sensorGuid);
        }
        
        /// <summary>
        /// SelectionChanged event handler for operator grid
        /// </summary>
        private void OperatorsGrid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateGridOnSelectionChanged(operatorsGrid, alignmentObject.aOOperators, operatorGuid);
        }
        
        /// <summary>
        /// SelectionChanged event handler for detector grid
        /// </summary>
        private void DetectorsGrid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateGridOnSelectionChanged(detectorsGrid, alignmentObject.Detectors, detectorGuid);
        }

        /// <summary>
        /// Perform the grid flow updates on selection changed (does not apply to clicking metrics grid)
        /// </summary>
        private void UpdateGridOnSelectionChanged<T>(DataGridView grid, IReadOnlyList<T> list, string columnIndex)
            where T : AlignmentComponent
        {
            // The current row's GUID cell is unboxed with as Guid? and matched against the list.
            // When a component is found, the highlights are reset and its chain is painted.
            if (grid.SelectedRows.Count > 0 && grid.SelectedRows[0] != null)
            {
                ClearSelection();
                grid.CurrentRow.DefaultCellStyle.SelectionBackColor = selectionColor;
                var result = list
                    .Where(s => s != null && s.Guid == grid.CurrentRow.Cells[columnIndex].Value as Guid?)
                    .FirstOrDefault();

                if (result != null)
                {
                    HighlightDependentRows(result);
                }
            }
        }

        // Grid Styles And Colors
        //------------------------------------------------------------------------------------

        /// <summary>
        /// Initial default grid color (when the window loads).
        /// </summary>
        private void ClearSelection()
        {
            // Every row in all three grids goes back to a white background and selection colour
            // with a blank placeholder image. The grids' own selected state is not changed.
            foreach (var GUIGrid in allGrids)
            {
                foreach (DataGridViewRow row in GUIGrid.Rows)
                {
                    row.DefaultCellStyle.BackColor = Color.White;
                    row.DefaultCellStyle.SelectionBackColor = Color.White;
                    row.Cells[0].Value = new Bitmap(1, 1);
                }
            }
        }

        /// <summary>
        /// Highlights all the rows that have a relationship to the clicked row.
        /// </summary>
        /// <param name="ac">AlignmentComponent clicked</param>
        private void HighlightDependentRows(AlignmentComponent ac)
        {
            // Upstream rows get dark grey and a right arrow; downstream rows get light grey and a
            // left arrow.
            HighlightInputRows(ac);
            HighlightOutputRows(ac);
        }

        /// <summary>
        /// Highlights all the rows that the clicked component depends on
        /// </summary>
        /// <param name="ac">AlignmentComponent clicked</param>
        private void HighlightInputRows(AlignmentComponent ac)
        {
            // Walks up through input components recursively. If detector D takes operator O, which
            // takes sensor S, clicking D paints O and S. There is no visited set, so this ends
            // only when the input graph has no cycles.
            if (ac?.InputComponents != null)
            {
                foreach (var input in ac.InputComponents)
                {
                    if (input is SensorComponent)
                    {
                        HighlightRows(sensorsGrid, input, sensorGuid);
                    }
                    else if (input is OperatorComponent)
                    {
                        HighlightRows(operatorsGrid, input, operatorGuid);
                    }
                    else if (input is DetectorComponent)
                    {
                        HighlightRows(detectorsGrid, input, detectorGuid);
                    }
                    HighlightInputRows(input);
                }
            }
        }

        /// <summary>
        /// Highlights all the rows that depend on the clicked component
        /// </summary>
        /// <param name="ac"></param>
        private void HighlightOutputRows(AlignmentComponent ac)
        {
            // Walks down through OutputUsers recursively. Only operators and detectors are
            // painted, since sensors are never checked here, and the same no-cycles rule applies.
            if (ac.OutputUsers != null)
            {
                foreach (var input in ac.OutputUsers)
                {
                    if (input is OperatorComponent)
                    {
                        HighlightRows(operatorsGrid, input, operatorGuid, true);
                    }
                    else if (input is DetectorComponent)
                    {
                        HighlightRows(detectorsGrid, input, detectorGuid, true);
                    }
                    HighlightOutputRows(input);
                }
            }
        }

        /// <summary>
        /// Highlights all the rows that depend on a specific component
        /// </summary>
        /// <param name="grid">Category grid of Component</param>
        /// <param name="ac">Component</param>
        /// <param name="guid">GUID to compare</param>
        /// <param name="output">Boolean to highlight as output or input</param>
        private void HighlightRows(DataGridView grid, AlignmentComponent ac, string guid, bool output = false)
        {
            // Every row whose GUID cell equals the component's GUID is painted, and a visible grid
            // scrolls to it. With several matches, the grid ends scrolled to the last one.
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Cells[guid].Value != null && (Guid)row.Cells[guid].Value == ac.Guid)
                {
                    grid.Rows[row.Index].DefaultCellStyle.SelectionBackColor =
                        output ? outputstColor : inputsColor;
                    grid.Rows[row.Index].DefaultCellStyle.BackColor =
                        output ? outputstColor : inputsColor;
                    if (grid.Visible)
                        grid.FirstDisplayedScrollingRowIndex = row.Index;
                    grid.Rows[row.Index].Cells[0].Value = output
                        ? Properties.Resources.arrow_left
                        : Properties.Resources.arrow_right;
                }
            }
        }

        /// <summary>
        /// Sets the default style for all grids in the AO PAGe.
        /// </summary>
        private void SetDefaultStyle()
        {
            // Set Default Styles and Initialize any placeholders
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            // A single style instance is assigned to all four grids, with an 8-point font that
            // replaces the 10-point default set in the designer for the cell area.
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.Color.Black;
            cellStyle.SelectionBackColor = System.Drawing.Color.White;
            cellStyle.SelectionForeColor = System.Drawing.Color.Black;
            cellStyle.WrapMode = DataGridViewTriState.False;

            sensorsGrid.DefaultCellStyle = cellStyle;
            operatorsGrid.DefaultCellStyle = cellStyle;
            detectorsGrid.DefaultCellStyle = cellStyle;
            metricsGrid.DefaultCellStyle = cellStyle;
        }
        
        /// <summary>
        /// Creates a sensor with a generic name and adds it to the grid.
        /// </summary>
        private void addSensorBtn_Click(object sender, EventArgs e)
        {
            // The new sensor is built with the camera sensor tool, given a name from the object's
            // naming helper, and then opened in the editor through AddComponent.
            var newSensor = (SensorComponent)Factory.Construct(AlignmentComponentTools.SensorCamera, new object[] {
                AlignmentComponentTypes.Sensor.ToString() });
            newSensor.Name = alignmentObject.GetNameForComponent(newSensor, false);
            AddComponent(sensorsGrid, newSensor);
        }

        /// <summary>
        /// Creates an operator with a generic name and adds it to the grid.
        /// </summary>
        private void addOperatorBtn_Click(object sender, EventArgs e)
        {
            // New operators start with the subtract tool and a generated name.
            var newOp = (OperatorComponent)Factory.Construct(AlignmentComponentTools.OperatorSubtract, new object[] {
                AlignmentComponentTypes.Operator.ToString() });
            newOp.Name = alignmentObject.GetNameForComponent(newOp, false);
            AddComponent(operatorsGrid, newOp);
        }

        /// <summary>
        /// Creates a detector with a generic name and adds it to the grid.
        /// </summary>
        private void addDetectorBtn_Click(object sender, EventArgs e)
        {
            // The factory can return null for this detector tool. In that case an error is shown
            // and nothing is added.
            var newDetector = (DetectorComponent)Factory.Construct(AlignmentComponentTools.DetectorCognexPatMax, new object[] {
                AlignmentComponentTypes.Detector.ToString() });
            if (newDetector == null)
            {
                MessageBox.Show(Properties.Resources.CognexNotInstalledCouldNotCreateDetector, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            newDetector.Name = alignmentObject.GetNameForComponent(newDetector, false);
            AddComponent(detectorsGrid, newDetector);
        }

        /// <summary>
        /// Open the form to add the component through the editor.
        /// </summary>
        /// <param name="grid">The proper grid to add the component.</param>
        /// <param name="component">The component to insert.</param>
        private void AddComponent(DataGridView grid, AlignmentComponent component)
        {
            // The parent is set before the modal editor opens. Once it closes, the component it
            // returns is added to the object and given a grid row, and ReloadAllGrids then
            // rebuilds all rows.
            component.Parent = alignmentObject;
            var AddSensorForm = new AlignmentComponentEditorForm(component, alignmentObject, this);
            AddSensorForm.ShowDialog();
            component = AddSensorForm.AlignmentComponent;

            if (grid == sensorsGrid)
            {
                alignmentObject.AddComponent((SensorComponent)component);
                grid.Rows.Add(new Bitmap(1, 1),
                    GetComponentStatusIcon(component.AlignmentComponentStatus),
                    component.Name,
                    component.Guid,
                    DescriptionLocalizedML.GetLocalizedDescription(component.Tool),
                    component.ComponentResults?.ComponentExecutionTimeMs);
            }
            else if (grid == operatorsGrid)
            {
                // Operators go through the untyped AddComponent overload, while sensors and
                // detectors use their typed casts.
                alignmentObject.AddComponent(component);
                grid.Rows.Add(new Bitmap(1, 1),
                    GetComponentStatusIcon(component.AlignmentComponentStatus),
                    component.Name,
                    component.Guid,
                    DescriptionLocalizedML.GetLocalizedDescription(component.Tool),
                    string.Join(",",
                        component.InputComponents
                            ?.Select(ip => ip.Name).ToList()),
                    component.ComponentResults?.ComponentExecutionTimeMs);
            }
            else if (grid == detectorsGrid)
            {
                var detectorComponent = component as DetectorComponent;

                alignmentObject.AddComponent(detectorComponent);
                grid.Rows.Add(new Bitmap(1, 1),
                    GetComponentStatusIcon(detectorComponent.AlignmentComponentStatus),
                    detectorComponent.Name,
                    detectorComponent.Guid,
                    DescriptionLocalizedML.GetLocalizedDescription(detectorComponent.Tool),
                    string.Join(",", detectorComponent.InputComponents
                        ?.Select(ip => ip.Name).ToList()),
                    "A",
                    ((DetectorComponentResults)detectorComponent.ComponentResults)
                    ?.ResultPoseToString(),
                    detectorComponent.ComponentResults?.ComponentExecutionTimeMs,
                    (detectorComponent.ComponentResults as DetectorComponentResults)?
                    .CalculatedMetric.ToString("0.###"));
            }
            // The final reload makes the grids match the object's component lists.
            ReloadAllGrids();
        }


        /// <summary>
        /// Each collapse button flips its flag, hides or shows its grid, swaps between the up and
        /// down chevrons, and recomputes the splitters from all three flags.
        /// </summary>
        private void collapseSensorGridBtn_Click(object sender, EventArgs e)
        {
            if (!isSensorMinimized)
            {
                sensorsGrid.Visible = false;
                isSensorMinimized = true;
                collapseSensorGridBtn.Image = Properties.Resources.chevrons_down;
            }
            else
            {
                sensorsGrid.Visible = true;
                isSensorMinimized = false;
                collapseSensorGridBtn.Image = Properties.Resources.chevrons_up;
            }

            UpdateSplitterDistance();
        }

        private void collapseOperatorGridBtn_Click(object sender, EventArgs e)
        {
            if (!isOperatorMinimized)
            {
                operatorsGrid.Visible = false;
                isOperatorMinimized = true;
                collapseOperatorGridBtn.Image = Properties.Resources.chevrons_down;
            }
            else
            {
                operatorsGrid.Visible = true;
                isOperatorMinimized = false;
                collapseOperatorGridBtn.Image = Properties.Resources.chevrons_up;
            }

            UpdateSplitterDistance();
        }

        private void collapseDetectorGridBtn_Click(object sender, EventArgs e)
        {
            if (!isDetectorMinimized)
            {
                isDetectorMinimized = true;
                detectorsGrid.Visible = false;
                collapseDetectorGridBtn.Image = Properties.Resources.chevrons_down;
            }
            else
            {
                detectorsGrid.Visible = true;
                isDetectorMinimized = false;
                collapseDetectorGridBtn.Image = Properties.Resources.chevrons_up;
            }

            UpdateSplitterDistance();
        }

        /// <summary>
        /// With all three grids expanded the space is split into equal thirds; otherwise collapsed
        /// sections shrink to their header panel plus a 30-pixel margin (buffer or the literal 30).
        /// </summary>
        private void UpdateSplitterDistance()
        {
            // Default to split them evenly over 3 rows
            if (!isSensorMinimized && !isOperatorMinimized && !isDetectorMinimized)
            {
                SetEqualSplitterDistances();
            }
            else if (isSensorMinimized)
            {
                // With the sensor section collapsed, the first splitter leaves room only for the
                // sensor header and margin; the second splitter depends on the other two flags.
                splitContainer1.SplitterDistance = sensorPanel.Height + 30;
                if (isOperatorMinimized && !isDetectorMinimized)
                {
                    splitContainer2.SplitterDistance = operatorPanel.Height + 30;
                }
                else if (!isOperatorMinimized && isDetectorMinimized)
                {
                    // With the operators open and the detectors collapsed, the second splitter
                    // sits so that only the detector header and margin remain below it.
                    splitContainer2.SplitterDistance = splitContainer2.Height - detectorPanel.Height - 30;
                }
                else if (!isOperatorMinimized && !isDetectorMinimized)
                {
                    splitContainer2.SplitterDistance = splitContainer2.Height / 2;
                }
                else
                {
                    splitContainer1.SplitterDistance = sensorPanel.Height + 30;
                    splitContainer2.SplitterDistance = operatorPanel.Height + 30;
                }
            }
            else
            {
                // The sensor section is expanded here, so the sensor grid shares space with
                // whatever the other two sections need.
                if (isOperatorMinimized && !isDetectorMinimized)
                {
                    // Operators collapsed, detectors open: the operator section becomes header
                    // plus buffer, and the first splitter takes half of what is left. With a
                    // height of 600 and a 30-pixel header, the second splitter is at 60 and the
                    // first at (600 - 60) / 2 = 270.
                    splitContainer2.SplitterDistance = operatorPanel.Height + buffer;
                    splitContainer1.SplitterDistance = (splitContainer1.Height - splitContainer2.SplitterDistance) / 2;
                    operatorsGrid.Visible = false;
                }
                else if (!isOperatorMinimized && isDetectorMinimized)
                {
                    // Operators open, detectors collapsed: the first splitter takes half the
                    // height minus the detector header and buffer, and the second leaves only the
                    // detector header and buffer at the bottom.
                    splitContainer1.SplitterDistance = (splitContainer1.Height - detectorPanel.Height - buffer) / 2;
                    splitContainer2.SplitterDistance = splitContainer2.Height - detectorPanel.Height - buffer;
                }
                else
                {
                    // Both lower sections collapsed: the sensors take everything but the two
                    // headers and two buffers. With a height of 600 and 30-pixel headers, that is
                    // 600 - 30 - 30 - 60 = 480.
                    splitContainer1.SplitterDistance = splitContainer1.Height - operatorPanel.Height -
                                                       detectorPanel.Height -
                                                       2 * buffer;
                    splitContainer2.SplitterDistance = operatorPanel.Height + buffer;
                }
            }
        }

        /// <summary>
        /// Local run used by UI buttons. Uses CompleteRunAsync(token) which:
        /// - Runs scan (if live) OR evaluates with DB override (if DB mode is active)
        /// - Updates grids
        /// - Refreshes results/metrics
        /// - Refreshes strip if a new DB entry was added
        /// </summary>
        private async void runButton_Click(object sender, EventArgs e)
        {
            // A live-source run with camera sensors needs a connected camera, and every run needs
            // its required transforms ready; either failure shows a message and stops. The run
            // itself is awaited without _runLock and cannot be cancelled.
            if (alignmentObject.ImageDatabaseConfig.Source == AcquisitionSource.LiveCamera
                && alignmentObject.HasAnyCameraSensor()
                && !DataCaptureController.Instance.IsCameraConnected())
            {
                MessageBox.Show(Properties.Resources.CameraIsNotInitialized);
                return;
            }
            if (!alignmentObject.AreRequiredTransformsReady())
            {
                MessageBox.Show(
                    Properties.Resources.TransformNotReady,
                    Properties.Resources.TransformNotReadyTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }
            // CancellationToken.None means only the closing checks inside CompleteRunAsync can cut
            // this run short.
            await CompleteRunAsync(CancellationToken.None);
        }
        /// <summary>
        /// Starts the AO run, queuing the sensor scans on a worker thread so the UI thread doesn't freeze, then refreshes the grids.
        /// </summary>
        private async Task CompleteRunAsync(CancellationToken token)
        {
            // The finally block re-enables the run button after a normal run, an early return or
            // an exception.
            try
            {
                // A cancelled token throws here, before any state is changed, and the finally
                // block still re-enables the button.
                token.ThrowIfCancellationRequested();
                // The run button is disabled for the whole run, which stops a second manual run
                // from starting on top of this one.
                runButton.Enabled = false;
                
                // Make sure the DB override is set when in DB mode without usable entries
                var config = alignmentObject?.ImageDatabaseConfig;
                var db = alignmentObject?.aODatabase;
                bool overrideMasters = alignmentObject.OverrideWithMasterImages;

                // The database counts as ready only when it exists and has at least one entry.
                bool dbReady = db != null &&
                               db.ImageGroupsByTime != null &&
                               db.ImageGroupsByTime.Count > 0;

                // In database source with no entries and no master-image override, each non-null
                // sensor has its database override enabled and its next bitmap override set to
                // null before execution.
                if (config != null &&
                    config.Source == AcquisitionSource.ImageDatabase &&
                    !dbReady &&
                    !overrideMasters)
                {
                    foreach (var sensor in alignmentObject.Sensors)
                    {
                        if (sensor == null)
                        {
                            continue;
                        }

                        sensor.DatabaseOverrideEnabled = true;
                        sensor.SetNextBitmapInfoOverride(null);
                    }
                }
                // Primary execution is reset before sensor commands are queued, and the queuing
                // runs on the thread pool so the UI thread stays responsive.
                alignmentObject.ResetPrimaryExecution();
                await Task.Run(() => alignmentObject.QueueAllSensorScanControllerCommands());
                // Awaiting here resumes on the UI thread, so the grid updates below run on the
                // thread that owns the controls.
                await alignmentObject.ExecutePrimaryAsync(false);
                
                // Run could take 100s of ms, if the user closed early: do not touch UI or extra processing
                if (_isClosing || !_isUiReady || this.IsDisposed || !this.IsHandleCreated)
                {
                    // A run can take hundreds of milliseconds. If the form closed or started
                    // tearing down meanwhile, nothing is recorded and no control is touched.
                    return;
                }
                // The run's time and status are recorded before UpdateMetricsTable runs below.
                alignmentObject.AddRunData(alignmentObject.ExecutionTimeMs, alignmentObject.AlignmentStatus);

                // Update GUI Platform after run
                foreach (DataGridViewRow row in sensorsGrid.Rows)
                {
                    // Each row is matched to its component through the unboxed GUID cell, and only
                    // matched rows are refreshed.
                    SensorComponent sensor = alignmentObject.aOSensors
                        .FirstOrDefault(s => s != null && s.Guid == (Guid)row.Cells[sensorGuid].Value);
                    if (sensor != null)
                    {
                        UpdateSensor(sensor, row.Index);
                    }
                }

                foreach (DataGridViewRow row in operatorsGrid.Rows)
                {
                    OperatorComponent op = alignmentObject.aOOperators
                        .FirstOrDefault(s => s != null && s.Guid == (Guid)row.Cells[operatorGuid].Value);
                    if (op != null)
                    {
                        UpdateOperator(op, row.Index);
                    }
                }

                foreach (DataGridViewRow row in detectorsGrid.Rows)
                {
                    DetectorComponent detector = alignmentObject.Detectors
                        .FirstOrDefault(s => s != null && s.Guid == (Guid)row.Cells[detectorGuid].Value);
                    if (detector != null)
                    {
                        UpdateDetector(detector, row.Index);
                    }
                }

                // Results, metrics and the strip are refreshed last. The strip is rebound only if
                // the database gained a newer entry during the run.
                UpdateResultsTable();
                UpdateMetricsTable();
                RefreshStripIfNewEntryAdded();
            }
            finally
            {
                // The button comes back on no matter how the try block ended.
                runButton.Enabled = true;
            }
        }
        /// <summary>
        /// Handle the user selecting a different database entry in the strip
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Args</param>
        private async void ImageStrip_SelectedGroupChanged(object sender, EventArgs e)
        {
            // The pending auto-run is cancelled before the suppression check, so programmatic
            // strip updates also cancel any run still waiting in its delay.
            _autoRunCts?.Cancel();
            if (_suppressStripSelection) return;

            // The master flag is stored on the object so it survives a reload. Choosing a master
            // entry checks the database radio, which runs rb_DB_CheckedChanged when the radio was
            // not already checked.
            bool isMaster = imageDatabaseStripControl.SelectedIsMaster;

            // Persist (used by override helpers and saved so it survives reload)
            alignmentObject.OverrideWithMasterImages = isMaster;
            if (isMaster)
            {
                rb_DB.Checked = true;
            }

            // Master selections use DateTime.MinValue as the key for SetSensorDBOverride and
            // SetGroupStatus; other selections use the strip's timestamp.
            DateTime? ts = isMaster
                ? DateTime.MinValue
                : imageDatabaseStripControl.SelectedTimestamp;

            var db = alignmentObject?.aODatabase;

            bool overrideSensors = false;
            if (!isMaster)
            {
                // A missing timestamp, or one that is not in the database, ends the handler before
                // the config is changed.
                if (ts == null ||
                    db?.ImageGroupsByTime == null ||
                    !db.ImageGroupsByTime.ContainsKey(ts.Value))
                {
                    return;
                }

                // The chosen entry becomes the database's current entry and the persisted last
                // selection.
                db.currDateTime = ts.Value;
                overrideSensors = true;
                alignmentObject.LastSelectedDbTimestamp = ts.Value;
            }

            var config = alignmentObject.ImageDatabaseConfig;
            // After the checks above, exactly one of the two override flags is true here: database
            // for a normal entry, master for a master entry.
            config.OverrideSensorsWithDB = overrideSensors;
            config.OverrideSensorsWithMasterImages = isMaster;

            // Nothing runs unless the source is the image database.
            if (config.Source != AcquisitionSource.ImageDatabase
                || (!config.OverrideSensorsWithDB
                    && !config.OverrideSensorsWithMasterImages))
            {
                return;
            }

            // A fresh token for this selection. The next selection cancels it at the top of the
            // handler.
            _autoRunCts = new CancellationTokenSource();
            var token = _autoRunCts.Token;

            try
            {
                // small delay so user can skim selections without spamming runs
                await Task.Delay(150, token);
                // A selection cancelled during the 150 ms delay stops here and never takes the
                // lock.
                token.ThrowIfCancellationRequested();

                // locked is set only after WaitAsync succeeds, so a cancelled wait never releases
                // a lock it does not hold.
                bool locked = false;
                try
                {
                    await _runLock.WaitAsync(token);
                    locked = true;

                    // If the sensors cannot be set up from this entry, the group is marked Skipped
                    // and no run happens.
                    if (!alignmentObject.SetSensorDBOverride(ts.Value))
                    {
                        imageDatabaseStripControl.SetGroupStatus(ts.Value, ImageDatabaseStripControl.GroupRunStatus.Skipped);
                        return;
                    }

                    // The group is marked Pass only when the object's status is Pass after the
                    // run; any other status marks it Fail.
                    await RunCompleteAsync(token);
                    ImageDatabaseStripControl.GroupRunStatus status = alignmentObject.AlignmentStatus == AlignmentStatus.Pass
                        ? ImageDatabaseStripControl.GroupRunStatus.Pass
                        : ImageDatabaseStripControl.GroupRunStatus.Fail;
                    imageDatabaseStripControl.SetGroupStatus(ts.Value, status);
                }
                finally
                {
                    // The lock is released only after the run and its status write, which keeps
                    // strip runs and RunForCurrentEntryAsync from overlapping.
                    if (locked) _runLock.Release();
                }
            }
            catch (OperationCanceledException)
            {
                // newer selection interrupted this one (expected)
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Sort the grid based on value comparisons
        /// </summary>
        private void SensorsGrid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // All three grids share the value-based comparison; columns it does not handle fall
            // back to the grid's default sort.
            SortByValue(e);
        }
        /// <summary>
        /// Sort the grid based on value comparisons
        /// </summary>
        private void OperatorsGrid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
             SortByValue(e);
        }
        /// <summary>
        /// Sort the grid based on value comparisons
        /// </summary>
        private void DetectorsGrid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            SortByValue(e);
        }
        /// <summary>
        /// Sort the grids not by alphabetical order or alpha numeric, but by value order
        /// </summary>
        private void SortByValue(DataGridViewSortCompareEventArgs e)
        {
            // Status icons are compared by colour. A null image sorts before any image: img1 null
            // with img2 set gives 0 - 1 = -1, and both null gives 0.
            if (e.Column == statusColumn1|| e.Column == statusColumn2 || e.Column == statusColumn3)
            {
                Image img1 = e.CellValue1 as Image;
                Image img2 = e.CellValue2 as Image;

                if (img1 == null || img2 == null)
                {
                    e.SortResult = (img1 != null ? 1 : 0) - (img2 != null ? 1 : 0);
                }
                else
                {
                    e.SortResult = ColorHelper.SortByColor(img1, img2);
                }

                // Handled tells the grid to use SortResult instead of its own comparison.
                e.Handled = true;
            }
            else if (e.Column == timeColumn1 || e.Column == timeColumn2 || e.Column == timeColumn3 || e.Column == metricColumn3)
            {
                // Time and metric cells are compared as numbers, so "9" sorts before "10.5". Null
                // or unparsable cells become double.MinValue and come first in ascending order.
                double v1 = ParseSortableDouble(e.CellValue1);
                double v2 = ParseSortableDouble(e.CellValue2);

                e.SortResult = v1.CompareTo(v2);
                e.Handled = true;
            }
        }

        /// <summary>
        /// null and non-numeric values share the lowest possible value, so they group together at
        /// one end of the sort.
        /// </summary>
        private static double ParseSortableDouble(object cellValue)
        {
            if (cellValue == null)
            {
                return double.MinValue;
            }

            return double.TryParse(cellValue.ToString(), out double value) ? value : double.MinValue;
        }


        // ------------------------------------------------------------------------------------
        // Grid Row Selection Handlers
        //------------------------------------------------------------------------------------

        private void closeButton_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so a caller's ShowDialog returns OK; FormClosing
            // handles the cleanup.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Only presses on a cell whose GUID matches a sensor reach OnMouseDown, which means header
        /// and empty-area presses start neither a drag nor the context menu.
        /// </summary>
        private void sensorsGrid_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            var hitTest = dataGridView.HitTest(e.X, e.Y);

            if (hitTest.RowIndex >= 0 && hitTest.ColumnIndex >= 0)
            {
                var sensor = this.AlignmentObject.aOSensors
                    .Where(s => s.Guid == (Guid)sensorsGrid.Rows[hitTest.RowIndex].Cells[sensorGuid].Value)
                    .FirstOrDefault();
                if (sensor != null)
                {
                    OnMouseDown(dataGridView, e, sensor);
                }
            }
        }

        /// <summary>
        /// Same lookup as the sensor grid, matched against aOOperators through the operator GUID
        /// column.
        /// </summary>
        private void operatorsGrid_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            var hitTest = dataGridView.HitTest(e.X, e.Y);

            if (hitTest.RowIndex >= 0 && hitTest.ColumnIndex >= 0)
            {
                var op = this.AlignmentObject.aOOperators
                    .Where(s => s.Guid == (Guid)operatorsGrid.Rows[hitTest.RowIndex].Cells[operatorGuid].Value)
                    .FirstOrDefault();
                if (op != null)
                {
                    OnMouseDown(dataGridView, e, op);
                }
            }
        }

        /// <summary>
        /// Same lookup, matched against Detectors through the detector GUID column.
        /// </summary>
        private void detectorsGrid_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            var hitTest = dataGridView.HitTest(e.X, e.Y);

            if (hitTest.RowIndex >= 0 && hitTest.ColumnIndex >= 0)
            {
                var detector = alignmentObject.Detectors
                    .Where(s => s.Guid == (Guid)detectorsGrid.Rows[hitTest.RowIndex].Cells[detectorGuid].Value)
                    .FirstOrDefault();
                if (detector != null)
                {
                    OnMouseDown(dataGridView, e, detector);
                }
            }
        }

        /// <summary>
        /// A right press selects the row under the cursor and shows the cut and paste menu. A left
        /// press records the row as a drag candidate and then runs the click actions.
        /// </summary>
        private void OnMouseDown(DataGridView grid, MouseEventArgs e, AlignmentComponent component)
        {
            var hitTest = grid.HitTest(e.X, e.Y);

            // A header press clears the drag candidate so that sorting clicks never start a row
            // drag.
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                draggedRow = null;
                return;
            }

            // right click down is where the context menu will show, and where the pasted row will go
            if (e.Button == MouseButtons.Right)
            {
                // The row under a right click becomes the selected row that cut and paste read; a
                // press outside rows clears the selection.
                if (hitTest.RowIndex != -1)
                {
                    grid.Rows[hitTest.RowIndex].Selected = true;
                }
                else
                {
                    grid.ClearSelection();
                }
                contextMenuStrip1.Visible = true;
                contextMenuStrip1.Show(grid, e.Location);

                // Paste is enabled only when a row was cut from this same grid, because pasting
                // moves rows only within one grid.
                if (cutSourceGrid == null || grid != cutSourceGrid)
                {
                    pasteMenuItem.Enabled = false;
                }
                else
                {
                    pasteMenuItem.Enabled = true;
                }
            }
            else
            {
                // The index and row are stored for OnMouseMove and OnDragDrop; a press outside any
                // row leaves draggedRow as it was.
                rowIndexFromMouseDown = hitTest.RowIndex;
                if (rowIndexFromMouseDown != -1)
                {
                    draggedRow = grid.Rows[rowIndexFromMouseDown];
                    UpdateOnCellClick(grid, e, component);
                }
            }
        }

        private void sensorsGrid_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(sender as DataGridView, e);
        }
        private void operatorsGrid_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(sender as DataGridView, e);
        }
        private void detectorsGrid_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(sender as DataGridView, e);
        }

        /// <summary>
        /// While the left button is held over a recorded row, the row object is dragged with a Move
        /// effect. DoDragDrop does not return until the drop or cancel.
        /// </summary>
        private void OnMouseMove(DataGridView grid, MouseEventArgs e)
        {
            var hitTest = grid.HitTest(e.X, e.Y);

            // Moving over the header cancels the drag candidate.
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                draggedRow = null;
                return;
            }

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (draggedRow == null)
                {
                    return;
                }
                grid.DoDragDrop(draggedRow, DragDropEffects.Move);
            }
        }
        private void sensorsGrid_DragDrop(object sender, DragEventArgs e)
        {
            OnDragDrop(sender as DataGridView, e);
        }
        private void operatorsGrid_DragDrop(object sender, DragEventArgs e)
        {
            OnDragDrop(sender as DataGridView, e);
        }
        private void detectorsGrid_DragDrop(object sender, DragEventArgs e)
        {
            OnDragDrop(sender as DataGridView, e);
        }

        /// <summary>
        /// Only rows that came from this same grid are accepted; drops from another grid or with no
        /// drag candidate are ignored.
        /// </summary>
        private void OnDragDrop(DataGridView grid, DragEventArgs e)
        {
            if (draggedRow == null || draggedRow.DataGridView != grid)
            {
                return;
            }

            // Drag coordinates are in screen space, so they are converted to grid coordinates
            // before the hit test.
            Point clientPoint = grid.PointToClient(new Point(e.X, e.Y));
            rowIndexOfItemUnderMouseToDrop = grid.HitTest(clientPoint.X, clientPoint.Y).RowIndex;

            // Dropping a row on its own position changes nothing.
            if (e.Data.GetDataPresent(typeof(DataGridViewRow)) && rowIndexOfItemUnderMouseToDrop != rowIndexFromMouseDown)
            {
                DataGridViewRow rowToMove = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
                // Only the grid rows move; no AlignmentObject method is called here.
                grid.Rows.RemoveAt(rowIndexFromMouseDown);

                // The target index is adjusted for the removal. With rows A B C D E, dragging B
                // (1) onto D (3) removes B, inserts at 2 and gives A C B D E; dropping below the
                // last row appends it.
                rowIndexOfItemUnderMouseToDrop = rowIndexOfItemUnderMouseToDrop == -1
                    ? grid.Rows.Count
                    : rowIndexOfItemUnderMouseToDrop > rowIndexFromMouseDown
                        ? rowIndexOfItemUnderMouseToDrop - 1
                        : rowIndexOfItemUnderMouseToDrop;

                grid.Rows.Insert(rowIndexOfItemUnderMouseToDrop, rowToMove);
            }
            
            // Scrolling stops after every drop, whether or not a row moved.
            scrollManager.StopScrolling(grid);
        }

        /// <summary>
        /// Auto-scrolls the grid while dragging near its top or bottom edge.
        /// </summary>
        private void sensorsGrid_DragOver(object sender, DragEventArgs e)
        {
            OnDragOver(sender as DataGridView, e);
        }
        /// <summary>
        /// Auto-scrolls the grid while dragging near its top or bottom edge.
        /// </summary>
        private void operatorsGrid_DragOver(object sender, DragEventArgs e)
        {
            OnDragOver(sender as DataGridView, e);
        }
        /// <summary>
        /// Auto-scrolls the grid while dragging near its top or bottom edge.
        /// </summary>
        private void detectorsGrid_DragOver(object sender, DragEventArgs e)
        {
            OnDragOver(sender as DataGridView, e);
        }

        /// <summary>
        /// A 20-pixel band at each edge scrolls the grid. For a grid 300 pixels high, Y below 20
        /// scrolls up, Y above 280 scrolls down, and anything between stops.
        /// </summary>
        private void OnDragOver(DataGridView grid, DragEventArgs e)
        {
            Point clientPoint = grid.PointToClient(new Point(e.X, e.Y));
            int scrollMargin = 20;

            if (clientPoint.Y < scrollMargin)
            {
                scrollManager.StartScrolling(grid, -1);
            }
            else if (clientPoint.Y > grid.Height - scrollMargin)
            {
                scrollManager.StartScrolling(grid, 1);
            }
            else
            {
                scrollManager.StopScrolling(grid);
            }

            // Move is always allowed here; OnDragDrop rejects foreign rows.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Cutting records the first selected row, its index and its grid, and paints its selection
        /// green. The row stays in place until it is pasted.
        /// </summary>
        private void cutMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView dataGridView = this.contextMenuStrip1.SourceControl as DataGridView;

            if (dataGridView != null && dataGridView.SelectedRows.Count > 0)
            {
                cutRowIndex = dataGridView.SelectedRows[0].Index;
                cutSourceGrid = dataGridView;
                cutRow = dataGridView.Rows[cutRowIndex];
                dataGridView.Rows[cutRowIndex].DefaultCellStyle.SelectionBackColor = Color.Green;
            }
        }

        /// <summary>
        /// Paste needs a cut row and a target that is the same grid the row was cut from; otherwise
        /// nothing happens.
        /// </summary>
        private void pasteMenuItem_Click(object sender, EventArgs e)
        {
            if (cutRow == null || cutSourceGrid == null)
            {
                return;
            }

            DataGridView targetGrid = this.contextMenuStrip1.SourceControl as DataGridView;
            if (targetGrid == null || cutSourceGrid != targetGrid)
            {
                return;
            }
            // The target index is the first selected cell's row, unless that is the new-row
            // placeholder or nothing is selected, in which case the last row index is used.
            int rowIndex = targetGrid.SelectedCells.Count > 0 && targetGrid.SelectedCells[0].RowIndex != targetGrid.NewRowIndex
                ? targetGrid.SelectedCells[0].RowIndex
                : targetGrid.Rows.Count - 1;

            // if we are moving a row in the same grid, we need to remove it from the cut row location
            if (cutSourceGrid == targetGrid && cutRowIndex < cutSourceGrid.Rows.Count)
            {
                // The cut row is removed first. Targets after it shift down one, so with A B C D,
                // cutting B and pasting on D gives A C D then an index of 2.
                var oldRow = cutRowIndex;
                cutSourceGrid.Rows.RemoveAt(cutRowIndex);
                if (rowIndex > oldRow)
                {
                    rowIndex--;
                }
            }

            // A target at or past the last row appends: in the example above index 2 with three
            // rows appends B, giving A C D B. Smaller indexes insert before the selected row.
            if (rowIndex >= targetGrid.Rows.Count - 1)
            {
                targetGrid.Rows.Add(cutRow);
            }
            else
            {
                targetGrid.Rows.Insert(rowIndex, cutRow);
            }


            // The cut state is cleared, so each cut can be pasted only once.
            cutRow = null;
            cutRowIndex = -1;
            cutSourceGrid = null;
        }
        /// <summary>
        /// Event that is fired when the AO has updated all the grid results with the latest run
        /// </summary>
        /// <param name="t">AlignmentObject</param>
        private void AlignmentObject_ExecutionCompleted(AlignmentObject t)
        {
            // The event can fire from a worker thread or after teardown. Closing, not-ready,
            // disposed or handle-less forms are ignored, and so is a results grid with no columns.
            if (_isClosing || !_isUiReady || this.IsDisposed || !this.IsHandleCreated || !HasUsableColumns(resultsGrid))
            {
                return;
            }

            // The closing check is repeated inside the posted action, because the form may start
            // closing between BeginInvoke and the moment the action runs.
            Action applyUpdate = () =>
            {
                if (_isClosing || !HasUsableColumns(resultsGrid))
                {
                    return;
                }

                UpdateResultsTable();
            };

            if (this.InvokeRequired)
            {
                try
                {
                    // BeginInvoke throws InvalidOperationException when the handle is destroyed
                    // between the checks and the call; the update is then dropped.
                    this.BeginInvoke(applyUpdate);
                }
                catch (InvalidOperationException)
                {
                    return;
                }
            }
            else
            {
                applyUpdate();
            }
        }

        /// <summary>
        /// On Window close, refresh AO Component grids in other windows, and deselect all the rows on close
        /// so no color is selected in the DataInterface
        /// </summary>
        private void AlignmentObjectEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flags are set first so that async continuations from in-flight runs stop
            // touching controls, then pending play and auto-run work is cancelled.
            _isClosing = true;
            _isUiReady = false;
            _playCts?.Cancel();
            _autoRunCts?.Cancel();      

            // The strip, execution and database handlers are unhooked, so events raised later do
            // not reach this closing form.
            imageDatabaseStripControl.SelectedGroupChanged -= ImageStrip_SelectedGroupChanged;
            alignmentObject.CancelExecution(); // Will force execution thread and database thread to end
            alignmentObject.UpdateComponentAvailableToJob();
            alignmentObject.ExecutionCompleted -= AlignmentObject_ExecutionCompleted;
            if (_subscribedDb != null)
            {
                _subscribedDb.DatabasePathChanged -= AODatabase_DatabasePathChanged;
            }
            // Other listeners are told asynchronously which object was edited.
            EventHelper.AsyncFire(DataInterface.DataInterface.alignmentObjectEdited, alignmentObject.Name);
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            SetEqualSplitterDistances();
        }

        /// <summary>
        /// The panel is split into three equal parts after both splitter widths are taken off,
        /// using integer division. A height of 606 with two 4-pixel splitters gives (606 - 8) / 3 =
        /// 199.
        /// </summary>
        private void SetEqualSplitterDistances()
        {
            int totalHeight = panel3.Height;
            int splitterWidth1 = splitContainer1.SplitterWidth;
            int splitterWidth2 = splitContainer2.SplitterWidth;

            int equalHeight = (totalHeight - splitterWidth1 - splitterWidth2) / 3;

            splitContainer1.SplitterDistance = equalHeight;
            splitContainer2.SplitterDistance = equalHeight;
        }
        /// <summary>
        /// Chose a database via OpenFileDialog, load it, refresh strip.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void btnChooseImageDatabase_Click(object sender, EventArgs e)
        {
            // The database folder is created when missing. If that fails, a message is shown and
            // the file dialog still opens with that folder.
            string dir = HelperMethods.GetAccessibleFolder() + @"\ImageDatabases";
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch
            {
                MessageBox.Show(Properties.Resources.DirectoryDoesNotExist + ": " + dir);
            }

            // The dialog shows only .db files and requires an existing file.
            OpenFileDialog chooser = new OpenFileDialog()
            {
                Filter = "EVRARIA Image Database Files|*.db",
                InitialDirectory = dir,
                RestoreDirectory = true,
                DefaultExt = "db",
                AddExtension = true,
                CheckFileExists = true,
                Title = "Select Image Database"
            };

            try
            {
                chooser.FileName = string.Empty;

                if (chooser.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string selectedPath = chooser.FileName;

                // Choosing a database's log file is ignored without a message.
                if (HelperMethods.IsLiteDbLogPath(selectedPath))
                {
                    return;
                }

                // Already loaded this exact DB — nothing to do.
                var current = alignmentObject?.aODatabase;
                // Picking the database that is already loaded does nothing.
                if (current != null && HelperMethods.PathsEqual(current.DbFilePath, selectedPath))
                {
                    return;
                }

                AODatabase newDb;
                try
                {
                    // The new database is opened and loaded before the old one is touched, so a
                    // load failure leaves the current database in place.
                    newDb = new AODatabase(selectedPath, false);
                    newDb.Load();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Properties.Resources.FailedToLoadDatabase + "\n" + ex.Message);
                    return;
                }

                // swap DB + update config
                alignmentObject.aODatabase?.Dispose();
                // The object's database and stored path are swapped together, then the path event
                // is moved to the new instance.
                alignmentObject.aODatabase = newDb;
                alignmentObject.ImageDatabasePath = selectedPath;
                HookDatabaseEvents();

                var config = alignmentObject.ImageDatabaseConfig;
                // The config is told about the new database with the override-clearing callback.
                // If that fails, the user is told and the method stops, leaving the new database
                // attached.
                if (!config.OnDatabaseLoaded(
                        alignmentObject.aODatabase,
                        alignmentObject.ClearAllDBOverrides).Success)
                {
                    MessageBox.Show(Properties.Resources.FailedToLoadDatabase);

                    return;
                }

                // When the source is already the database, it is re-applied against the new file.
                // On failure the radios are switched back to live with change events suppressed,
                // so rb_Live_CheckedChanged does not run.
                if (config.Source == AcquisitionSource.ImageDatabase)
                {
                    var modeResult =
                        config.ApplyAcquisitionSource(
                            AcquisitionSource.ImageDatabase ,
                            alignmentObject.aODatabase,
                            () => alignmentObject.SetSensorDBOverride(),
                            alignmentObject.ClearAllDBOverrides);

                    if (!modeResult.Success)
                    {
                        _suppressSourceChanged = true;
                        try
                        {
                            rb_Live.Checked = true;
                            rb_DB.Checked = false;
                        }
                        finally
                        {
                            _suppressSourceChanged = false;
                        }
                    }
                }

                // The strip, source toggle and label are refreshed from the new database.
                InitializeImageStrip();
                InitSourceToggleFromConfig();
                SetCurrentDbLabel(selectedPath);

                // Immediately auto-run on the first entry of the newly loaded database
                try
                {
                    // In database source, the first entry of the new database becomes current, the
                    // strip is synced, and a run starts if the sensors accept that entry;
                    // otherwise the entry is marked Skipped.
                    var cfg = alignmentObject.ImageDatabaseConfig;
                    var dbRef = alignmentObject.aODatabase; // should not be null here

                    if (dbRef != null && dbRef.ImageGroupsByTime != null && dbRef.ImageGroupsByTime.Count > 0 &&
                        cfg.Source == AcquisitionSource.ImageDatabase)
                    {
                        DateTime autoTs = dbRef.GetEntryByIndex(0);

                        dbRef.currDateTime = autoTs;
                        SyncStripSelectionToDb();

                        if (!alignmentObject.SetSensorDBOverride(autoTs))
                        {
                            imageDatabaseStripControl.SetGroupStatus(
                                autoTs,
                                ImageDatabaseStripControl.GroupRunStatus.Skipped);
                        }
                        else
                        {
                            // The run is started without await, so the catch below does not see
                            // exceptions thrown inside the returned task.
                            RunForCurrentEntryAsync(CancellationToken.None);
                        }
                    }
                }
                catch
                {
                    // Intentionally silent: opening a DB shouldn't spam errors if the run fails
                }
            }
            finally
            {
                // The file dialog is disposed on every exit path, including the early returns.
                chooser?.Dispose();
            }
        }
        /// <summary>
        /// Keep UI label and image strip in sync with the AODatabase's DbFilePath
        /// </summary>
        private void HookDatabaseEvents()
        {
            // The event is moved from the previously hooked database to the object's current one,
            // and then the label and strip are synced once.
            if (alignmentObject == null) return;

            if (_subscribedDb != null)
            {
                // Unhooking first keeps repeated calls from adding a second handler to the same
                // database.
                _subscribedDb.DatabasePathChanged -= AODatabase_DatabasePathChanged;
            }

            _subscribedDb = alignmentObject.aODatabase;

            if (_subscribedDb != null)
            {
                _subscribedDb.DatabasePathChanged += AODatabase_DatabasePathChanged;

                // Initial sync
                SetCurrentDbLabel(_subscribedDb.DbFilePath);
                // The strip is pointed at the newly hooked database and rebound so its thumbnails
                // match the file now in use.
                imageDatabaseStripControl.Database = _subscribedDb;
                imageDatabaseStripControl.Rebind();
            }
        }

        /// <summary>
        /// The label is updated and the strip is rebound to the object's current database, not to
        /// the event's source. Off-thread calls are posted to the UI thread once the handle exists.
        /// </summary>
        private void AODatabase_DatabasePathChanged(string newPath)
        {
            // according to WinForms guidelines let's check if form exists
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    SetCurrentDbLabel(newPath);
                    imageDatabaseStripControl.Database = alignmentObject?.aODatabase;
                    imageDatabaseStripControl.Rebind();
                }));
            }
            else
            {
                SetCurrentDbLabel(newPath);
                imageDatabaseStripControl.Database = alignmentObject?.aODatabase;
                imageDatabaseStripControl.Rebind();
            }
        }
        /// <summary>
        /// Shows a dialog with the current grouped image view.
        /// </summary>
        private void btnViewComposite_Click(object sender, EventArgs e)
        {
            // An empty or missing database shows an information box instead of a viewer.
            var db = alignmentObject?.aODatabase;

            if (db == null || db.ImageGroupsByTime == null || db.ImageGroupsByTime.Count == 0)
            {
                MessageBox.Show(this, "No entries to display.", "Image Database",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // currDateTime may not exist yet if user hasn't selected; fall back to first key
            DateTime ts = db.currDateTime;
            // When the current entry is not in the database, the first key the collection
            // enumerates is shown instead.
            if (!db.ImageGroupsByTime.ContainsKey(ts))
            {
                // first key in the dictionary
                ts = db.ImageGroupsByTime.Keys.First();
            }

            Bitmap composite;
            try
            {
                // Rendering errors are shown to the user and no viewer opens.
                composite = db.CreateCompositeView(ts);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Failed to render view:\n" + ex.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The viewer title is the entry's timestamp formatted as year-month-day
            // hour:minute:second.
            var viewer = new Form
            {
                Text = ts.ToString("yyyy-MM-dd HH:mm:ss"),
                StartPosition = FormStartPosition.CenterParent,
                BackColor = Color.White,
                ClientSize = new Size(1000, 750)
            };

            var pb = new PictureBox
            {
                Image = composite,
                Dock = DockStyle.Fill,
                SizeMode = PictureBoxSizeMode.Zoom,
                BackColor = Color.White
            };

            viewer.Controls.Add(pb);

            // A form shown with ShowDialog is hidden, not disposed, on close, so the bitmap,
            // picture box and form are disposed here explicitly.
            viewer.FormClosed += (_, __) =>
            {
                pb.Image?.Dispose();
                pb.Dispose();
                viewer.Dispose();
            };

            viewer.ShowDialog(this);
        }
        /// <summary>
        /// Opens the settings page in a small context menu with all AO display settings that are consolidated in one place
        /// </summary>
        private void btn_ImageDatabaseSettings_Click(object sender, EventArgs e)
        {
            // The menu opens just below the button, at (0, button height), offering the metrics
            // and image-database settings dialogs.
            ContextMenuStrip cm = new ContextMenuStrip();
            cm.Items.Add("Metrics Settings", null, (s, args) => ShowmetricsSettingsDialog());
            cm.Items.Add("Image Database Settings", null, (s, args) => ShowImageDatabaseSettingsDialog());
            Control btn = sender as Control;
            cm.Show(btn, new Point(0, btn.Height));
        }
        /// <summary>
        /// The modal settings dialog edits this object. After it closes, the strip's timestamp
        /// display, source radios, database, master images, selection and label are all re-applied.
        /// </summary>
        private void ShowImageDatabaseSettingsDialog()
        {
            using (var settingsDialog = new ImageDatabaseSettingsForm(alignmentObject))
            {
                settingsDialog.StartPosition = FormStartPosition.CenterParent;
                settingsDialog.ShowDialog(this); // modal so changes apply to this AO before rebind
            }

            // Re-apply strip display settings in case the user changed toggles
            imageDatabaseStripControl.ShowTimestamps = alignmentObject.ImageDatabaseConfig.ShowTimestamps;

            imageDatabaseStripControl.Invalidate();
            InitSourceToggleFromConfig();
            imageDatabaseStripControl.Database = alignmentObject.aODatabase;
            imageDatabaseStripControl.MasterImages = alignmentObject.MasterImages;

            SyncStripSelectionToDb();
            SetCurrentDbLabel(alignmentObject.aODatabase?.DbFilePath ?? string.Empty);
        }
        /// <summary>
        /// The metrics settings dialog is modal and disposed when it closes.
        /// </summary>
        private void ShowmetricsSettingsDialog()
        {
            using (var dlg = new MetricsSettingsForm(alignmentObject))
            {
                dlg.ShowDialog(this);
            }
        }
        /// <summary>
        /// An already loaded database has its file path copied into a blank ImageDatabasePath;
        /// otherwise the object is asked to create or open one.
        /// </summary>
        private void EnsureDatabaseForEditor()
        {
            var ao = alignmentObject;
            if (ao == null)
            {
                return;
            }

            if (ao.aODatabase != null)
            {
                if (string.IsNullOrWhiteSpace(ao.ImageDatabasePath))
                {
                    ao.ImageDatabasePath = ao.aODatabase.DbFilePath;
                }

                return;
            }

            ao.EnsureDatabase();
        }
        /// <summary>
        /// Wire DB + master images into the strip, rebind, and restore the last selected entry if any
        /// </summary>
        private void InitializeImageStrip()
        {
            // The strip gets the current database, master images and timestamp setting before it
            // is rebound.
            imageDatabaseStripControl.Database     = alignmentObject.aODatabase;
            imageDatabaseStripControl.MasterImages = alignmentObject.MasterImages;

            imageDatabaseStripControl.ShowTimestamps = alignmentObject.ImageDatabaseConfig.ShowTimestamps;

            // Having any master image turns master display on in the config; this code never turns
            // it off.
            if (alignmentObject.MasterImages.Count() > 0)
            {
                alignmentObject.ImageDatabaseConfig.ShowMasterImages = true;
            }

            // Unsubscribing before subscribing keeps exactly one handler however many times the
            // strip is initialized.
            imageDatabaseStripControl.SelectedGroupChanged -= ImageStrip_SelectedGroupChanged;
            imageDatabaseStripControl.SelectedGroupChanged += ImageStrip_SelectedGroupChanged;

            imageDatabaseStripControl.Rebind();
            // Track baseline so we can detect newly added entries later
            _lastKnownDbEntryCount = alignmentObject?.aODatabase?.ImageGroupsByTime?.Count ?? 0;
            // The entry count is taken as the baseline for RefreshStripIfNewEntryAdded before the
            // persisted selection is restored.
            var config = alignmentObject.ImageDatabaseConfig;
            var db = alignmentObject.aODatabase;

            if (config != null && config.Source == AcquisitionSource.ImageDatabase &&
                db != null && db.ImageGroupsByTime != null)
            {
                // In database source, the last selected entry becomes current again, but only if
                // it still exists.
                DateTime? persisted = alignmentObject.LastSelectedDbTimestamp;

                if (persisted != null && db.ImageGroupsByTime.ContainsKey(persisted.Value))
                {
                    db.currDateTime = persisted.Value;
                }
            }
            // The strip highlight is moved to the current entry with selection events suppressed.
            SyncStripSelectionToDb();
        }
        /// <summary>
        /// Rebind the strip if new entries were added
        /// </summary>
        private void RefreshStripIfNewEntryAdded()
        {
            // Nothing is done for a missing or empty database.
            var db = alignmentObject?.aODatabase;
            if (db?.ImageGroupsByTime == null || db.ImageGroupsByTime.Count == 0)
                return;

            // The newest entry is taken as the one at the last index.
            int count = db.ImageGroupsByTime.Count;
            DateTime newest = db.GetEntryByIndex(count - 1);

            // A rebind is needed when the count grew or the last entry is newer than before. Going
            // from 5 entries to 6 after a live run triggers it, and the new baseline is stored.
            bool changed = (count > _lastKnownDbEntryCount) || (newest > _lastKnownNewestTs);
            if (!changed)
                return;

            _lastKnownDbEntryCount = count;
            _lastKnownNewestTs = newest;

            // The rebind runs with strip selection suppressed, so any selection change it raises
            // does not start an auto-run.
            _suppressStripSelection = true;
            try
            {
                imageDatabaseStripControl.Rebind();
            }
            finally
            {
                _suppressStripSelection = false;
            }

            var config = alignmentObject?.ImageDatabaseConfig;
            // In live source, or with no config, the newest entry becomes current so the next
            // database view starts from it.
            if (config == null || config.Source == AcquisitionSource.LiveCamera)
            {
                db.currDateTime = newest;
            }

            // make sure the new item is visible/selected
            if (config != null && config.Source == AcquisitionSource.ImageDatabase)
                SyncStripSelectionToDb();
        }
        /// <summary>
        /// Keep the strip highlight aligned with AOD currDateTime.
        /// Suppressed so we don't re-trigger AO run logic.
        /// </summary>
        private void SyncStripSelectionToDb()
        {
            // The method does nothing unless the source is the database, entries exist, and the
            // current entry is one of them.
            var db = alignmentObject?.aODatabase;
            if (db?.ImageGroupsByTime == null || db.ImageGroupsByTime.Count == 0)
                return;

            var config = alignmentObject?.ImageDatabaseConfig;
            if (config == null || config.Source != AcquisitionSource.ImageDatabase)
                return;

            DateTime wanted = db.currDateTime;
            if (!db.ImageGroupsByTime.ContainsKey(wanted))
                return;

            // Setting the strip's timestamp can raise SelectedGroupChanged. The flag makes that
            // handler return early, although it still cancels any pending auto-run before checking
            // the flag.
            _suppressStripSelection = true;
            try
            {
                imageDatabaseStripControl.SelectedTimestamp = wanted;
                // The highlighted entry is also persisted as the object's last selection.
                alignmentObject.LastSelectedDbTimestamp = wanted;
            }
            finally
            {
                _suppressStripSelection = false;
            }
        }
        /// <summary>
        /// Check metadata to see if the user wants to remain in live / db mode when loading AO
        /// </summary>
        private void InitSourceToggleFromConfig()
        {
            // The radios follow the saved source. Setting Checked raises CheckedChanged, so the
            // suppress flag keeps those handlers from re-applying the source or starting runs.
            var cfg = alignmentObject.ImageDatabaseConfig;

            _suppressSourceChanged = true;
            try
            {
                rb_Live.Checked = cfg.Source == AcquisitionSource.LiveCamera;
                rb_DB.Checked = cfg.Source == AcquisitionSource.ImageDatabase;
            }
            finally
            {
                _suppressSourceChanged = false;
            }

            // In live source the strip cannot select timestamps, and any timestamp or master
            // selection is cleared.
            bool isLive = cfg.Source == AcquisitionSource.LiveCamera;
            imageDatabaseStripControl.AllowTimestampSelection = !isLive;
            if (isLive)
            {
                imageDatabaseStripControl.SelectedTimestamp = null;
                imageDatabaseStripControl.SelectedIsMaster = false;
            }

            alignmentObject.SetSensorDBOverride(); // (null) forces "live" behavior where needed
            ApplySourceVisibility();
        }
        /// <summary>
        /// If live mode - to prevent confusion - clear the db overlay display.
        /// DB selection still persists until the user switches sources, etc ...
        /// </summary>
        public void ClearTimestampSelectionIfLive()
        {
            // Only in live source is the strip's highlight cleared; the database's stored entry is
            // left alone.
            if (alignmentObject == null) return;
            var config = alignmentObject.ImageDatabaseConfig;
            if (config == null) return;
            if(config.Source == AcquisitionSource.LiveCamera && imageDatabaseStripControl != null)
            {
                imageDatabaseStripControl.ClearSelection();
            }
        }

        /// <summary>
        /// Used by main page on load (after config + DB + master images restored):
        /// if the current source is DB and the current entry exists, auto-run it.
        /// </summary>
        public async Task AutoRunCurrentDbEntryIfInDbModeAsync()
        {
            // The method returns unless the source is the database with entries and its current
            // entry exists.
            var cfg = alignmentObject?.ImageDatabaseConfig;
            var db  = alignmentObject?.aODatabase;

            if (cfg == null || cfg.Source != AcquisitionSource.ImageDatabase ||
                db == null || db.ImageGroupsByTime == null || db.ImageGroupsByTime.Count == 0)
            {
                return;
            }

            if (!db.ImageGroupsByTime.ContainsKey(db.currDateTime))
            {
                return;
            }

            // Same logic as ImageStrip_SelectedGroupChanged, but directly runs the
            // current entry without relying on selection re-events.
            if (!alignmentObject.SetSensorDBOverride(db.currDateTime))
            {
                imageDatabaseStripControl.SetGroupStatus(
                    db.currDateTime,
                    ImageDatabaseStripControl.GroupRunStatus.Skipped);
                return;
            }

            // The run goes through RunForCurrentEntryAsync, so it waits for _runLock and records
            // Pass or Fail for the current entry.
            await RunForCurrentEntryAsync(CancellationToken.None);
        }
        /// <summary>
        /// Apply UI visibility toggles depending on acquisition source.
        /// </summary>
        private void ApplySourceVisibility()
        {
            // The strip is shown only when a database exists. Its background is dark grey in live
            // source and light blue in database source, and live source also clears every pass or
            // fail mark.
            var cfg = alignmentObject.ImageDatabaseConfig;
            var db  = alignmentObject?.aODatabase;
            bool hasDb = db != null;
            imageDatabaseStripControl.Visible = hasDb; // show strip section when a database exists

            // Tint the glyph/background to hint which mode is active
            bool isLive = cfg.Source == AcquisitionSource.LiveCamera;
            imageDatabaseStripControl.BackColor = isLive ? Color.DarkGray : Color.LightBlue;
            if (isLive)
            {
                // Clear any green/red results states so the user's Live Camera gets no confusion
                imageDatabaseStripControl.ClearAllStatuses();
            }

            imageDatabaseStripControl.Invalidate();
        }
        /// <summary>
        /// Force the image source back to live camera capture until the user switches it back - called when close AO editor
        /// </summary>
        public void ForceLiveAcquisitionMode()
        {
            // Force back to live camera capture, if user wants to go back to DB, they have to reselect
            alignmentObject.ImageDatabaseConfig.ApplyAcquisitionSource(
                AcquisitionSource.LiveCamera,
                alignmentObject.aODatabase,
                () => alignmentObject.SetSensorDBOverride(),
                alignmentObject.ClearAllDBOverrides);

        }
        // ------------------------------------------------------------------------------------
        // Source radio controls on the DB panel 
        /// <summary>
        /// Switch the AO back to live mode and clear the db overrides
        /// </summary>
        private void rb_Live_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both check and uncheck, so only the newly checked live
            // radio, outside suppression, switches the source.
            if (_suppressSourceChanged || !rb_Live.Checked) return;

            // Back to live: sensors capture normally. 
            alignmentObject.ImageDatabaseConfig.ApplyAcquisitionSource(
                AcquisitionSource.LiveCamera,
                alignmentObject.aODatabase,
                () => alignmentObject.SetSensorDBOverride(),
                alignmentObject.ClearAllDBOverrides);

            // Timestamp picking is turned off and the selection cleared while capture is live.
            imageDatabaseStripControl.AllowTimestampSelection = false;
            imageDatabaseStripControl.SelectedTimestamp = null;

            ApplySourceVisibility();
        }

        /// <summary>
        /// Switch the AO to DB mode and start run of the existing db entry
        /// </summary>
        private async void rb_DB_CheckedChanged(object sender, EventArgs e)
        {
            // Only a real user switch to the database radio gets past this check.
            if (_suppressSourceChanged || !rb_DB.Checked) return;

            var cfg = alignmentObject.ImageDatabaseConfig;

            // Switching to the database source uses the same override callbacks as the other
            // source changes.
            var modeResult = cfg.ApplyAcquisitionSource(AcquisitionSource.ImageDatabase, alignmentObject.aODatabase,() => alignmentObject.SetSensorDBOverride(), alignmentObject.ClearAllDBOverrides);
            // If the database source cannot be applied, the radios go back to live with events
            // suppressed, and the error text, or a default message, is shown.
            if (!modeResult.Success)
            {
                _suppressSourceChanged = true;
                try
                {
                    rb_Live.Checked = true;
                    rb_DB.Checked = false;
                }
                finally
                {
                    _suppressSourceChanged = false;
                }

                MessageBox.Show(this, modeResult.Error ?? "Could not switch to Image database.", "Switch failed");
                return;
            }
            // In database source the strip allows picking, is synced to the current entry, and is
            // restyled.
            imageDatabaseStripControl.AllowTimestampSelection = true;
            SyncStripSelectionToDb();
            ApplySourceVisibility();

            // Auto-run the currently chosen DB entry, if any (same as the strip-selection auto-run)
            var dbChecked = alignmentObject?.aODatabase;
            // A run starts only when the current entry exists; if the sensors reject it, the entry
            // is marked Skipped instead.
            if (dbChecked != null && dbChecked.ImageGroupsByTime != null
                                  && dbChecked.ImageGroupsByTime.Count > 0
                                  && dbChecked.ImageGroupsByTime.ContainsKey(dbChecked.currDateTime))
            {
                // Prepare the sensors so Execute uses DB images for the current entry.
                if (!alignmentObject.SetSensorDBOverride(dbChecked.currDateTime))
                {
                    imageDatabaseStripControl.SetGroupStatus(
                        dbChecked.currDateTime,
                        ImageDatabaseStripControl.GroupRunStatus.Skipped);
                    return;
                }

                // The run goes through _runLock like the other entry runs.
                await RunForCurrentEntryAsync(CancellationToken.None);
            }
        }
        // ----------------------------------------------
        /// <summary>
        /// Checks for DB mode with some entries
        /// </summary>
        /// <returns>Bool</returns>
        private bool InDbModeWithEntries()
        {
            // Database source with at least one entry; the navigation buttons beep and do nothing
            // otherwise.
            var config = alignmentObject.ImageDatabaseConfig;
            var db     = alignmentObject.aODatabase;
            return config.Source == AcquisitionSource.ImageDatabase
                   && db != null
                   && db.ImageGroupsByTime != null
                   && db.ImageGroupsByTime.Count > 0;
        }

        /// <summary>
        /// Turn off the master image override so the sensors use the db entries
        /// </summary>
        private void ClearMasterImageOverride()
        {
            // Any master-image override is turned off in the object, the config and the strip, and
            // the database override is turned on, so navigation and playback use database entries.
            alignmentObject.OverrideWithMasterImages = false;
            var config = alignmentObject.ImageDatabaseConfig;
            config.OverrideSensorsWithMasterImages = false;
            config.OverrideSensorsWithDB = true;
            imageDatabaseStripControl.SelectedIsMaster = false;
        }

        /// <summary>
        /// move one entry to the 'right' based on the db
        /// </summary>
        private async void btn_next_Click(object sender, EventArgs e)
        {
            // Navigation needs database source with entries. It starts from the current entry, or
            // from the first one if the current entry is unknown, and asks the database for the
            // next entry.
            if (!InDbModeWithEntries())
            {
                SystemSounds.Beep.Play();
                return;
            }

            ClearMasterImageOverride();
            var db = alignmentObject.aODatabase;
            DateTime fromTime = db.ImageGroupsByTime.ContainsKey(db.currDateTime)
                ? db.currDateTime
                : db.GetEntryByIndex(0);

            DateTime nextTime = db.NextEntry(fromTime);

            // A rejected entry is marked Skipped, beeps, and has its highlight resynced without
            // running.
            if (!alignmentObject.SetSensorDBOverride(nextTime))
            {
                imageDatabaseStripControl.SetGroupStatus(nextTime, ImageDatabaseStripControl.GroupRunStatus.Skipped);
                SystemSounds.Beep.Play();

                _suppressStripSelection = true;
                SyncStripSelectionToDb();
                _suppressStripSelection = false;
                return;
            }

            _suppressStripSelection = true;
            SyncStripSelectionToDb();
            _suppressStripSelection = false;

            // An accepted entry runs through _runLock and gets its Pass or Fail mark.
            await RunForCurrentEntryAsync(CancellationToken.None);
        }
        /// <summary>
        /// move one entry to the 'left' based on the db
        /// </summary>
        private async void btn_previous_Click(object sender, EventArgs e)
        {
            // Same flow as next, moving to the previous entry.
            if (!InDbModeWithEntries())
            {
                SystemSounds.Beep.Play();
                return;
            }

            ClearMasterImageOverride();
            var db = alignmentObject.aODatabase;
            DateTime fromTime = db.ImageGroupsByTime.ContainsKey(db.currDateTime)
                ? db.currDateTime
                : db.GetEntryByIndex(0);

            DateTime prevTime = db.PreviousEntry(fromTime);

            if (!alignmentObject.SetSensorDBOverride(prevTime))
            {
                imageDatabaseStripControl.SetGroupStatus(prevTime, ImageDatabaseStripControl.GroupRunStatus.Skipped);
                SystemSounds.Beep.Play();

                _suppressStripSelection = true;
                SyncStripSelectionToDb();
                _suppressStripSelection = false;
                return;
            }

            _suppressStripSelection = true;
            SyncStripSelectionToDb();
            _suppressStripSelection = false;

            await RunForCurrentEntryAsync(CancellationToken.None);
        }

        /// <summary>
        /// While playback runs, only pause is enabled. The finally block restores the buttons and
        /// disposes the token source whether the loop ended, was paused or failed.
        /// </summary>
        private async void btn_play_Click(object sender, EventArgs e)
        {
            if (_isPlaying)
            {
                return;
            }

            _isPlaying = true;
            _playCts = new CancellationTokenSource();
            btn_play.Enabled = false;
            btn_pause.Enabled = true;
            btn_next.Enabled = false;
            btn_previous.Enabled = false;

            try
            {
                // A cancelled token surfaces as OperationCanceledException, from the loop's checks
                // or from Task.Delay, and is caught below.
                await RunPlaybackLoopAsync(_playCts.Token);
            }
            catch (OperationCanceledException)
            {
                // Expected when user presses Pause or form closes.
            }
            finally
            {
                _isPlaying = false;
                btn_play.Enabled = true;
                btn_pause.Enabled = false;
                btn_next.Enabled = true;
                btn_previous.Enabled = true;

                _playCts.Dispose();
                _playCts = null;
            }
        }

        /// <summary>
        /// Pause only cancels; the loop stops at its next check or wait, and btn_play_Click
        /// restores the buttons.
        /// </summary>
        private void btn_pause_Click(object sender, EventArgs e)
        {
            _playCts?.Cancel();
        }

        /// <summary>
        /// Run through all the db entries one by one. Repeats if ContinuousLoop is on.
        /// </summary>
        private async Task RunPlaybackLoopAsync(CancellationToken token)
        {
            // Playback needs database source with entries. It clears any master override, starts
            // from the current entry (or the first), and clears old marks.
            var cfg = alignmentObject.ImageDatabaseConfig;
            var db  = alignmentObject.aODatabase;

            if (cfg.Source != AcquisitionSource.ImageDatabase ||
                db == null || db.ImageGroupsByTime == null ||
                db.ImageGroupsByTime.Count == 0)
            {
                return;
            }

            ClearMasterImageOverride();

            if (!db.ImageGroupsByTime.ContainsKey(db.currDateTime))
            {
                db.currDateTime = db.GetEntryByIndex(0);
            }

            imageDatabaseStripControl.ClearStatuses();
            // The entry order is captured once at the start, so entries added during playback are
            // not visited in this pass.
            int total = db.ImageGroupsByTime.Count;
            var order = new List<DateTime>(total);
            for (int i = 0; i < total; i++)
                order.Add(db.GetEntryByIndex(i));

            int startIdx = order.IndexOf(db.currDateTime);
            if (startIdx < 0) startIdx = 0;

            do
            {
                for (int offset = 0; offset < total; offset++)
                {
                    token.ThrowIfCancellationRequested();
                    // The index wraps around: starting at index 3 of 5 visits 3, 4, 0, 1, 2. Later
                    // passes start at 0 and repeat while ContinuousLoop is on, a value re-read
                    // after each pass.
                    DateTime ts = order[(startIdx + offset) % total];

                    db.currDateTime = ts;
                    // The strip highlight moves to each entry before it runs, so the strip shows
                    // what is being processed.
                    SyncStripSelectionToDb();

                    // Rejected entries are marked Skipped but still wait the interval, which keeps
                    // the pace even.
                    if (!alignmentObject.SetSensorDBOverride(ts))
                    {
                        imageDatabaseStripControl.SetGroupStatus(ts, ImageDatabaseStripControl.GroupRunStatus.Skipped);
                        // The interval is in seconds and is truncated to milliseconds: 0.25 gives
                        // 250 ms, while 0 or a negative value means no wait.
                        int waitMsSkip = (int)(cfg.PlaybackIntervalSeconds * 1000);
                        if (waitMsSkip > 0)
                            await Task.Delay(waitMsSkip, token);
                        continue;
                    }

                    // Each entry's run is awaited before its Pass or Fail mark is set and the
                    // interval wait starts.
                    await RunCompleteAsync(token);
                    ImageDatabaseStripControl.GroupRunStatus status = alignmentObject.AlignmentStatus == AlignmentStatus.Pass
                        ? ImageDatabaseStripControl.GroupRunStatus.Pass
                        : ImageDatabaseStripControl.GroupRunStatus.Fail;
                    imageDatabaseStripControl.SetGroupStatus(ts, status);

                    int waitMs = (int)(cfg.PlaybackIntervalSeconds * 1000);
                    if (waitMs > 0)
                        await Task.Delay(waitMs, token);
                }
                // Later passes start from the first entry instead of the original start point.
                startIdx = 0;
            } while (cfg.ContinuousLoop);
        }

        /// <summary>
        /// The token is checked once before the run; CompleteRunAsync checks it again only at its
        /// start.
        /// </summary>
        private Task RunCompleteAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            return CompleteRunAsync(token);
        }

        /// <summary>
        /// Nothing is done without a database. The run holds _runLock, and the result mark is
        /// written for whatever entry is current once the run completes.
        /// </summary>
        private async Task RunForCurrentEntryAsync(CancellationToken token)
        {
            var db = alignmentObject?.aODatabase;
            if (db == null)
            {
                return;
            }

            // With CancellationToken.None, the wait lasts until any strip or navigation run
            // holding the lock is done.
            await _runLock.WaitAsync(token);
            try
            {
                await RunCompleteAsync(token);
                ImageDatabaseStripControl.GroupRunStatus status = alignmentObject.AlignmentStatus == AlignmentStatus.Pass
                    ? ImageDatabaseStripControl.GroupRunStatus.Pass
                    : ImageDatabaseStripControl.GroupRunStatus.Fail;
                imageDatabaseStripControl.SetGroupStatus(db.currDateTime, status);
            }
            finally
            {
                _runLock.Release();
            }
        }

        /// <summary>
        /// Sets the label "current database" depending on the app. Also adds a tool tip for visibility if needed
        /// </summary>
        /// <param name="fullPath"></param>
        private void SetCurrentDbLabel(string fullPath)
        {
            // Tag keeps the full path for the copy menu. AutoEllipsis may cut the visible text,
            // which is why the tooltip carries the full path.
            lbl_currentDatabase.AutoEllipsis = true;
            lbl_currentDatabase.UseMnemonic = false;
            lbl_currentDatabase.Tag = fullPath;
            var rm = new System.ComponentModel.ComponentResourceManager(typeof(AlignmentObjectEditor));
            // The label prefix and the no-database text come from resources for the current UI
            // culture, with English fallbacks. An empty path gives "Current Database: (none)".
            string prefix = rm.GetString("lbl_currentDatabase.Text", AppCulture.UICulture);
            if (string.IsNullOrEmpty(prefix))
            {
                prefix = "Current Database:";
            }
            string noneText = rm.GetString("lbl_currentDatabase.NoDatabaseText", AppCulture.UICulture);
            if (string.IsNullOrEmpty(noneText))
            {
                noneText = "(none)";
            }
            lbl_currentDatabase.Text  = prefix + " " +
                                        (string.IsNullOrWhiteSpace(fullPath) ? noneText : fullPath);

            new ToolTip().SetToolTip(lbl_currentDatabase, fullPath);
        }
        /// <summary>
        /// Copies the label tag path to the clipboard.
        /// </summary>
        private void copyFullPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText rejects null or empty text, so copying is skipped when no path is
            // stored.
            string path = lbl_currentDatabase.Tag as string;
            if (!string.IsNullOrEmpty(path)) Clipboard.SetText(path);
        }
        /// <summary>
        /// Overrides the master images with the latest images from sensors with data only from them
        /// </summary>
        private void saveMasterBtn_Click(object sender, EventArgs e)
        {
            // After confirmation, every sensor whose latest 2D result holds bitmap info has that
            // image made its master. Only those images form the new master array, and the strip is
            // rebound to show them.
            if (MessageBox.Show(Properties.Resources.SaveMasterImages, "Override Master Images", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                List<BitmapInfo> masterImages = new List<BitmapInfo>();
               
                foreach (SensorComponent sensor in this.AlignmentObject.Sensors)
                {
                    if (sensor.ComponentResults is ProcessingComponentResults2D results && results.BitmapInfo != null)
                    {
                        sensor.MasterImage = results.BitmapInfo;
                        masterImages.Add(sensor.MasterImage);
                    }
                }
                this.AlignmentObject.MasterImages = masterImages.ToArray();
                imageDatabaseStripControl.MasterImages = this.AlignmentObject.MasterImages;
                imageDatabaseStripControl.Rebind();
            }
        }
    }
}
