using FirmwareUpdate.ViewModels;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Simple column to use with DataGridViewProgressCell since it is based on a cell that render like an image only.
    /// </summary>
    public class DataGridViewProgressColumn :DataGridViewImageColumn
    {
        public DataGridViewProgressColumn()
        {
            this.CellTemplate = new DataGridViewProgressCell();
        }
    }
}
