using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace FirmwareUpdate
{
    /// <summary>
    /// Makes the scan button stand out from the rest for the scan process
    /// </summary>
    public class EVRARIAScanButton : System.Windows.Forms.Button
    {

        #region -Private Consts-

        #endregion -Private Consts-

        #region -Private Variables-

        private System.ComponentModel.IContainer components;

        #endregion -Private Variables-


        #region -Constructors-

        public EVRARIAScanButton()
        {
            InitializeComponent();
            this.FlatStyle = FlatStyle.Flat;
            this.BackColor = Color.Gold;
            this.ForeColor = Color.Black;
            AutoSize = true;
        }

        #endregion -Constructors-

        #region -Properties-

        #endregion -Properties-

        #region -Public Methods-

        #endregion -Public Methods-

        #region -Private Methods-

        /// <summary>
        /// Creates the component container
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion -Private Methods-


        #region -Delegates / Event Handlers-

        /// <summary>
        /// Override on windows change is enabled.  Changes the back color not just when text is updated
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.BackColor =  Enabled ? Color.Gold : Color.LightGray;
        }

        /// <summary>
        /// Releases the components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion -Delegates / Event Handlers-
    }
}
