using System.Windows.Forms;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Quick column that allows control or not of enabling  the check box, since its sometimes used
    /// in conjunction with actions in the code behind meaning it can be disabled or enabled based 
    /// on conditions.  Column is abstract to allow for version that wrap other classes (by way of rows containing models)
    /// that use this control but different reasons to disable it so we can override just that part without writing
    /// new logic to determine the actual disable.  Is very simple, just swaps the control and allows styling based on disabled
    /// parts would look right as well.
    /// </summary>
    public abstract class DataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public DataGridViewDisableCheckBoxColumn() : base()
        {
        }
    }
}
