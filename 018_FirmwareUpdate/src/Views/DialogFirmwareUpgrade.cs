/*
 * Shows a firmware upgrade dialog: a grid lists the controllers of a ViewModelFirmwareUpgrade,
 * lets the user pick a version and upgrade flag per row, and starts upgrading the selected ones.
 * Data flows from the view model through bindingSourceViewModelFirmwareUpgrade into
 * controllersBindingSource (its Controllers list) and bindingSourceProgressBar (its
 * ViewModelProgressBar), which feed the grid and the overall progress bar. The view model's
 * PropertyChanged, ControllerRecordAdded and DataRecordIsScannerEmulatorValueChanged events, and
 * each record's PropertyChanged, make the form reread bindings, toggle column visibility and
 * headers, and invalidate single cells so they repaint. The constructor builds the controls and
 * hooks grid events, OnLoad attaches the real data source and the remaining handlers, and
 * NonDesignerDispose removes those subscriptions again.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FirmwareUpdate.EventArguments;
using FirmwareUpdate.ViewModels;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Controls;
using FirmwareUpdateUtilities.Extensions;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Cleanup is split in two: Dispose releases the components container, and NonDesignerDispose
    /// removes the event subscriptions and the cached font.
    /// </summary>
    public class DialogFirmwareUpgrade : FormLocalizable<ViewModelFirmwareUpgrade>, IDisposable
    {
        #region Fields
        /// <summary>
        /// Passed by reference to UtilityMethods.DisposeImplementation, which reads and updates it.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Built lazily by CellFormatting from the font of the first cell it styles and reused for
        /// every later emulator cell; disposed and cleared in NonDesignerDispose.
        /// </summary>
        private Font italicFont;
        /// <summary>
        /// Column Name values used to index grid.Columns and row.Cells; they must match the Name
        /// set in InitializeComponent, or the lookups in CellFormatting and the emulator handler
        /// fail.
        /// </summary>
        private const string columnName = "nameDataGridViewTextBoxColumn";
        private const string columnCurrentVersion = "currentVersionDataGridViewTextBoxColumn";

        /// <summary>
        /// Owns the three BindingSources created in InitializeComponent, so disposing it in
        /// Dispose(bool) releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox groupBoxStatus;
        private GroupBox groupBoxFilterByName;
        private GroupBox groupBoxControllers;
        private EVRARIAScanButton evrariaScanButtonExitUpgradeMode;
        private DataGridView dataGridViewControllers;
        private TableLayoutPanel tableLayoutPanelFilterByName;
        private Label labelFilterByName;
        private TextBox textBoxFilterByName;
        private EVRARIAScanButton evrariaScanButtonUpgradeAll;
        private BindingSource bindingSourceViewModelFirmwareUpgrade;
        private BindingSource controllersBindingSource;
        private LogControl richTextBoxStatus;
        private GroupBox groupBoxProgressBar;
        private BindingSource bindingSourceProgressBar;
        private ProgressBarWithText progressBarOverallProgress;
        private GroupBox groupBoxInstructions;
        private TextBox textBoxInstructions;
        private CheckBox checkBoxAllowDowngrading;
        private TableLayoutPanel tableLayoutPanelCheckboxUpgradeButton;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn controllerTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn currentVersionDataGridViewTextBoxColumn;
        private DataGridViewImageColumn statusDataGridViewImageColumn;
        private DataGridViewDisableComboBoxColumn availableVersionsDataGridViewComboBoxColumn;
        private DataGridViewDisableCheckBoxColumnIsEngineeringEnabled engineeringVersionSelectedDataGridViewCheckBoxColumn;
        private DataGridViewDisableButtonColumn upgradeButtonDataGridViewButtonColumn;
        private DataGridViewDisableCheckBoxColumnIsSelectedForUpgrade upgradeCheckBoxDataGridViewCheckBoxColumn;
        private DataGridViewProgressColumn progressDataGridViewProgressColumn;

        #endregion Fields

        #region Constructors
        public DialogFirmwareUpgrade(Form owner, ViewModelFirmwareUpgrade dataContext) : base(owner,
            dataContext)
        {
            // The view model handlers read controls that InitializeComponent has not yet created,
            // so they must not fire before that call returns.
            DataContext.PropertyChanged += DataContext_PropertyChanged;
            DataContext.ControllerRecordAdded += DataContext_ControllerRecordAdded;
            DataContext.DataRecordIsScannerEmulatorValueChanged += DataContext_DataRecordIsScannerEmulatorValueChanged;


            // Grid handlers are attached only after this call, because the grid and its columns
            // are created inside it.
            InitializeComponent();
            dataGridViewControllers.CellMouseUp += dataGridViewControllers_CellMouseUp;
            dataGridViewControllers.EditingControlShowing += dataGridViewControllers_EditingControlShowing;
            dataGridViewControllers.CellFormatting += DataGridViewControllers_CellFormatting;
            // The status log control writes to the same logging window the view model uses, so
            // messages from the view model appear in the dialog.
            richTextBoxStatus.LoggingWindow = dataContext.LoggingWindow;
            dataGridViewControllers.DataBindingComplete += DataGridViewControllers_DataBindingComplete;
            dataGridViewControllers.CurrentCellDirtyStateChanged += DataGridViewControllers_CurrentCellDirtyStateChanged;
            // Setting the column's FlatStyle lets the cell's back colour show. Styling the
            // CellTemplate then colours every button cell the grid creates from that template.
            upgradeButtonDataGridViewButtonColumn.FlatStyle = FlatStyle.Flat;
            if (upgradeButtonDataGridViewButtonColumn.CellTemplate is DataGridViewButtonCell btn)
            {
                btn.Style.BackColor = Color.Gold;
                btn.Style.ForeColor = Color.Black;
            }
            // In Fill mode the grid splits its width by fill weight, so the fixed Width values
            // from InitializeComponent give way and the columns always span the whole grid.
            foreach (DataGridViewColumn column in dataGridViewControllers.Columns)
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

        }
        #endregion Constructors

        /// <summary>
        /// Called when a record's emulator flag changes. It invalidates only the name and
        /// current-version cells of that record's row, so CellFormatting runs again and adds or
        /// drops the italic green style. A record with no row in the grid is ignored.
        /// </summary>
        private void DataContext_DataRecordIsScannerEmulatorValueChanged(object sender, EventArgsDataRecordIsScannerEmulatorValueChanged e)
        {
            try
            {
                var record = e?.Record;
                if (record != null)
                {
                    var row = FindRowAssociatedWithDataBoundItem(record);
                    if (row != null)
                    {
                        dataGridViewControllers.InvalidateCell(row.Cells[columnName]);
                        dataGridViewControllers.InvalidateCell(row.Cells[columnCurrentVersion]);
                    }
                }
            }
            catch(Exception ) {
                // Suppress any exceptions
            }
        }

        /// <summary>
        /// Styles only data rows (a RowIndex of -1 is the header) and only the name and
        /// current-version columns. For emulator records the font becomes italic and the text
        /// green. The other rows keep the grid's default look, because e.CellStyle is rebuilt from
        /// the inherited style on each pass.
        /// </summary>
        private void DataGridViewControllers_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                DataGridView senderGrid = sender as DataGridView;
                // If either column name is missing from the grid, the lookup throws and the catch
                // below leaves the cell unstyled.
                int nameIndex = senderGrid.Columns[columnName].Index;
                int currentVerIndex = senderGrid.Columns[columnCurrentVersion].Index;
                if (e.RowIndex >= 0)
                {
                    if (e.ColumnIndex == nameIndex ||
                        e.ColumnIndex == currentVerIndex)
                    {
                        var record = dataGridViewControllers.Rows[e.RowIndex].DataBoundItem as ViewModelFirmwareRecord;
                        if (record?.IsScannerEmulator ?? false)
                        {
                            // The italic font is created on the first match and then shared, so
                            // cells are not given a new Font object on every paint.
                            e.CellStyle.Font = italicFont ?? (italicFont = new Font(e.CellStyle.Font, FontStyle.Italic));
                            e.CellStyle.ForeColor = Color.Green;
                        }
                    }
                }

            }
            catch (Exception)
            {
                // Suppress any exceptions
            }
        }

        #region Functions

        /// <summary>
        /// Checkbox and combo edits in the grid would otherwise stay pending until the user leaves
        /// the cell. Committing as soon as the cell turns dirty pushes the new value into the bound
        /// record right away.
        /// </summary>
        private void DataGridViewControllers_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridViewControllers.IsCurrentCellDirty)
            {
                // Start a task to handle it after the cell state change event.
                BeginInvoke((MethodInvoker)delegate
                {
                    // The commit writes the edited value to the record through the column's
                    // DataPropertyName binding.
                    dataGridViewControllers.CommitEdit(DataGridViewDataErrorContexts.Commit);
                });
            }
        }

        /// <summary>
        /// Linear scan over all rows, comparing references with the record. It returns null when no
        /// row is bound to that record, and every caller checks for that.
        /// </summary>
        private DataGridViewRow FindRowAssociatedWithDataBoundItem(object record)
        {
            return dataGridViewControllers.Rows.Cast<DataGridViewRow>()
              .Where(x => x.DataBoundItem == record)
              .FirstOrDefault();
        }

        /// <summary>
        /// Runs for each record the view model adds. A null event or record is ignored.
        /// </summary>
        private void DataContext_ControllerRecordAdded(object sender, EventArgsControllerRecordAdded e)
        {
            if (e?.Record != null)
            {
                if (!nameDataGridViewTextBoxColumn.IsDataBound)
                {
                    // The columns find their properties on the first record's own type: bind the grid again once one is in.
                    dataGridViewControllers.DataSource = null;
                    dataGridViewControllers.DataSource = controllersBindingSource;
                }

                // Property changes of this record will now invalidate the matching cell. The
                // subscription is removed again in NonDesignerDispose by walking Controllers.
                e.Record.PropertyChanged += Record_PropertyChanged;
                // The handler is replayed by hand for these property names, so the new row's cells
                // repaint once with the record's current enabled state instead of waiting for the
                // first real change.
                Record_PropertyChanged(e.Record, new System.ComponentModel.PropertyChangedEventArgs(nameof(ViewModelFirmwareRecord.IsEngineeringVersionSelectedCheckBoxEnabled)));
                Record_PropertyChanged(e.Record, new System.ComponentModel.PropertyChangedEventArgs(nameof(ViewModelFirmwareRecord.IsUpgradeCheckBoxEnabled)));
                Record_PropertyChanged(e.Record, new System.ComponentModel.PropertyChangedEventArgs(nameof(ViewModelFirmwareRecord.IsAvailableVersionsComboBoxEnabled)));
                Record_PropertyChanged(e.Record, new System.ComponentModel.PropertyChangedEventArgs(nameof(ViewModelFirmwareRecord.IsScannerEmulator)));
            }
        }

        /// <summary>
        /// Maps a record's changed property to the one grid column that shows it, then invalidates
        /// only that cell. Properties not listed, and records with no row, cause no repaint.
        /// </summary>
        private void Record_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is ViewModelFirmwareRecord record)
            {
                // Figure out which visible row this event applies for the given property change
                var foundRow = FindRowAssociatedWithDataBoundItem(record);
                if (foundRow != null)
                {
                    DataGridViewColumn foundColumn = null;
                    // Both the enabled flag and the selected value of the engineering checkbox map
                    // to the same column, since either one changes how that cell is drawn.
                    if (nameof(ViewModelFirmwareRecord.IsEngineeringVersionSelectedCheckBoxEnabled).Equals(e.PropertyName))
                    {
                        foundColumn = engineeringVersionSelectedDataGridViewCheckBoxColumn;
                    }
                    else if (nameof(ViewModelFirmwareRecord.IsEngineeringVersionSelected).Equals(e.PropertyName))
                    {
                        foundColumn = engineeringVersionSelectedDataGridViewCheckBoxColumn;
                    }
                    else if (nameof(ViewModelFirmwareRecord.IsAvailableVersionsComboBoxEnabled).Equals(e.PropertyName))
                    {
                        foundColumn = availableVersionsDataGridViewComboBoxColumn;
                    }
                    else if (nameof(ViewModelFirmwareRecord.IsUpgradeCheckBoxEnabled).Equals(e.PropertyName))
                    {
                        foundColumn = upgradeCheckBoxDataGridViewCheckBoxColumn;
                    }
                    else if (ViewModelFirmwareRecord.ProgressInformationIsInProgressIsInProgressFieldName.Equals(e.PropertyName))
                    {
                        foundColumn = progressDataGridViewProgressColumn;
                    }
                    if (foundColumn != null)
                    {
                        // The row and column indices are computed here, so the delegate below
                        // invalidates the cell found at the time of the event.
                        var rowIndex = foundRow?.Index ?? -1;
                        var colIndex = foundColumn.Index;
                        if (rowIndex >= 0 && colIndex >= 0)
                        {
                            this.InvokeAction(() =>
                            {
                                dataGridViewControllers.InvalidateCell(colIndex, rowIndex);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After each binding pass, every combo cell gets its own record's AvailableVersions as its
        /// item list, so each row offers a different set of versions.
        /// </summary>
        private void DataGridViewControllers_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewControllers.Rows)
            {
                if (row.DataBoundItem is ViewModelFirmwareRecord record)
                {
                    // nameof yields the text "availableVersionsDataGridViewComboBoxColumn", which
                    // is the column's Name as set in InitializeComponent, so it works as the cell
                    // key.
                    if (row.Cells[nameof(availableVersionsDataGridViewComboBoxColumn)] is DataGridViewComboBoxCell comboCell)
                    {
                        comboCell.DataSource = record.AvailableVersions;
                        // The first version is preselected only if the cell has no value yet. For
                        // example, with three versions and a null value the cell shows the entry
                        // at index 0. An empty or null list leaves the value null, and a value
                        // already chosen is kept.
                        if (comboCell.Value == null &&
                            record.AvailableVersions != null &&
                            record.AvailableVersions.Count > 0)
                        {
                            comboCell.Value = record.AvailableVersions[0];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Under Mono a binding does not follow a changed property of its data source's item: as on
        /// Windows, a change of any property makes every binding of the item read it again.
        /// </summary>
        private static void ReadBindingsAgain(BindingSource bindingSource)
        {
            // CurrencyManager.Bindings holds the control bindings attached to this source, such as
            // the button texts and group box headers. ReadValue copies each value from the data
            // source into its control.
            foreach (Binding binding in bindingSource.CurrencyManager.Bindings)
            {
                binding.ReadValue();
            }
        }

        /// <summary>
        /// Keeps the form in step with the view model. Every change first rereads all form-level
        /// bindings. Each block below then reacts only to its own property name, or to every name
        /// when e is null. For example, a change of DisplayColumnUpgradeVersion only shows or hides
        /// the version combo column.
        /// </summary>
        private void DataContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ReadBindingsAgain(bindingSourceViewModelFirmwareUpgrade);

            // A null event means "refresh everything". OnLoad passes null this way to apply all
            // column visibilities and headers once at start.
            if (e == null || string.Compare(nameof(DataContext.DisplayColumnCurrentVersion), e.PropertyName) == 0)
            {
                currentVersionDataGridViewTextBoxColumn.Visible = DataContext.DisplayColumnCurrentVersion;
            }

            if (e == null || string.Compare(nameof(DataContext.DisplayColumnUpgradeVersion), e.PropertyName) == 0)
            {
                availableVersionsDataGridViewComboBoxColumn.Visible = DataContext.DisplayColumnUpgradeVersion;
            }

            if (e == null || string.Compare(nameof(DataContext.DisplayColumnEngineeringVersionSelected), e.PropertyName) == 0)
            {
                engineeringVersionSelectedDataGridViewCheckBoxColumn.Visible = DataContext.DisplayColumnEngineeringVersionSelected;
            }

            if (e == null || string.Compare(nameof(DataContext.FirmwareUpgradeColumnHeaderEngineeringVersionSelected), e.PropertyName) == 0)
            {
                engineeringVersionSelectedDataGridViewCheckBoxColumn.HeaderText = DataContext.FirmwareUpgradeColumnHeaderEngineeringVersionSelected;
            }

            if (e == null || string.Compare(nameof(DataContext.FirmwareUpgradeColumnHeaderName), e.PropertyName) == 0)
            {
                nameDataGridViewTextBoxColumn.HeaderText = DataContext.FirmwareUpgradeColumnHeaderName;
            }

            if (e == null || string.Compare(nameof(DataContext.FirmwareUpgradeColumnHeaderCurrentVersion), e.PropertyName) == 0)
            {
                currentVersionDataGridViewTextBoxColumn.HeaderText = DataContext.FirmwareUpgradeColumnHeaderCurrentVersion;
            }

            if (e == null || string.Compare(nameof(DataContext.FirmwareUpgradeColumnHeaderAvailableVersions), e.PropertyName) == 0)
            {
                availableVersionsDataGridViewComboBoxColumn.HeaderText = DataContext.FirmwareUpgradeColumnHeaderAvailableVersions;
            }

            if (e == null || string.Compare(nameof(DataContext.FirmwareUpgradeColumnHeaderUpgrade), e.PropertyName) == 0)
            {
                upgradeCheckBoxDataGridViewCheckBoxColumn.HeaderText = DataContext.FirmwareUpgradeColumnHeaderUpgrade;
            }

            if (e == null || string.Compare(nameof(DataContext.FirmwareUpgradeColumnHeaderStatus), e.PropertyName) == 0)
            {
                statusDataGridViewImageColumn.HeaderText = DataContext.FirmwareUpgradeColumnHeaderStatus;
            }

            if (e == null || string.Compare(nameof(DataContext.FirmwareUpgradeColumnHeaderProgress), e.PropertyName) == 0)
            {
                progressDataGridViewProgressColumn.HeaderText = DataContext.FirmwareUpgradeColumnHeaderProgress;
            }
        }

        /// <summary>
        /// Shown without ShowDialog, the form closes and disposes itself. Shown as a modal dialog,
        /// setting DialogResult closes it, and the caller of ShowDialog then decides when to
        /// dispose it.
        /// </summary>
        private void EvrariaScanButtonExitUpgradeMode_Click(object sender, EventArgs e)
        {
            if (!Modal)
            {
                Close();
                Dispose();
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The view model is read into a local first, so the same instance is used for the upgrade
        /// call and for logging its error. Because the handler is async void, any exception is
        /// caught here rather than left to escape the event.
        /// </summary>
        private async void EvrariaScanButtonUpgradeAll_Click(object sender, EventArgs e)
        {
            var context = DataContext;
            if (context == null)
            {
                return;
            }

            try
            {
                await context.UpgradeAllAsync();

            }
            catch (Exception ex)
            {
                // The form may have been closed while the upgrade was awaited. The error is logged
                // only while the form is still alive.
                if (!IsDisposed && !Disposing)
                {
                    context.LoggingWindow.Error(ex.Message);
                }
            }
        }

        #endregion Functions


        #region Methods


        #region Base Class Overrides

        /// <summary>
        /// Gets the path for embedded resources.
        /// </summary>
        /// <returns></returns>
        public string GetEmbeddedResourcePath()
        {
            // The value ends in a dot, so it serves as a prefix that a resource file name is
            // appended to.
            return "FirmwareUpdate.Resources.";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // InitializeComponent only gave this source the view model type. All bindings resolve
            // against real values only from this assignment on.
            bindingSourceViewModelFirmwareUpgrade.DataSource = DataContext;
            // Mono drops the DataMember set in InitializeComponent before its data source had the property: set it again.
            controllersBindingSource.DataMember = nameof(DataContext.Controllers);
            // The progress source is given its DataMember again, for the same reason as the
            // controllers source above.
            bindingSourceProgressBar.DataMember = nameof(DataContext.ViewModelProgressBar);
            // The progress bar view model raises its own change events, so its bindings are reread
            // on each change, in the same way as the main source's bindings.
            DataContext.ViewModelProgressBar.PropertyChanged += (s, a) => ReadBindingsAgain(bindingSourceProgressBar);
            // Applies every column visibility and header from the view model in one pass.
            DataContext_PropertyChanged(null, null);
            // The title and the presence of the close box follow the view model one way; the form
            // never writes them back.
            DataBindings.Add(new Binding(nameof(Text), bindingSourceViewModelFirmwareUpgrade, nameof(DataContext.DialogTitle), true, DataSourceUpdateMode.Never));
            DataBindings.Add(new Binding(nameof(ControlBox), bindingSourceViewModelFirmwareUpgrade, nameof(DataContext.IsControlBox), true, DataSourceUpdateMode.Never));

            // The button handlers are attached here rather than in the constructor, so clicks only
            // take effect once the data source is in place.
            evrariaScanButtonExitUpgradeMode.Click += EvrariaScanButtonExitUpgradeMode_Click;
            evrariaScanButtonUpgradeAll.Click += EvrariaScanButtonUpgradeAll_Click;
            dataGridViewControllers.RowsDefaultCellStyle.BackColor = System.Drawing.Color.White;
            dataGridViewControllers.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewControllers.DataError += DataGridViewControllers_DataError;
            dataGridViewControllers.CellBeginEdit += DataGridViewControllers_CellBeginEdit;
            dataGridViewControllers.SelectionChanged += DataGridView_SelectionChanged;
            // Downgrade rows are highlighted only if IsUpgradeOrRPMBar is true when the form
            // loads. A later change of that flag does not attach or detach the handler.
            if (DataContext.IsUpgradeOrRPMBar)
            {
                dataGridViewControllers.RowPrePaint += DataGridViewControllers_RowPrePaint;
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Rows whose record is a downgrade are painted light yellow. Color.Empty makes the other
        /// rows fall back to the white and white-smoke alternating colours set in OnLoad. A row
        /// without a record makes the cast yield null, and the catch leaves the row unchanged.
        /// </summary>
        private void DataGridViewControllers_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            try
            {
                DataGridViewRow row = (sender as DataGridView).Rows[e.RowIndex];
                var record = row.DataBoundItem as ViewModelFirmwareRecord;
                row.DefaultCellStyle.BackColor = record.IsDowngrade ? Color.LightYellow : Color.Empty;
            }
            catch (Exception) { /* Suppress Exceptions */}
        }

        /// <summary>
        /// Datagrid view selection change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // With MultiSelect off, the first selected cell identifies the one selected row. That
            // row's record becomes the view model's SelectedRecord, and the status log switches to
            // that record's log. When the row has no record, both are set to null.
            if (sender is DataGridView grid)
            {
                if (grid?.SelectedCells?.Count > 0)
                {
                    try
                    {
                        var row = grid.SelectedCells[0]?.OwningRow;
                        DataContext.SelectedRecord = row?.DataBoundItem as ViewModelFirmwareRecord;
                        richTextBoxStatus.SetDataContext(DataContext.SelectedRecord?.ViewModelLogControl);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine($"Except Sel Change: {ex}");
                    }

                }
            }
        }

        /// <summary>
        /// Cancels editing any cell of a record whose upgrade is in progress, so version and
        /// checkbox choices cannot change during the upgrade. Header rows (index -1) are not
        /// checked.
        /// </summary>
        private void DataGridViewControllers_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                var row = dataGridViewControllers.Rows[e.RowIndex];
                var record = row.DataBoundItem as ViewModelFirmwareRecord;
                if (record != null &&
                    record.ProgressInformation.IsInProgress)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Because a handler is attached, the grid does not show its default error dialog for
        /// values it cannot format or parse.
        /// </summary>
        private void DataGridViewControllers_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// The first delegate holds the managed cleanup: it detaches from the view model and from
        /// every record, from the grid and button events, and disposes the cached italic font. The
        /// second delegate has nothing to release.
        /// </summary>
        protected override void NonDesignerDispose(bool disposing)
        {
            UtilityMethods.DisposeImplementation(disposing,
                                                 ref isDisposed,
                                                 () =>
                                                 {
                                                     if (DataContext != null)
                                                     {
                                                         DataContext.ControllerRecordAdded -= DataContext_ControllerRecordAdded;
                                                         DataContext.DataRecordIsScannerEmulatorValueChanged -= DataContext_DataRecordIsScannerEmulatorValueChanged;
                                                         DataContext.PropertyChanged -= DataContext_PropertyChanged;
                                                         foreach (var record in DataContext.Controllers)
                                                         {
                                                             if (record != null)
                                                             {
                                                                 record.PropertyChanged -= Record_PropertyChanged;
                                                             }
                                                         }
                                                     }


                                                     dataGridViewControllers.DataBindingComplete -= DataGridViewControllers_DataBindingComplete;
                                                     dataGridViewControllers.CurrentCellDirtyStateChanged -= DataGridViewControllers_CurrentCellDirtyStateChanged;
                                                     dataGridViewControllers.DataError -= DataGridViewControllers_DataError;
                                                     dataGridViewControllers.SelectionChanged -= DataGridView_SelectionChanged;
                                                     evrariaScanButtonExitUpgradeMode.Click -= EvrariaScanButtonExitUpgradeMode_Click;
                                                     evrariaScanButtonUpgradeAll.Click -= EvrariaScanButtonUpgradeAll_Click;
                                                     italicFont?.Dispose();
                                                     italicFont = null;
                                                 },
                                                 () =>
                                                 {
                                                     // No unmanaged resources to clean up
                                                 },
                                                 null);
        }

        /// <summary>
        /// Disposing the container releases the binding sources it owns before the base form tears
        /// down its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion Base Class Overrides

        #endregion Methods

        /// <summary>
        /// Handles left clicks on data cells only, with the indices checked against the grid's
        /// current row and column counts. A combo cell becomes current, enters edit mode and drops
        /// its list on the first click. A checkbox cell toggles at once unless it is read-only, and
        /// a null value counts as unchecked, so it becomes true.
        /// </summary>
        private void dataGridViewControllers_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 &&
                e.RowIndex < dataGridViewControllers.RowCount &&
                e.ColumnIndex >= 0 &&
                e.ColumnIndex < dataGridViewControllers.ColumnCount &&
                e.Button == MouseButtons.Left)
            {

                var column = dataGridViewControllers.Columns[e.ColumnIndex];
                if (column is DataGridViewComboBoxColumn)
                {
                    dataGridViewControllers.CurrentCell = dataGridViewControllers.Rows[e.RowIndex].Cells[e.ColumnIndex];

                    dataGridViewControllers.BeginEdit(true);

                    var cb = dataGridViewControllers.EditingControl as ComboBox;
                    if (cb != null)
                    {
                        cb.DroppedDown = true;
                    }
                }
                else
                {
                    if (column is DataGridViewCheckBoxColumn)
                    {

                        DataGridViewCell cell = dataGridViewControllers.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        if (cell.ReadOnly)
                        { return; }
                        bool isChecked = (cell.Value as bool?) ?? false;

                        cell.Value = !isChecked;
                        // Ending the edit lets the toggled value reach the bound record without
                        // the user leaving the cell.
                        dataGridViewControllers.EndEdit();

                    }

                }

            }
        }

        private void dataGridViewControllers_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Intercept combo box to see if the drop-down should be opened automatically
            if (e.Control is ComboBox cb)
            {
                // If the handle has already been created, attempt to open the drop-down now
                cb.HandleCreated -= ComboBox_HandleCreated;
                if (cb.IsHandleCreated)
                {
                    OpenDropDownWithDelay(cb);
                }
                else
                {
                    // The subscription lasts for one use: ComboBox_HandleCreated removes itself
                    // before opening the list, so a reused editing control never holds more than
                    // one subscription.
                    cb.HandleCreated += ComboBox_HandleCreated;
                }
            }
        }

        /// <summary>
        /// Fires once the editing ComboBox has a window handle, which it needs before its list can
        /// be dropped down.
        /// </summary>
        private void ComboBox_HandleCreated(object sender, EventArgs e)
        {
            if (sender is ComboBox cb)
            {
                cb.HandleCreated -= ComboBox_HandleCreated;
                OpenDropDownWithDelay(cb);
            }
        }

        private void OpenDropDownWithDelay(ComboBox comboBox)
        {
            // Open the combobox dropdown using BeginInvoke - this will open it
            // when the event has been completely handled
            BeginInvoke((MethodInvoker)delegate
            {
                // By the time the queued call runs, the user may have left the cell or the control
                // may have been disposed. The list is only opened if the grid is still editing.
                if (comboBox != null &&
                   !comboBox.IsDisposed &&
                   dataGridViewControllers.IsCurrentCellInEditMode)
                {
                    comboBox.DroppedDown = true;
                }
            });
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the layout, grid columns and bindings. Each binding names a view model property
        /// as a string, so renaming a property in the view model requires the same change here. The
        /// main binding source receives only the view model type at this point.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxControllers = new GroupBox();
            this.dataGridViewControllers = new DataGridView();
            this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.controllerTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.currentVersionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.statusDataGridViewImageColumn = new DataGridViewImageColumn();
            this.availableVersionsDataGridViewComboBoxColumn = new DataGridViewDisableComboBoxColumn();
            this.engineeringVersionSelectedDataGridViewCheckBoxColumn = new DataGridViewDisableCheckBoxColumnIsEngineeringEnabled();
            this.upgradeButtonDataGridViewButtonColumn = new DataGridViewDisableButtonColumn();
            this.upgradeCheckBoxDataGridViewCheckBoxColumn = new DataGridViewDisableCheckBoxColumnIsSelectedForUpgrade();
            this.progressDataGridViewProgressColumn = new DataGridViewProgressColumn();
            this.controllersBindingSource = new BindingSource(this.components);
            this.bindingSourceViewModelFirmwareUpgrade = new BindingSource(this.components);
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.groupBoxFilterByName = new GroupBox();
            this.tableLayoutPanelFilterByName = new TableLayoutPanel();
            this.labelFilterByName = new Label();
            this.textBoxFilterByName = new TextBox();
            this.evrariaScanButtonExitUpgradeMode = new EVRARIAScanButton();
            this.groupBoxStatus = new GroupBox();
            this.richTextBoxStatus = new LogControl();
            this.groupBoxInstructions = new GroupBox();
            this.textBoxInstructions = new TextBox();
            this.tableLayoutPanelCheckboxUpgradeButton = new TableLayoutPanel();
            this.evrariaScanButtonUpgradeAll = new EVRARIAScanButton();
            this.checkBoxAllowDowngrading = new CheckBox();
            this.groupBoxProgressBar = new GroupBox();
            this.progressBarOverallProgress = new ProgressBarWithText();
            this.bindingSourceProgressBar = new BindingSource(this.components);
            this.groupBoxControllers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewControllers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.controllersBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceViewModelFirmwareUpgrade)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxFilterByName.SuspendLayout();
            this.tableLayoutPanelFilterByName.SuspendLayout();
            this.groupBoxStatus.SuspendLayout();
            this.groupBoxInstructions.SuspendLayout();
            this.tableLayoutPanelCheckboxUpgradeButton.SuspendLayout();
            this.groupBoxProgressBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceProgressBar)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxControllers
            // 
            this.groupBoxControllers.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBoxControllers, 2);
            this.groupBoxControllers.Controls.Add(this.dataGridViewControllers);
            this.groupBoxControllers.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "GroupBoxControllersHeader", true, DataSourceUpdateMode.Never));
            this.groupBoxControllers.Location = new Point(3, 3);
            this.groupBoxControllers.Name = "groupBoxControllers";
            this.groupBoxControllers.Size = new Size(1006, 164);
            this.groupBoxControllers.TabIndex = 0;
            this.groupBoxControllers.TabStop = false;
            this.groupBoxControllers.Text = "Controllers";
            // 
            // dataGridViewControllers
            // 
            this.dataGridViewControllers.AllowUserToAddRows = false;
            this.dataGridViewControllers.AllowUserToDeleteRows = false;
            this.dataGridViewControllers.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.dataGridViewControllers.AutoGenerateColumns = false;
            this.dataGridViewControllers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewControllers.Columns.AddRange(new DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.controllerTypeDataGridViewTextBoxColumn,
            this.currentVersionDataGridViewTextBoxColumn,
            this.statusDataGridViewImageColumn,
            this.availableVersionsDataGridViewComboBoxColumn,
            this.upgradeCheckBoxDataGridViewCheckBoxColumn,
            this.upgradeButtonDataGridViewButtonColumn,
            this.engineeringVersionSelectedDataGridViewCheckBoxColumn,
            this.progressDataGridViewProgressColumn});
            this.dataGridViewControllers.DataSource = this.controllersBindingSource;
            this.dataGridViewControllers.Location = new Point(6, 19);
            this.dataGridViewControllers.MultiSelect = false;
            this.dataGridViewControllers.Name = "dataGridViewControllers";
            this.dataGridViewControllers.Size = new Size(994, 139);
            this.dataGridViewControllers.TabIndex = 0;
            this.dataGridViewControllers.EditMode = DataGridViewEditMode.EditOnEnter;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // controllerTypeDataGridViewTextBoxColumn
            // 
            this.controllerTypeDataGridViewTextBoxColumn.DataPropertyName = "ControllerTypeDisplayName";
            this.controllerTypeDataGridViewTextBoxColumn.HeaderText = "Controller Type";
            this.controllerTypeDataGridViewTextBoxColumn.Name = "controllerTypeDataGridViewTextBoxColumn";
            this.controllerTypeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // currentVersionDataGridViewTextBoxColumn
            // 
            this.currentVersionDataGridViewTextBoxColumn.DataPropertyName = "CurrentVersion";
            this.currentVersionDataGridViewTextBoxColumn.HeaderText = "Current Version";
            this.currentVersionDataGridViewTextBoxColumn.Name = "currentVersionDataGridViewTextBoxColumn";
            this.currentVersionDataGridViewTextBoxColumn.ReadOnly = true;
            this.currentVersionDataGridViewTextBoxColumn.Width = 96;
            // 
            // statusDataGridViewImageColumn
            // 
            this.statusDataGridViewImageColumn.DataPropertyName = "DecodedStatsImage";
            this.statusDataGridViewImageColumn.HeaderText = "Status";
            this.statusDataGridViewImageColumn.Name = "statusDataGridViewImageColumn";
            this.statusDataGridViewImageColumn.ReadOnly = true;
            this.statusDataGridViewImageColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // availableVersionsDataGridViewComboBoxColumn
            // 
            this.availableVersionsDataGridViewComboBoxColumn.DataPropertyName = "SelectedVersion";
            this.availableVersionsDataGridViewComboBoxColumn.HeaderText = "Upgrade Version";
            this.availableVersionsDataGridViewComboBoxColumn.Name = "availableVersionsDataGridViewComboBoxColumn";
            this.availableVersionsDataGridViewComboBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.availableVersionsDataGridViewComboBoxColumn.Width = 83;
            // 
            // engineeringVersionSelectedDataGridViewCheckBoxColumn
            // 
            this.engineeringVersionSelectedDataGridViewCheckBoxColumn.DataPropertyName = "IsEngineeringVersionSelected";
            this.engineeringVersionSelectedDataGridViewCheckBoxColumn.HeaderText = "Eng?";
            this.engineeringVersionSelectedDataGridViewCheckBoxColumn.Name = "engineeringVersionSelectedDataGridViewCheckBoxColumn";
            this.engineeringVersionSelectedDataGridViewCheckBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.engineeringVersionSelectedDataGridViewCheckBoxColumn.Width = 83;
            // 
            // upgradeButtonDataGridViewButtonColumn
            // 
            this.upgradeButtonDataGridViewButtonColumn.DataPropertyName = "ButtonStateInformation";
            this.upgradeButtonDataGridViewButtonColumn.HeaderText = "Upgrade";
            this.upgradeButtonDataGridViewButtonColumn.Name = "upgradeButtonDataGridViewButtonColumn";
            this.upgradeButtonDataGridViewButtonColumn.Text = "Upgrade!";
            this.upgradeButtonDataGridViewButtonColumn.ToolTipText = "Upgrade This Scan Controller";
            this.upgradeButtonDataGridViewButtonColumn.Visible = false;
            // 
            // upgradeCheckBoxDataGridViewCheckBoxColumn
            // 
            this.upgradeCheckBoxDataGridViewCheckBoxColumn.DataPropertyName = "IsControllerSelectedForUpgrade";
            this.upgradeCheckBoxDataGridViewCheckBoxColumn.HeaderText = "Upgrade";
            this.upgradeCheckBoxDataGridViewCheckBoxColumn.Name = "upgradeCheckBoxDataGridViewCheckBoxColumn";
            this.upgradeCheckBoxDataGridViewCheckBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.upgradeCheckBoxDataGridViewCheckBoxColumn.ToolTipText = "Upgrade This Scan Controller";
            // 
            // progressDataGridViewProgressColumn
            // 
            this.progressDataGridViewProgressColumn.DataPropertyName = "ProgressInformation";
            this.progressDataGridViewProgressColumn.HeaderText = "Progress";
            this.progressDataGridViewProgressColumn.Name = "progressDataGridViewProgressColumn";
            this.progressDataGridViewProgressColumn.ReadOnly = true;
            this.progressDataGridViewProgressColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // controllersBindingSource
            // 
            this.controllersBindingSource.DataMember = "Controllers";
            this.controllersBindingSource.DataSource = this.bindingSourceViewModelFirmwareUpgrade;
            // 
            // bindingSourceViewModelFirmwareUpgrade
            // 
            this.bindingSourceViewModelFirmwareUpgrade.DataSource = typeof(ViewModelFirmwareUpgrade);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.groupBoxControllers, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxFilterByName, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.evrariaScanButtonExitUpgradeMode, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxStatus, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxInstructions, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelCheckboxUpgradeButton, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxProgressBar, 0, 1);
            this.tableLayoutPanel1.Location = new Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 31.57135F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 22.57097F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 31.57135F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 14.28633F));
            this.tableLayoutPanel1.Size = new Size(1012, 610);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // groupBoxFilterByName
            // 
            this.groupBoxFilterByName.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.groupBoxFilterByName.Controls.Add(this.tableLayoutPanelFilterByName);
            this.groupBoxFilterByName.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "GroupBoxFilterByNameHeader", true, DataSourceUpdateMode.Never));
            this.groupBoxFilterByName.Location = new Point(3, 534);
            this.groupBoxFilterByName.Name = "groupBoxFilterByName";
            this.groupBoxFilterByName.Size = new Size(803, 73);
            this.groupBoxFilterByName.TabIndex = 1;
            this.groupBoxFilterByName.TabStop = false;
            this.groupBoxFilterByName.Text = "Filter By Name";
            // 
            // tableLayoutPanelFilterByName
            // 
            this.tableLayoutPanelFilterByName.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanelFilterByName.ColumnCount = 2;
            this.tableLayoutPanelFilterByName.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelFilterByName.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            this.tableLayoutPanelFilterByName.Controls.Add(this.labelFilterByName, 0, 0);
            this.tableLayoutPanelFilterByName.Controls.Add(this.textBoxFilterByName, 1, 0);
            this.tableLayoutPanelFilterByName.Location = new Point(3, 16);
            this.tableLayoutPanelFilterByName.Name = "tableLayoutPanelFilterByName";
            this.tableLayoutPanelFilterByName.RowCount = 1;
            this.tableLayoutPanelFilterByName.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelFilterByName.Size = new Size(794, 51);
            this.tableLayoutPanelFilterByName.TabIndex = 0;
            // 
            // labelFilterByName
            // 
            this.labelFilterByName.Anchor = AnchorStyles.Right;
            this.labelFilterByName.AutoSize = true;
            this.labelFilterByName.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "LabelFilterByName", true, DataSourceUpdateMode.Never));
            this.labelFilterByName.ImeMode = ImeMode.NoControl;
            this.labelFilterByName.Location = new Point(117, 19);
            this.labelFilterByName.Name = "labelFilterByName";
            this.labelFilterByName.Size = new Size(78, 13);
            this.labelFilterByName.TabIndex = 0;
            this.labelFilterByName.Text = "Filter By Name:";
            // 
            // textBoxFilterByName
            // 
            this.textBoxFilterByName.Anchor = AnchorStyles.Left;
            this.textBoxFilterByName.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "FilterByNameText", true, DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxFilterByName.Location = new Point(201, 15);
            this.textBoxFilterByName.Name = "textBoxFilterByName";
            this.textBoxFilterByName.Size = new Size(372, 20);
            this.textBoxFilterByName.TabIndex = 1;
            // 
            // evrariaScanButtonExitUpgradeMode
            // 
            this.evrariaScanButtonExitUpgradeMode.Anchor = AnchorStyles.Right;
            this.evrariaScanButtonExitUpgradeMode.AutoSize = true;
            this.evrariaScanButtonExitUpgradeMode.BackColor = Color.Gold;
            this.evrariaScanButtonExitUpgradeMode.DataBindings.Add(new Binding("Enabled", this.bindingSourceViewModelFirmwareUpgrade, "IsButtonExitEnabled", true, DataSourceUpdateMode.Never));
            this.evrariaScanButtonExitUpgradeMode.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "ButtonExitText", true, DataSourceUpdateMode.Never));
            this.evrariaScanButtonExitUpgradeMode.FlatStyle = FlatStyle.Flat;
            this.evrariaScanButtonExitUpgradeMode.ForeColor = Color.Black;
            this.evrariaScanButtonExitUpgradeMode.ImeMode = ImeMode.NoControl;
            this.evrariaScanButtonExitUpgradeMode.Location = new Point(883, 551);
            this.evrariaScanButtonExitUpgradeMode.Name = "evrariaScanButtonExitUpgradeMode";
            this.evrariaScanButtonExitUpgradeMode.Size = new Size(126, 38);
            this.evrariaScanButtonExitUpgradeMode.TabIndex = 3;
            this.evrariaScanButtonExitUpgradeMode.Text = "Exit Upgrade\r\nMode";
            this.evrariaScanButtonExitUpgradeMode.UseVisualStyleBackColor = false;
            // 
            // groupBoxStatus
            // 
            this.groupBoxStatus.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBoxStatus, 2);
            this.groupBoxStatus.Controls.Add(this.richTextBoxStatus);
            this.groupBoxStatus.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "GroupBoxStatusHeader", true, DataSourceUpdateMode.Never));
            this.groupBoxStatus.Location = new Point(3, 364);
            this.groupBoxStatus.Name = "groupBoxStatus";
            this.groupBoxStatus.Size = new Size(1006, 164);
            this.groupBoxStatus.TabIndex = 1;
            this.groupBoxStatus.TabStop = false;
            this.groupBoxStatus.Text = "Status";
            // 
            // richTextBoxStatus
            // 
            this.richTextBoxStatus.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.richTextBoxStatus.CausesValidation = false;
            this.richTextBoxStatus.DataContext = null;
            this.richTextBoxStatus.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.richTextBoxStatus.Location = new Point(6, 19);
            this.richTextBoxStatus.LoggingWindow = null;
            this.richTextBoxStatus.Margin = new Padding(2);
            this.richTextBoxStatus.Name = "richTextBoxStatus";
            this.richTextBoxStatus.Size = new Size(996, 139);
            this.richTextBoxStatus.TabIndex = 0;
            // 
            // groupBoxInstructions
            // 
            this.groupBoxInstructions.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBoxInstructions, 2);
            this.groupBoxInstructions.Controls.Add(this.textBoxInstructions);
            this.groupBoxInstructions.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "GroupBoxInstructionsHeader", true, DataSourceUpdateMode.Never));
            this.groupBoxInstructions.Location = new Point(3, 243);
            this.groupBoxInstructions.Name = "groupBoxInstructions";
            this.groupBoxInstructions.Size = new Size(1006, 115);
            this.groupBoxInstructions.TabIndex = 5;
            this.groupBoxInstructions.TabStop = false;
            this.groupBoxInstructions.Text = "groupBoxInstructions";
            // 
            // textBoxInstructions
            // 
            this.textBoxInstructions.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.textBoxInstructions.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "Instructions", true, DataSourceUpdateMode.Never));
            this.textBoxInstructions.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBoxInstructions.Location = new Point(6, 19);
            this.textBoxInstructions.Multiline = true;
            this.textBoxInstructions.Name = "textBoxInstructions";
            this.textBoxInstructions.ReadOnly = true;
            this.textBoxInstructions.ScrollBars = ScrollBars.Vertical;
            this.textBoxInstructions.Size = new Size(994, 90);
            this.textBoxInstructions.TabIndex = 0;
            // 
            // tableLayoutPanelCheckboxUpgradeButton
            // 
            this.tableLayoutPanelCheckboxUpgradeButton.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanelCheckboxUpgradeButton.ColumnCount = 1;
            this.tableLayoutPanelCheckboxUpgradeButton.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelCheckboxUpgradeButton.Controls.Add(this.evrariaScanButtonUpgradeAll, 0, 1);
            this.tableLayoutPanelCheckboxUpgradeButton.Controls.Add(this.checkBoxAllowDowngrading, 0, 0);
            this.tableLayoutPanelCheckboxUpgradeButton.Location = new Point(812, 173);
            this.tableLayoutPanelCheckboxUpgradeButton.Name = "tableLayoutPanelCheckboxUpgradeButton";
            this.tableLayoutPanelCheckboxUpgradeButton.RowCount = 2;
            this.tableLayoutPanelCheckboxUpgradeButton.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelCheckboxUpgradeButton.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelCheckboxUpgradeButton.Size = new Size(197, 64);
            this.tableLayoutPanelCheckboxUpgradeButton.TabIndex = 7;
            // 
            // evrariaScanButtonUpgradeAll
            // 
            this.evrariaScanButtonUpgradeAll.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.evrariaScanButtonUpgradeAll.AutoSize = true;
            this.evrariaScanButtonUpgradeAll.BackColor = Color.Gold;
            this.evrariaScanButtonUpgradeAll.DataBindings.Add(new Binding("Enabled", this.bindingSourceViewModelFirmwareUpgrade, "IsButtonUpgradeAllEnabled", true, DataSourceUpdateMode.Never));
            this.evrariaScanButtonUpgradeAll.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "ButtonUpgradeAllText", true, DataSourceUpdateMode.Never));
            this.evrariaScanButtonUpgradeAll.FlatStyle = FlatStyle.Flat;
            this.evrariaScanButtonUpgradeAll.ForeColor = Color.Black;
            this.evrariaScanButtonUpgradeAll.ImeMode = ImeMode.NoControl;
            this.evrariaScanButtonUpgradeAll.Location = new Point(99, 26);
            this.evrariaScanButtonUpgradeAll.Name = "evrariaScanButtonUpgradeAll";
            this.evrariaScanButtonUpgradeAll.Size = new Size(95, 25);
            this.evrariaScanButtonUpgradeAll.TabIndex = 2;
            this.evrariaScanButtonUpgradeAll.Text = "Upgrade";
            this.evrariaScanButtonUpgradeAll.UseVisualStyleBackColor = false;
            // 
            // checkBoxAllowDowngrading
            // 
            this.checkBoxAllowDowngrading.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.checkBoxAllowDowngrading.AutoSize = true;
            this.checkBoxAllowDowngrading.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "CheckBoxAllowDowngradingText", true, DataSourceUpdateMode.Never));
            this.checkBoxAllowDowngrading.DataBindings.Add(new Binding("Checked", this.bindingSourceViewModelFirmwareUpgrade, "AllowDowngrading", true, DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxAllowDowngrading.DataBindings.Add(new Binding("Visible", this.bindingSourceViewModelFirmwareUpgrade, "IsUpgradeOrRPMBar", true, DataSourceUpdateMode.Never));
            this.checkBoxAllowDowngrading.DataBindings.Add(new Binding("Enabled", this.bindingSourceViewModelFirmwareUpgrade, "IsButtonExitEnabled", true, DataSourceUpdateMode.Never));
            this.checkBoxAllowDowngrading.Location = new Point(114, 3);
            this.checkBoxAllowDowngrading.Name = "checkBoxAllowDowngrading";
            this.checkBoxAllowDowngrading.Size = new Size(80, 17);
            this.checkBoxAllowDowngrading.TabIndex = 6;
            this.checkBoxAllowDowngrading.Text = "checkBox1";
            this.checkBoxAllowDowngrading.UseVisualStyleBackColor = true;
            // 
            // groupBoxProgressBar
            // 
            this.groupBoxProgressBar.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.groupBoxProgressBar.Controls.Add(this.progressBarOverallProgress);
            this.groupBoxProgressBar.DataBindings.Add(new Binding("Visible", this.bindingSourceProgressBar, "IsVisible", true, DataSourceUpdateMode.Never));
            this.groupBoxProgressBar.DataBindings.Add(new Binding("Text", this.bindingSourceViewModelFirmwareUpgrade, "GroupBoxProgressHeader", true, DataSourceUpdateMode.Never));
            this.groupBoxProgressBar.Location = new Point(3, 173);
            this.groupBoxProgressBar.Name = "groupBoxProgressBar";
            this.groupBoxProgressBar.Size = new Size(803, 64);
            this.groupBoxProgressBar.TabIndex = 4;
            this.groupBoxProgressBar.TabStop = false;
            this.groupBoxProgressBar.Text = "groupBoxProgress";
            // 
            // progressBarOverallProgress
            // 
            this.progressBarOverallProgress.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.progressBarOverallProgress.BindingSource = this.bindingSourceProgressBar;
            this.progressBarOverallProgress.DataBindings.Add(new Binding("Maximum", this.bindingSourceProgressBar, "Maximum", true, DataSourceUpdateMode.Never));
            this.progressBarOverallProgress.DataBindings.Add(new Binding("Minimum", this.bindingSourceProgressBar, "Minimum", true, DataSourceUpdateMode.Never));
            this.progressBarOverallProgress.DataBindings.Add(new Binding("Value", this.bindingSourceProgressBar, "CurrentValue", true, DataSourceUpdateMode.Never));
            this.progressBarOverallProgress.DataBindings.Add(new Binding("Style", this.bindingSourceProgressBar, "Style", true, DataSourceUpdateMode.Never));
            this.progressBarOverallProgress.DataBindings.Add(new Binding("Step", this.bindingSourceProgressBar, "Step", true, DataSourceUpdateMode.Never));
            this.progressBarOverallProgress.DataBindings.Add(new Binding("Visible", this.bindingSourceProgressBar, "IsVisible", true, DataSourceUpdateMode.Never));
            this.progressBarOverallProgress.Location = new Point(6, 20);
            this.progressBarOverallProgress.Name = "progressBarOverallProgress";
            this.progressBarOverallProgress.Size = new Size(793, 23);
            this.progressBarOverallProgress.TabIndex = 0;
            // 
            // bindingSourceProgressBar
            // 
            this.bindingSourceProgressBar.DataMember = "ViewModelProgressBar";
            this.bindingSourceProgressBar.DataSource = this.bindingSourceViewModelFirmwareUpgrade;
            // 
            // DialogFirmwareUpgrade
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1036, 634);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DialogFirmwareUpgrade";
            this.Text = "DialogFirmwareUpgrade";
            this.groupBoxControllers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewControllers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.controllersBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceViewModelFirmwareUpgrade)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxFilterByName.ResumeLayout(false);
            this.tableLayoutPanelFilterByName.ResumeLayout(false);
            this.tableLayoutPanelFilterByName.PerformLayout();
            this.groupBoxStatus.ResumeLayout(false);
            this.groupBoxInstructions.ResumeLayout(false);
            this.groupBoxInstructions.PerformLayout();
            this.tableLayoutPanelCheckboxUpgradeButton.ResumeLayout(false);
            this.tableLayoutPanelCheckboxUpgradeButton.PerformLayout();
            this.groupBoxProgressBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceProgressBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
