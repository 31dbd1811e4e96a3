using System;
using System.Windows.Forms;
using System.Drawing;
using FirmwareUpdate.ViewModels;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Since the base code disables and wipes all text if you want to change it we have our won control.  The buttons don't
    /// support that
    /// </summary>


    internal class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisableButtonColumn() : base()
        {
            this.CellTemplate = new DataGridViewDisableButtonCell();
        }
    }
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            try
            {
                /// This will let us control text the disabled versions of the buttons are just stupid
                /// 
                ViewModelDisableButtonCell disableButtonCell = value as ViewModelDisableButtonCell;
                if (disableButtonCell != null)
                {
                    if (!disableButtonCell.IsEnabled)
                        cellStyle.BackColor = System.Drawing.Color.LightGray;
                    base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

                    // Create a brush using the cell's foreground color
                    using (Brush brush = new SolidBrush(cellStyle.ForeColor))
                    {
                        g.DrawString(disableButtonCell.IsEnabled ? disableButtonCell.ButtonText : disableButtonCell.ButtonTextDisabled,
                                     cellStyle.Font,
                                     brush,
                                     cellBounds.X + 2,
                                     cellBounds.Y + 2);
                    }
                }
                else
                {
                    // just paint it with no changes
                    base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                }
            }
            catch (Exception)
            {
             }
        }
    }
}
