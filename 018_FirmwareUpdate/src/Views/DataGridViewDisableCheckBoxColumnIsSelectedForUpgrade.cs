using System.Windows.Forms;
using FirmwareUpdate.ViewModels;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// quick class to hang behavior since we use more then one type
    /// </summary>
    public class DataGridViewDisableCheckBoxColumnIsSelectedForUpgrade : DataGridViewDisableCheckBoxColumn
    {
        public DataGridViewDisableCheckBoxColumnIsSelectedForUpgrade()
        {
            this.CellTemplate = new DataGridViewDisableCheckBoxCellIsSelectedForUpgrade();
        }
    }

    /// <summary>
    /// quick class to hang behavior since we use more then one type
    /// </summary>
    public class DataGridViewDisableCheckBoxColumnIsEngineeringEnabled : DataGridViewDisableCheckBoxColumn
    {
        public DataGridViewDisableCheckBoxColumnIsEngineeringEnabled()
        {
            this.CellTemplate = new DataGridViewDisableCheckBoxCellIsEngineeringEnabled();
        }
    }


}
