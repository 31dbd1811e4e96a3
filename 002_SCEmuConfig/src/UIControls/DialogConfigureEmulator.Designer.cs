namespace SCEmuConfig.UIControls
{
    partial class DialogConfigureEmulator
    {
        private System.ComponentModel.IContainer components = null;
        private UserControlConfigure userControlConfigure;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.userControlConfigure = new UserControlConfigure();
            this.SuspendLayout();
            // 
            // userControlConfigure
            // 
            this.userControlConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userControlConfigure.IsFunctionAuthorizedConfigureEmulator = false;
            this.userControlConfigure.Location = new System.Drawing.Point(2, 2);
            this.userControlConfigure.Name = "userControlConfigure";
            this.userControlConfigure.ParentWindow = null;
            this.userControlConfigure.ScanControllers = null;
            this.userControlConfigure.Size = new System.Drawing.Size(1054, 443);
            this.userControlConfigure.TabIndex = 0;
            // 
            // DialogConfigureEmulator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1063, 459);
            this.Controls.Add(this.userControlConfigure);
            this.Name = "DialogConfigureEmulator";
            this.Text = "EVRARIA Scan Controller Emulator Configuration";
            this.ResumeLayout(false);
        }
    }
}
