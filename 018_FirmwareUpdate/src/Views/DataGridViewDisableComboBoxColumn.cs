using System.Windows.Forms;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Quick column subclass to used  Combobox cells.
    /// </summary>
    public class DataGridViewDisableComboBoxColumn : DataGridViewComboBoxColumn
    {
        public DataGridViewDisableComboBoxColumn():base()
        {
            this.CellTemplate = new DataGridViewDisableComboBoxCell();
        }
    }
}
