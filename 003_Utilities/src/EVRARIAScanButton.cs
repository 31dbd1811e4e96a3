namespace Utilities
{
    using System.Windows.Forms;

    /// <summary>
    /// This class is override of the standard button class to manage the EVRARIA colorset. 
    /// </summary>
    public class EVRARIAScanButton : Button
    {
        /// <summary>
        /// Container of the components used by this button.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This class constructor
        /// </summary>
        public EVRARIAScanButton()
        {
            this.InitializeComponent();
            this.FlatStyle = FlatStyle.Flat;
            this.BackColor = System.Drawing.Color.Gold;
            this.ForeColor = System.Drawing.Color.Black;
            this.AutoSize = true;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="T:System.EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Set the color depending on the enabled status
            this.BackColor = this.Enabled ? System.Drawing.Color.Gold : System.Drawing.Color.LightGray;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the component container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
