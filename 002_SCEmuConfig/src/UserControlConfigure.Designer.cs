namespace SCEmuConfig
{
    using SCEmuConfig.ViewModels;

    partial class UserControlConfigure
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlConfigure));
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxConfigure = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelConfigure = new System.Windows.Forms.TableLayoutPanel();
            this.labelSelectedProcessHead = new System.Windows.Forms.Label();
            this.labelSelectedLens = new System.Windows.Forms.Label();
            this.labelSelectedLaser = new System.Windows.Forms.Label();
            this.textBoxSelectedLens = new System.Windows.Forms.TextBox();
            this.bindingSourceDataContext = new System.Windows.Forms.BindingSource(this.components);
            this.textBoxSelectedLaser = new System.Windows.Forms.TextBox();
            this.textBoxSelectedProcessHead = new System.Windows.Forms.TextBox();
            this.evrariaScanButtonConfigure = new SCEmuConfig.UIControls.EVRARIAScanButton();
            this.groupBoxSelectConfiguration = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelSelectConfiguration = new System.Windows.Forms.TableLayoutPanel();
            this.labelLasers = new System.Windows.Forms.Label();
            this.listBoxLasers = new System.Windows.Forms.ListBox();
            this.bindingSourceLasers = new System.Windows.Forms.BindingSource(this.components);
            this.labelLens = new System.Windows.Forms.Label();
            this.labelProcessHead = new System.Windows.Forms.Label();
            this.listBoxProcessHead = new System.Windows.Forms.ListBox();
            this.bindingSourceProcessHeads = new System.Windows.Forms.BindingSource(this.components);
            this.listBoxLenses = new System.Windows.Forms.ListBox();
            this.bindingSourceLenses = new System.Windows.Forms.BindingSource(this.components);
            this.panelApplicationNoteBacground = new System.Windows.Forms.Panel();
            this.richTextBoxApplicationNote = new System.Windows.Forms.RichTextBox();
            this.groupBoxCurrentConfiguration = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelCurrentConfiguration = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxCurrentConfigurationLaser = new System.Windows.Forms.TextBox();
            this.textBoxCurrentConfigurationLens = new System.Windows.Forms.TextBox();
            this.labelCurrentConfigurationProcessHead = new System.Windows.Forms.Label();
            this.labelCurrentConfigurationLens = new System.Windows.Forms.Label();
            this.labelCurrentConfigurationLaser = new System.Windows.Forms.Label();
            this.textBoxCurrentConfigurationProcessHead = new System.Windows.Forms.TextBox();
            this.evrariaScanButtonExit = new SCEmuConfig.UIControls.EVRARIAScanButton();
            this.tableLayoutPanelMain.SuspendLayout();
            this.groupBoxConfigure.SuspendLayout();
            this.tableLayoutPanelConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDataContext)).BeginInit();
            this.groupBoxSelectConfiguration.SuspendLayout();
            this.tableLayoutPanelSelectConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLasers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceProcessHeads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLenses)).BeginInit();
            this.panelApplicationNoteBacground.SuspendLayout();
            this.groupBoxCurrentConfiguration.SuspendLayout();
            this.tableLayoutPanelCurrentConfiguration.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxConfigure, 7, 2);
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxSelectConfiguration, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.panelApplicationNoteBacground, 1, 5);
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxCurrentConfiguration, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.evrariaScanButtonExit, 7, 6);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // groupBoxConfigure
            // 
            resources.ApplyResources(this.groupBoxConfigure, "groupBoxConfigure");
            this.groupBoxConfigure.Controls.Add(this.tableLayoutPanelConfigure);
            this.groupBoxConfigure.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSourceDataContext, "IsFunctionAuthorizedConfigureEmulator", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.groupBoxConfigure.Name = "groupBoxConfigure";
            this.tableLayoutPanelMain.SetRowSpan(this.groupBoxConfigure, 3);
            this.groupBoxConfigure.TabStop = false;
            // 
            // tableLayoutPanelConfigure
            // 
            resources.ApplyResources(this.tableLayoutPanelConfigure, "tableLayoutPanelConfigure");
            this.tableLayoutPanelConfigure.Controls.Add(this.labelSelectedProcessHead, 0, 0);
            this.tableLayoutPanelConfigure.Controls.Add(this.labelSelectedLens, 0, 3);
            this.tableLayoutPanelConfigure.Controls.Add(this.labelSelectedLaser, 0, 6);
            this.tableLayoutPanelConfigure.Controls.Add(this.textBoxSelectedLens, 0, 4);
            this.tableLayoutPanelConfigure.Controls.Add(this.textBoxSelectedLaser, 0, 7);
            this.tableLayoutPanelConfigure.Controls.Add(this.textBoxSelectedProcessHead, 0, 1);
            this.tableLayoutPanelConfigure.Controls.Add(this.evrariaScanButtonConfigure, 0, 8);
            this.tableLayoutPanelConfigure.Name = "tableLayoutPanelConfigure";
            // 
            // labelSelectedProcessHead
            // 
            resources.ApplyResources(this.labelSelectedProcessHead, "labelSelectedProcessHead");
            this.labelSelectedProcessHead.Name = "labelSelectedProcessHead";
            // 
            // labelSelectedLens
            // 
            resources.ApplyResources(this.labelSelectedLens, "labelSelectedLens");
            this.labelSelectedLens.Name = "labelSelectedLens";
            // 
            // labelSelectedLaser
            // 
            resources.ApplyResources(this.labelSelectedLaser, "labelSelectedLaser");
            this.labelSelectedLaser.Name = "labelSelectedLaser";
            // 
            // textBoxSelectedLens
            // 
            resources.ApplyResources(this.textBoxSelectedLens, "textBoxSelectedLens");
            this.textBoxSelectedLens.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceDataContext, "SelectedLens", false, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.textBoxSelectedLens.Name = "textBoxSelectedLens";
            this.textBoxSelectedLens.ReadOnly = true;
            // 
            // bindingSourceDataContext
            // 
            this.bindingSourceDataContext.DataSource = typeof(SCEmuConfig.ViewModels.ViewModelConfigure);
            // 
            // textBoxSelectedLaser
            // 
            resources.ApplyResources(this.textBoxSelectedLaser, "textBoxSelectedLaser");
            this.textBoxSelectedLaser.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceDataContext, "SelectedLaser", false, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.textBoxSelectedLaser.Name = "textBoxSelectedLaser";
            this.textBoxSelectedLaser.ReadOnly = true;
            // 
            // textBoxSelectedProcessHead
            // 
            resources.ApplyResources(this.textBoxSelectedProcessHead, "textBoxSelectedProcessHead");
            this.textBoxSelectedProcessHead.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceDataContext, "SelectedProcessHead", false, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.textBoxSelectedProcessHead.Name = "textBoxSelectedProcessHead";
            this.textBoxSelectedProcessHead.ReadOnly = true;
            // 
            // evrariaScanButtonConfigure
            // 
            resources.ApplyResources(this.evrariaScanButtonConfigure, "evrariaScanButtonConfigure");
            this.evrariaScanButtonConfigure.BackColor = System.Drawing.Color.Gold;
            this.evrariaScanButtonConfigure.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSourceDataContext, "IsButtonConfigureEnabled", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.evrariaScanButtonConfigure.ForeColor = System.Drawing.Color.Black;
            this.evrariaScanButtonConfigure.Name = "evrariaScanButtonConfigure";
            this.evrariaScanButtonConfigure.TabStop = false;
            this.evrariaScanButtonConfigure.UseVisualStyleBackColor = false;
            // 
            // groupBoxSelectConfiguration
            // 
            resources.ApplyResources(this.groupBoxSelectConfiguration, "groupBoxSelectConfiguration");
            this.tableLayoutPanelMain.SetColumnSpan(this.groupBoxSelectConfiguration, 5);
            this.groupBoxSelectConfiguration.Controls.Add(this.tableLayoutPanelSelectConfiguration);
            this.groupBoxSelectConfiguration.Name = "groupBoxSelectConfiguration";
            this.tableLayoutPanelMain.SetRowSpan(this.groupBoxSelectConfiguration, 3);
            this.groupBoxSelectConfiguration.TabStop = false;
            // 
            // tableLayoutPanelSelectConfiguration
            // 
            resources.ApplyResources(this.tableLayoutPanelSelectConfiguration, "tableLayoutPanelSelectConfiguration");
            this.tableLayoutPanelSelectConfiguration.Controls.Add(this.labelLasers, 2, 0);
            this.tableLayoutPanelSelectConfiguration.Controls.Add(this.listBoxLasers, 2, 1);
            this.tableLayoutPanelSelectConfiguration.Controls.Add(this.labelLens, 1, 0);
            this.tableLayoutPanelSelectConfiguration.Controls.Add(this.labelProcessHead, 0, 0);
            this.tableLayoutPanelSelectConfiguration.Controls.Add(this.listBoxProcessHead, 0, 1);
            this.tableLayoutPanelSelectConfiguration.Controls.Add(this.listBoxLenses, 1, 1);
            this.tableLayoutPanelSelectConfiguration.Name = "tableLayoutPanelSelectConfiguration";
            // 
            // labelLasers
            // 
            resources.ApplyResources(this.labelLasers, "labelLasers");
            this.labelLasers.Name = "labelLasers";
            // 
            // listBoxLasers
            // 
            resources.ApplyResources(this.listBoxLasers, "listBoxLasers");
            this.listBoxLasers.DataSource = DataContext.Lasers;
            this.listBoxLasers.DisplayMember = "Name";
            this.listBoxLasers.ValueMember = "Name";
            this.listBoxLasers.FormattingEnabled = true;
            this.listBoxLasers.Name = "listBoxLasers";
            // 
            // bindingSourceLasers
            // 
            this.bindingSourceLasers.DataSource = typeof(System.ComponentModel.BindingList<ViewModelLaser>);
            // 
            // labelLens
            // 
            resources.ApplyResources(this.labelLens, "labelLens");
            this.labelLens.Name = "labelLens";
            // 
            // labelProcessHead
            // 
            resources.ApplyResources(this.labelProcessHead, "labelProcessHead");
            this.labelProcessHead.Name = "labelProcessHead";
            // 
            // listBoxProcessHead
            // 
            resources.ApplyResources(this.listBoxProcessHead, "listBoxProcessHead");
            this.listBoxProcessHead.DataSource = DataContext.ProcessHeads;
            this.listBoxProcessHead.DisplayMember = "Name";
            this.listBoxProcessHead.ValueMember = "Name";
            this.listBoxProcessHead.FormattingEnabled = true;
            this.listBoxProcessHead.Name = "listBoxProcessHead";
            // 
            // bindingSourceProcessHeads
            // 
            this.bindingSourceProcessHeads.DataSource = typeof(System.ComponentModel.BindingList<ViewModelProcessHead>);
            // 
            // listBoxLenses
            // 
            resources.ApplyResources(this.listBoxLenses, "listBoxLenses");
            this.listBoxLenses.DataSource = DataContext.Lenses;
            this.listBoxLenses.DisplayMember = "NameAndFieldOfView";
            this.listBoxLenses.ValueMember = "Name";
            this.listBoxLenses.FormattingEnabled = true;
            this.listBoxLenses.Name = "listBoxLenses";
            // 
            // bindingSourceLenses
            // 
            this.bindingSourceLenses.DataSource = typeof(System.ComponentModel.BindingList<ViewModelLens>);
            // 
            // panelApplicationNoteBacground
            // 
            resources.ApplyResources(this.panelApplicationNoteBacground, "panelApplicationNoteBacground");
            this.panelApplicationNoteBacground.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tableLayoutPanelMain.SetColumnSpan(this.panelApplicationNoteBacground, 5);
            this.panelApplicationNoteBacground.Controls.Add(this.richTextBoxApplicationNote);
            this.panelApplicationNoteBacground.Name = "panelApplicationNoteBacground";
            this.tableLayoutPanelMain.SetRowSpan(this.panelApplicationNoteBacground, 2);
            // 
            // richTextBoxApplicationNote
            // 
            resources.ApplyResources(this.richTextBoxApplicationNote, "richTextBoxApplicationNote");
            this.richTextBoxApplicationNote.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBoxApplicationNote.Name = "richTextBoxApplicationNote";
            // 
            // groupBoxCurrentConfiguration
            // 
            resources.ApplyResources(this.groupBoxCurrentConfiguration, "groupBoxCurrentConfiguration");
            this.tableLayoutPanelMain.SetColumnSpan(this.groupBoxCurrentConfiguration, 5);
            this.groupBoxCurrentConfiguration.Controls.Add(this.tableLayoutPanelCurrentConfiguration);
            this.groupBoxCurrentConfiguration.Name = "groupBoxCurrentConfiguration";
            this.groupBoxCurrentConfiguration.TabStop = false;
            // 
            // tableLayoutPanelCurrentConfiguration
            // 
            resources.ApplyResources(this.tableLayoutPanelCurrentConfiguration, "tableLayoutPanelCurrentConfiguration");
            this.tableLayoutPanelCurrentConfiguration.Controls.Add(this.textBoxCurrentConfigurationLaser, 1, 2);
            this.tableLayoutPanelCurrentConfiguration.Controls.Add(this.textBoxCurrentConfigurationLens, 1, 1);
            this.tableLayoutPanelCurrentConfiguration.Controls.Add(this.labelCurrentConfigurationProcessHead, 0, 0);
            this.tableLayoutPanelCurrentConfiguration.Controls.Add(this.labelCurrentConfigurationLens, 0, 1);
            this.tableLayoutPanelCurrentConfiguration.Controls.Add(this.labelCurrentConfigurationLaser, 0, 2);
            this.tableLayoutPanelCurrentConfiguration.Controls.Add(this.textBoxCurrentConfigurationProcessHead, 1, 0);
            this.tableLayoutPanelCurrentConfiguration.Name = "tableLayoutPanelCurrentConfiguration";
            // 
            // textBoxCurrentConfigurationLaser
            // 
            resources.ApplyResources(this.textBoxCurrentConfigurationLaser, "textBoxCurrentConfigurationLaser");
            this.textBoxCurrentConfigurationLaser.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceDataContext, "CurrentConfigurationLaser", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxCurrentConfigurationLaser.Name = "textBoxCurrentConfigurationLaser";
            this.textBoxCurrentConfigurationLaser.ReadOnly = true;
            // 
            // textBoxCurrentConfigurationLens
            // 
            resources.ApplyResources(this.textBoxCurrentConfigurationLens, "textBoxCurrentConfigurationLens");
            this.textBoxCurrentConfigurationLens.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceDataContext, "CurrentConfigurationLens", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxCurrentConfigurationLens.Name = "textBoxCurrentConfigurationLens";
            this.textBoxCurrentConfigurationLens.ReadOnly = true;
            // 
            // labelCurrentConfigurationProcessHead
            // 
            resources.ApplyResources(this.labelCurrentConfigurationProcessHead, "labelCurrentConfigurationProcessHead");
            this.labelCurrentConfigurationProcessHead.Name = "labelCurrentConfigurationProcessHead";
            // 
            // labelCurrentConfigurationLens
            // 
            resources.ApplyResources(this.labelCurrentConfigurationLens, "labelCurrentConfigurationLens");
            this.labelCurrentConfigurationLens.Name = "labelCurrentConfigurationLens";
            // 
            // labelCurrentConfigurationLaser
            // 
            resources.ApplyResources(this.labelCurrentConfigurationLaser, "labelCurrentConfigurationLaser");
            this.labelCurrentConfigurationLaser.Name = "labelCurrentConfigurationLaser";
            // 
            // textBoxCurrentConfigurationProcessHead
            // 
            resources.ApplyResources(this.textBoxCurrentConfigurationProcessHead, "textBoxCurrentConfigurationProcessHead");
            this.textBoxCurrentConfigurationProcessHead.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceDataContext, "CurrentConfigurationProcessHead", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxCurrentConfigurationProcessHead.Name = "textBoxCurrentConfigurationProcessHead";
            this.textBoxCurrentConfigurationProcessHead.ReadOnly = true;
            // 
            // evrariaScanButtonExit
            // 
            resources.ApplyResources(this.evrariaScanButtonExit, "evrariaScanButtonExit");
            this.evrariaScanButtonExit.BackColor = System.Drawing.Color.Gold;
            this.evrariaScanButtonExit.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSourceDataContext, "IsButtonExitEnabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.evrariaScanButtonExit.ForeColor = System.Drawing.Color.Black;
            this.evrariaScanButtonExit.Name = "evrariaScanButtonExit";
            this.evrariaScanButtonExit.TabStop = false;
            this.evrariaScanButtonExit.UseVisualStyleBackColor = false;
            // 
            // UserControlConfigure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "UserControlConfigure";
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.groupBoxConfigure.ResumeLayout(false);
            this.tableLayoutPanelConfigure.ResumeLayout(false);
            this.tableLayoutPanelConfigure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDataContext)).EndInit();
            this.groupBoxSelectConfiguration.ResumeLayout(false);
            this.tableLayoutPanelSelectConfiguration.ResumeLayout(false);
            this.tableLayoutPanelSelectConfiguration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLasers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceProcessHeads)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceLenses)).EndInit();
            this.panelApplicationNoteBacground.ResumeLayout(false);
            this.groupBoxCurrentConfiguration.ResumeLayout(false);
            this.tableLayoutPanelCurrentConfiguration.ResumeLayout(false);
            this.tableLayoutPanelCurrentConfiguration.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Label labelProcessHead;
        private System.Windows.Forms.Label labelLens;
        private System.Windows.Forms.Label labelLasers;
        private System.Windows.Forms.ListBox listBoxProcessHead;
        private System.Windows.Forms.ListBox listBoxLenses;
        private System.Windows.Forms.ListBox listBoxLasers;
        private UIControls.EVRARIAScanButton evrariaScanButtonExit;
        private System.Windows.Forms.BindingSource bindingSourceDataContext;
        private System.Windows.Forms.BindingSource bindingSourceProcessHeads;
        private System.Windows.Forms.BindingSource bindingSourceLenses;
        private System.Windows.Forms.BindingSource bindingSourceLasers;
        private System.Windows.Forms.GroupBox groupBoxConfigure;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelConfigure;
        private System.Windows.Forms.Label labelSelectedProcessHead;
        private System.Windows.Forms.Label labelSelectedLens;
        private System.Windows.Forms.Label labelSelectedLaser;
        private System.Windows.Forms.TextBox textBoxSelectedLens;
        private System.Windows.Forms.TextBox textBoxSelectedLaser;
        private System.Windows.Forms.TextBox textBoxSelectedProcessHead;
        private UIControls.EVRARIAScanButton evrariaScanButtonConfigure;
        private System.Windows.Forms.RichTextBox richTextBoxApplicationNote;
        private System.Windows.Forms.Panel panelApplicationNoteBacground;
        private System.Windows.Forms.GroupBox groupBoxCurrentConfiguration;
        private System.Windows.Forms.GroupBox groupBoxSelectConfiguration;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSelectConfiguration;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCurrentConfiguration;
        private System.Windows.Forms.Label labelCurrentConfigurationProcessHead;
        private System.Windows.Forms.TextBox textBoxCurrentConfigurationLaser;
        private System.Windows.Forms.TextBox textBoxCurrentConfigurationLens;
        private System.Windows.Forms.Label labelCurrentConfigurationLens;
        private System.Windows.Forms.Label labelCurrentConfigurationLaser;
        private System.Windows.Forms.TextBox textBoxCurrentConfigurationProcessHead;
    }
}
