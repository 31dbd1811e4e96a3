using FirmwareUpdate.ViewModels;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// This class overrides the behavior of a check box for the is selected for upgrade column.  It determines whether the button would be enabled or not
    /// based on requirements for upgrade process.
    /// </summary>
    public class DataGridViewDisableCheckBoxCellIsSelectedForUpgrade : DataGridViewDisableCheckBoxCell
    {
        /// <summary>
        /// Constructor sets the value types
        /// </summary>
        public DataGridViewDisableCheckBoxCellIsSelectedForUpgrade() : base() {
            this.ValueType = typeof(bool);
        }

        /// <summary>
        /// Sets enabled or not based on standard conditions
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override bool IsThisColumnEnabled(ViewModelFirmwareRecord row)
        {
            if (row == null)
                return false;

            return row.IsUpgradeCheckBoxEnabled && !row.IsScannerEmulator;
        }
    }   

    /// <summary>
    /// This class overrides the behavior of a check box for the is Engineering version which is only enabled based on AV status
    /// </summary>
    public class DataGridViewDisableCheckBoxCellIsEngineeringEnabled : DataGridViewDisableCheckBoxCell
    {
        /// <summary>
        /// Constructor sets the value types
        /// </summary>
        public DataGridViewDisableCheckBoxCellIsEngineeringEnabled() : base()
        {
            this.ValueType = typeof(bool);
        }

        /// <summary>
        /// Sets enabled or not based on standard conditions
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override bool IsThisColumnEnabled(ViewModelFirmwareRecord row)
        {
            if (row == null)
                return false;

            return row.IsEngineeringVersionSelectedCheckBoxEnabled && !row.IsScannerEmulator;
        }
    }

    /// <summary>
    /// This is an abstract class thats allows us to disable check box cells by toggling on enable / disable CheckBoxEnabled based on abstract calls
    /// That can be overridden and modified for control-by-control specific behavior since they all use the same binding.
    /// </summary>
    public abstract class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        // each column override must decide if it is enabled or disabled
        protected abstract bool IsThisColumnEnabled(ViewModelFirmwareRecord row);

        /// <summary>
        /// Constructor
        /// </summary>
        public DataGridViewDisableCheckBoxCell() : base()
        {
            this.ValueType = typeof(bool);
        }

        // paint the cells
        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            DataGridView grid = this.OwningColumn?.DataGridView;

            ViewModelFirmwareRecord record = grid.Rows != null && rowIndex < grid.Rows.Count ? grid.Rows[rowIndex]?.DataBoundItem as ViewModelFirmwareRecord : null;

            int colIndex = OwningColumn.Index;
            bool isScanner = record?.IsScannerEmulator ?? false;
            bool isEnabled = IsThisColumnEnabled(record) && record?.IsRowDisabled != true && !isScanner;

            if (rowIndex >= 0 && colIndex >= 0)
            {
                // reset to future drawing activity
                grid.Rows[rowIndex].Cells[ColumnIndex].ReadOnly = !isEnabled;
            }
            if (!isEnabled)
            {
                cellStyle.BackColor = System.Drawing.Color.LightGray;
            }

            var drawOption = 
                 DataGridViewPaintParts.All;


            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & drawOption);

        }
    }
}
