namespace PriraTor.AlignmentObjects.ImageDatabase
{
    partial class ExportDatabaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnBrowse;

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;

        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cboFiletype;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExport;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDatabaseForm));

            this.lblPath = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();

            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();

            this.lblType = new System.Windows.Forms.Label();
            this.cboFiletype = new System.Windows.Forms.ComboBox();

            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();

            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();

            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            // lblPath
            resources.ApplyResources(this.lblPath, "lblPath");
            this.lblPath.Name = "lblPath";

            // txtPath
            resources.ApplyResources(this.txtPath, "txtPath");
            this.txtPath.Name = "txtPath";

            // btnBrowse
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += btnBrowse_Click;

            // lblName
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";

            // txtName
            this.tableLayoutPanel1.SetColumnSpan(this.txtName, 2);
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";

            // lblType
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";

            // cboFiletype
            resources.ApplyResources(this.cboFiletype, "cboFiletype");
            this.cboFiletype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFiletype.FormattingEnabled = true;
            this.cboFiletype.Items.AddRange(new object[] { resources.GetString("cboFiletype.Items"), resources.GetString("cboFiletype.Items1"), resources.GetString("cboFiletype.Items2") });
            this.cboFiletype.Name = "cboFiletype";

            // btnCancel
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += btnCancel_Click;

            // btnExport
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += btnExport_Click;

            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblPath, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtPath, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowse, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblType, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.cboFiletype, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // flowLayoutPanel1 (buttons row)
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Controls.Add(this.btnExport);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";

            // ExportDatabaseForm (this)
            this.AcceptButton = this.btnExport;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportDatabaseForm";

            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
