using System;
using System.Globalization;
using System.Windows.Forms;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.ImageDatabase;
using PriraTor.EVRARIACommon.Localization;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.UIControls
{
    public class ImageDatabaseSettingsForm : Form
    {
        private readonly AlignmentObject _ao;

        /// <summary>The shared config on the alignment object.</summary>
        private ImageDatabaseConfig Cfg => _ao.ImageDatabaseConfig;

        /// <summary>
        /// Restores the playback interval textbox and display toggles from the
        /// current config when the form is loaded.
        /// </summary>
        private void ImageDatabaseSettingsForm_Load(object sender, EventArgs e)
        {
            txt_playbackInterval.Text = _ao.ImageDatabaseConfig.PlaybackIntervalSeconds.ToString("0.###", CultureInfo.InvariantCulture);
            chk_ShowTimestamps.Checked = Cfg.ShowTimestamps;
            chk_ContinuousLoop.Checked = Cfg.ContinuousLoop;

            RefreshSaveModeUi();
        }

        /// <summary>
        /// Save mode picked for the image database.
        /// </summary>
        [field: NonSerialized]
        public ImageDatabaseSaveMode DatabaseSaveMode
        {
            get; set;
        } = ImageDatabaseSaveMode.SaveOnFailure;

        public ImageDatabaseSettingsForm(AlignmentObject ao)
        {
            ResourceLib.RegisterLocalizableForm(this);
            _ao = ao ?? throw new ArgumentNullException(nameof(ao));

            InitializeComponent();

            ResourceLib.UpdateCulture(AppCulture.UICulture, this);

            cmb_saveMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_saveMode.Items.Clear();
            foreach (var v in Enum.GetValues(typeof(ImageDatabaseSaveMode)))
                cmb_saveMode.Items.Add(DescriptionLocalizedML.GetLocalizedDescription((Enum)v));

            // Rehydrate the combo from whatever state Cfg already holds.
            var cfg = _ao.ImageDatabaseConfig;
            cfg.SuppressSaveModeChanged = true;
            try { cmb_saveMode.SelectedIndex = (int)cfg.DatabaseSaveMode; }
            finally { cfg.SuppressSaveModeChanged = false; }

            InitSourceToggleFromConfig();
            RefreshSaveModeUi();
        }

        private void btn_loadDatabase_Click(object sender, EventArgs e)
        {
            var folderpath = HelperMethods.GetAccessibleFolder() + Resources.AODatabase_dbFolder;

            try
            {
                if (!System.IO.Directory.Exists(folderpath))
                    System.IO.Directory.CreateDirectory(folderpath);
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.DirectoryDoesNotExist + ": " + folderpath);
            }

            using (var dlg = new OpenFileDialog
            {
                Filter = Resources.AODatabase_dbFileFilter,
                InitialDirectory = folderpath,
                RestoreDirectory = true,
                DefaultExt = "db",
                AddExtension = true,
                CheckFileExists = true,
                Title = Resources.AOImageDatabase_SelectDBTitle
            })
            {
                dlg.FileName = string.Empty;

                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                var currentDb = _ao?.aODatabase;
                var picked = dlg.FileName;
                var pickedIsLogFile = HelperMethods.IsLiteDbLogPath(picked);
                if (pickedIsLogFile)
                {
                    return;
                }

                if (currentDb != null
                    && HelperMethods.PathsEqual(currentDb.DbFilePath, picked))
                {
                    return;
                }

                AODatabase tempAODatabase;
                try
                {
                    tempAODatabase = new AODatabase(picked, false);
                    tempAODatabase.Load();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Resources.FailedToLoadDatabase + "\n" + ex.Message);
                    return;
                }

                _ao.aODatabase?.Dispose();
                _ao.aODatabase = tempAODatabase;

                var loadRes = Cfg.OnDatabaseLoaded(_ao.aODatabase, _ao.ClearAllDBOverrides);
                if (!loadRes.Success)
                {
                    MessageBox.Show(Resources.FailedToLoadDatabase);
                    return;
                }

                if (Cfg.Source == AcquisitionSource.ImageDatabase)
                {
                    var res = Cfg.ApplyAcquisitionSource(
                        AcquisitionSource.ImageDatabase,
                        _ao.aODatabase,
                        () => _ao.SetSensorDBOverride(),
                        () => _ao.ClearAllDBOverrides());

                    if (!res.Success)
                    {
                        _suppressSourceChanged = true;
                        try { rb_Live.Checked = true; rb_DB.Checked = false; }
                        finally { _suppressSourceChanged = false; }
                    }

                    InitSourceToggleFromConfig();
                    RefreshSaveModeUi();
                }
            }
        }

        private void btn_initNewDatabase_Click(object sender, EventArgs e)
        {
            _ao.ClearAndInitializeNewDatabase();

            Cfg.OnDatabaseReinitialized(_ao.aODatabase, _ao.ClearAllDBOverrides);

            if (Cfg.Source == AcquisitionSource.ImageDatabase)
            {
                var res = Cfg.ApplyAcquisitionSource(
                    AcquisitionSource.ImageDatabase,
                    _ao.aODatabase,
                    () => _ao.SetSensorDBOverride(),
                    () => _ao.ClearAllDBOverrides());

                if (!res.Success)
                {
                    _suppressSourceChanged = true;
                    try { rb_Live.Checked = true; rb_DB.Checked = false; }
                    finally { _suppressSourceChanged = false; }
                    MessageBox.Show(this, res.Error ?? Resources.AOImageDatabse_SwitchToDBFailed, Resources.AOImageDatabase_SwitchFailedTitle);
                }
            }

            InitSourceToggleFromConfig();
            RefreshSaveModeUi();
        }

        private void cmb_saveMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var cfg = _ao.ImageDatabaseConfig;
            if (cfg.SuppressSaveModeChanged)
                return;

            var picked = (ImageDatabaseSaveMode)cmb_saveMode.SelectedIndex;
            cfg.ApplySaveMode(picked, _ao.ClearAllDBOverrides);
        }

        private void txt_playbackInterval_TextChanged(object sender, EventArgs e)
        {
            if (!_ao.ImageDatabaseConfig.TrySetPlaybackInterval(txt_playbackInterval.Text, out _, out _))
            {
                txt_playbackInterval.BackColor = System.Drawing.Color.MistyRose;
                txt_playbackInterval.ForeColor = System.Drawing.SystemColors.WindowText;
                return;
            }

            txt_playbackInterval.BackColor = System.Drawing.SystemColors.Window;
            txt_playbackInterval.ForeColor = System.Drawing.SystemColors.WindowText;
        }

        /// <summary>
        /// Reflects Config.Source into the two Live/DB radios without firing
        /// the user-driven source-switch handlers.
        /// </summary>
        private void InitSourceToggleFromConfig()
        {
            _suppressSourceChanged = true;
            try
            {
                rb_Live.Checked = Cfg.Source == AcquisitionSource.LiveCamera;
                rb_DB.Checked = Cfg.Source == AcquisitionSource.ImageDatabase;
            }
            finally { _suppressSourceChanged = false; }
        }

        private bool _suppressSourceChanged;

        private void rb_Live_CheckedChanged(object sender, EventArgs e)
        {
            if (_suppressSourceChanged || !rb_Live.Checked) return;

            var res = Cfg.ApplyAcquisitionSource(
                AcquisitionSource.LiveCamera,
                _ao.aODatabase,
                () => _ao.SetSensorDBOverride(),
                () => _ao.ClearAllDBOverrides());

            if (!res.Success)
            {
                _suppressSourceChanged = true;
                try { rb_DB.Checked = true; rb_Live.Checked = false; }
                finally { _suppressSourceChanged = false; }
                MessageBox.Show(this, Resources.AOImageDatabase_SwitchToLiveFailed, Resources.AOImageDatabase_SwitchFailedTitle);
                return;
            }

            RefreshSaveModeUi();
        }

        private void rb_DB_CheckedChanged(object sender, EventArgs e)
        {
            if (_suppressSourceChanged || !rb_DB.Checked) return;

            var res = Cfg.ApplyAcquisitionSource(
                AcquisitionSource.ImageDatabase,
                _ao.aODatabase,
                () => _ao.SetSensorDBOverride(),
                () => _ao.ClearAllDBOverrides());

            if (!res.Success)
            {
                _suppressSourceChanged = true;
                try { rb_Live.Checked = true; rb_DB.Checked = false; }
                finally { _suppressSourceChanged = false; }
                MessageBox.Show(this, Resources.AOImageDatabse_SwitchToDBFailed, Resources.AOImageDatabase_SwitchFailedTitle);
                return;
            }

            if (res.SaveModeChanged)
            {
                Cfg.SuppressSaveModeChanged = true;
                try { cmb_saveMode.SelectedIndex = (int)res.NewMode; }
                finally { Cfg.SuppressSaveModeChanged = false; }
            }

            RefreshSaveModeUi();
        }

        /// <summary>
        /// Greys the save-mode controls when source == ImageDatabase.
        /// </summary>
        private void RefreshSaveModeUi()
        {
            bool lockIt = Cfg.Source == AcquisitionSource.ImageDatabase;
            cmb_saveMode.Enabled = !lockIt;
            lbl_saveMode.Enabled = !lockIt;
        }

        private void chk_ShowTimestamps_CheckedChanged(object sender, EventArgs e)
        {
            Cfg.ShowTimestamps = chk_ShowTimestamps.Checked;
        }

        private void chk_ContinuousLoop_CheckedChanged(object sender, EventArgs e)
        {
            Cfg.ContinuousLoop = chk_ContinuousLoop.Checked;
        }

        private void btn_exportDatabase_Click(object sender, EventArgs e)
        {
            using (var exportForm = new ExportDatabaseForm())
            {
                if (exportForm.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        _ao.aODatabase.ExportToImage(exportForm.ExportPath, exportForm.ExportName, exportForm.FileType);
                        MessageBox.Show(this,
                            Resources.AODatabase_dbExportComplete,
                            Resources.AODatabase_dbExportTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this,
                            Resources.AODatabase_dbExportFailed + ex.Message,
                            Resources.AODatabase_dbExportTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        // ***************** THE FOLLOWING EXISTS PURELY FOR THE DESIGNER WINDOW ****************
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageDatabaseSettingsForm));
            this.lbl_playbackTimeInterval = new System.Windows.Forms.Label();
            this.txt_playbackInterval = new System.Windows.Forms.TextBox();
            this.cmb_saveMode = new System.Windows.Forms.ComboBox();
            this.lbl_saveMode = new System.Windows.Forms.Label();
            this.btn_initNewDatabase = new System.Windows.Forms.Button();
            this.btn_loadDatabase = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rb_Live = new System.Windows.Forms.RadioButton();
            this.rb_DB = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_exportDatabase = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.chk_ShowTimestamps = new System.Windows.Forms.CheckBox();
            this.chk_ContinuousLoop = new System.Windows.Forms.CheckBox();
            this.btn_close = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_playbackTimeInterval
            // 
            resources.ApplyResources(this.lbl_playbackTimeInterval, "lbl_playbackTimeInterval");
            this.lbl_playbackTimeInterval.Name = "lbl_playbackTimeInterval";
            // 
            // txt_playbackInterval
            // 
            resources.ApplyResources(this.txt_playbackInterval, "txt_playbackInterval");
            this.txt_playbackInterval.Name = "txt_playbackInterval";
            this.txt_playbackInterval.TextChanged += new System.EventHandler(this.txt_playbackInterval_TextChanged);
            // 
            // cmb_saveMode
            // 
            resources.ApplyResources(this.cmb_saveMode, "cmb_saveMode");
            this.cmb_saveMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_saveMode.FormattingEnabled = true;
            this.cmb_saveMode.Name = "cmb_saveMode";
            this.cmb_saveMode.SelectedIndexChanged += new System.EventHandler(this.cmb_saveMode_SelectedIndexChanged);
            // 
            // lbl_saveMode
            // 
            resources.ApplyResources(this.lbl_saveMode, "lbl_saveMode");
            this.lbl_saveMode.Name = "lbl_saveMode";
            // 
            // btn_initNewDatabase
            // 
            resources.ApplyResources(this.btn_initNewDatabase, "btn_initNewDatabase");
            this.btn_initNewDatabase.Name = "btn_initNewDatabase";
            this.btn_initNewDatabase.UseVisualStyleBackColor = true;
            this.btn_initNewDatabase.Click += new System.EventHandler(this.btn_initNewDatabase_Click);
            // 
            // btn_loadDatabase
            // 
            resources.ApplyResources(this.btn_loadDatabase, "btn_loadDatabase");
            this.btn_loadDatabase.Name = "btn_loadDatabase";
            this.btn_loadDatabase.UseVisualStyleBackColor = true;
            this.btn_loadDatabase.Click += new System.EventHandler(this.btn_loadDatabase_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.rb_Live, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rb_DB, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // rb_Live
            // 
            resources.ApplyResources(this.rb_Live, "rb_Live");
            this.rb_Live.Name = "rb_Live";
            this.rb_Live.TabStop = true;
            this.rb_Live.UseVisualStyleBackColor = true;
            this.rb_Live.CheckedChanged += new System.EventHandler(this.rb_Live_CheckedChanged);
            // 
            // rb_DB
            // 
            resources.ApplyResources(this.rb_DB, "rb_DB");
            this.rb_DB.Name = "rb_DB";
            this.rb_DB.TabStop = true;
            this.rb_DB.UseVisualStyleBackColor = true;
            this.rb_DB.CheckedChanged += new System.EventHandler(this.rb_DB_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.flowLayoutPanel1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btn_initNewDatabase);
            this.flowLayoutPanel1.Controls.Add(this.btn_loadDatabase);
            this.flowLayoutPanel1.Controls.Add(this.btn_exportDatabase);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btn_exportDatabase
            // 
            resources.ApplyResources(this.btn_exportDatabase, "btn_exportDatabase");
            this.btn_exportDatabase.Name = "btn_exportDatabase";
            this.btn_exportDatabase.UseVisualStyleBackColor = true;
            this.btn_exportDatabase.Click += new System.EventHandler(this.btn_exportDatabase_Click);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.tableLayoutPanel3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.lbl_saveMode, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.cmb_saveMode, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.txt_playbackInterval, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.lbl_playbackTimeInterval, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.chk_ShowTimestamps, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.chk_ContinuousLoop, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.btn_close, 1, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // chk_ShowTimestamps
            // 
            resources.ApplyResources(this.chk_ShowTimestamps, "chk_ShowTimestamps");
            this.chk_ShowTimestamps.Name = "chk_ShowTimestamps";
            this.chk_ShowTimestamps.UseVisualStyleBackColor = true;
            this.chk_ShowTimestamps.CheckedChanged += new System.EventHandler(this.chk_ShowTimestamps_CheckedChanged);
            // 
            // chk_ContinuousLoop
            // 
            resources.ApplyResources(this.chk_ContinuousLoop, "chk_ContinuousLoop");
            this.chk_ContinuousLoop.Name = "chk_ContinuousLoop";
            this.chk_ContinuousLoop.UseVisualStyleBackColor = true;
            this.chk_ContinuousLoop.CheckedChanged += new System.EventHandler(this.chk_ContinuousLoop_CheckedChanged);
            // 
            // btn_close
            // 
            resources.ApplyResources(this.btn_close, "btn_close");
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_close.Name = "btn_close";
            this.btn_close.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "ImageDatabaseSettingsForm";
            this.Load += new System.EventHandler(this.ImageDatabaseSettingsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btn_loadDatabase;
        private System.Windows.Forms.Button btn_initNewDatabase;
        private System.Windows.Forms.Label lbl_saveMode;
        private System.Windows.Forms.ComboBox cmb_saveMode;
        private System.Windows.Forms.Label lbl_playbackTimeInterval;
        private System.Windows.Forms.TextBox txt_playbackInterval;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.CheckBox chk_ShowTimestamps;
        private System.Windows.Forms.Button btn_exportDatabase;
        private System.Windows.Forms.RadioButton rb_Live;
        private System.Windows.Forms.RadioButton rb_DB;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox chk_ContinuousLoop;
        private System.Windows.Forms.Button btn_close;
    }
}
