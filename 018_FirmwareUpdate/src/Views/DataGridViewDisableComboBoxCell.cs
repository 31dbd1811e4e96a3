using FirmwareUpdate.ViewModels;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Override the combo box control to show more then one letter.  We also don't allow focus at times so we gray this out.
    /// We also handle that read only logic here by using the row bound data item to know if we can activate the combobox.
    /// </summary>
    public class DataGridViewDisableComboBoxCell : DataGridViewComboBoxCell
    {

        public DataGridViewDisableComboBoxCell() : base()
        {
        }
        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {

            DataGridView grid = this.OwningColumn?.DataGridView;

            ViewModelFirmwareRecord record = grid.Rows != null && rowIndex < grid.Rows.Count ? grid.Rows[rowIndex]?.DataBoundItem as ViewModelFirmwareRecord : null;

            int colIndex = OwningColumn.Index;
            bool enabled = record != null && record.IsAvailableVersionsComboBoxEnabled && !record.IsRowDisabled && !record.IsScannerEmulator ;

            if (rowIndex >= 0 && colIndex >= 0)
            {
                // reset to future drawing activity
                grid.Rows[rowIndex].Cells[ColumnIndex].ReadOnly = !enabled;
            }
            if (!enabled)
            {
                cellStyle.BackColor = System.Drawing.Color.LightGray;
                cellStyle.ForeColor = System.Drawing.Color.LightGray;
            }

            DataGridViewPaintParts drawWhat = enabled ? DataGridViewPaintParts.All : (DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & drawWhat);

        }
    }
}
