namespace PriraTor.AlignmentObjects.UIControls
{
    partial class AlignmentObjectEditor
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlignmentObjectEditor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.evrariaGroupBox8 = new PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.rb_Live = new System.Windows.Forms.RadioButton();
            this.runButton = new System.Windows.Forms.Button();
            this.rb_DB = new System.Windows.Forms.RadioButton();
            this.databaseControlsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btn_previous = new System.Windows.Forms.Button();
            this.btn_pause = new System.Windows.Forms.Button();
            this.btn_play = new System.Windows.Forms.Button();
            this.btn_next = new System.Windows.Forms.Button();
            this.evrariaGroupBox2 = new PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox();
            this.metricsGrid = new System.Windows.Forms.DataGridView();
            this.runsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rotationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.displacementColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detailsColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.evrariaGroupBox1 = new PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.resultsGrid = new System.Windows.Forms.DataGridView();
            this.columnX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.evrariaGroupBox3 = new PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox();
            this.sensorTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.sensorPanel = new System.Windows.Forms.Panel();
            this.collapseSensorGridBtn = new System.Windows.Forms.Button();
            this.addSensorBtn = new System.Windows.Forms.Button();
            this.sensorsGrid = new System.Windows.Forms.DataGridView();
            this.displayColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.statusColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.nameColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guidColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.editColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.copyColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.deleteColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.saveMasterBtn = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.evrariaGroupBox4 = new PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox();
            this.operatorTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.operatorPanel = new System.Windows.Forms.Panel();
            this.collapseOperatorGridBtn = new System.Windows.Forms.Button();
            this.addOperatorBtn = new System.Windows.Forms.Button();
            this.operatorsGrid = new System.Windows.Forms.DataGridView();
            this.displayColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.statusColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.nameColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guidColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.inputColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.editColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.copyColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.deleteColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.evrariaGroupBox5 = new PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox();
            this.detectorTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.detectorPanel = new System.Windows.Forms.Panel();
            this.collapseDetectorGridBtn = new System.Windows.Forms.Button();
            this.addDetectorBtn = new System.Windows.Forms.Button();
            this.detectorsGrid = new System.Windows.Forms.DataGridView();
            this.displayColumn3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.statusColumn3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.nameColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guidColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.inputColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.resultColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.metricColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.editColumn3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.copyColumn3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.deleteColumn3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.closeButton = new System.Windows.Forms.Button();
            this.imageDatabaseStripControl = new ImageDatabaseStripControl();
            this.lbl_currentDatabase = new System.Windows.Forms.Label();
            this.cmsCurrentDB = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyFullDBPath = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_ImageDatabaseSettings = new System.Windows.Forms.Button();
            this.btnChooseImageDatabase = new System.Windows.Forms.Button();
            this.btn_viewComposite = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.evrariaGroupBox8.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.databaseControlsPanel.SuspendLayout();
            this.evrariaGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).BeginInit();
            this.evrariaGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.evrariaGroupBox3.SuspendLayout();
            this.sensorTableLayoutPanel.SuspendLayout();
            this.sensorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sensorsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.evrariaGroupBox4.SuspendLayout();
            this.operatorTableLayoutPanel.SuspendLayout();
            this.operatorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.operatorsGrid)).BeginInit();
            this.evrariaGroupBox5.SuspendLayout();
            this.detectorTableLayoutPanel.SuspendLayout();
            this.detectorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.detectorsGrid)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.cmsCurrentDB.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            resources.GetString("comboBox1.Items"),
            resources.GetString("comboBox1.Items1")});
            this.comboBox1.Name = "comboBox1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.evrariaGroupBox8);
            this.panel1.Controls.Add(this.evrariaGroupBox2);
            this.panel1.Controls.Add(this.evrariaGroupBox1);
            this.panel1.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // evrariaGroupBox8
            // 
            resources.ApplyResources(this.evrariaGroupBox8, "evrariaGroupBox8");
            this.evrariaGroupBox8.BackColor = System.Drawing.Color.White;
            this.evrariaGroupBox8.BorderWidth = 6;
            this.evrariaGroupBox8.Controls.Add(this.tableLayoutPanel2);
            this.evrariaGroupBox8.DrawInteriorProp = false;
            this.evrariaGroupBox8.FontColor = System.Drawing.Color.Black;
            this.evrariaGroupBox8.ForeColor = System.Drawing.Color.Black;
            this.evrariaGroupBox8.GradientBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox8.GradientTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox8.InteriorBottomColor = System.Drawing.Color.White;
            this.evrariaGroupBox8.InteriorTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.evrariaGroupBox8.Name = "evrariaGroupBox8";
            this.evrariaGroupBox8.ShadowColor = System.Drawing.Color.White;
            this.evrariaGroupBox8.TabStop = false;
            this.evrariaGroupBox8.TextCenterAlign = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.rb_Live, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.runButton, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.rb_DB, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.databaseControlsPanel, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // rb_Live
            // 
            resources.ApplyResources(this.rb_Live, "rb_Live");
            this.rb_Live.BackColor = System.Drawing.Color.White;
            this.rb_Live.Name = "rb_Live";
            this.rb_Live.TabStop = true;
            this.rb_Live.UseVisualStyleBackColor = false;
            this.rb_Live.CheckedChanged += new System.EventHandler(this.rb_Live_CheckedChanged);
            // 
            // runButton
            // 
            this.runButton.BackColor = System.Drawing.Color.Gold;
            this.tableLayoutPanel2.SetColumnSpan(this.runButton, 4);
            resources.ApplyResources(this.runButton, "runButton");
            this.runButton.Name = "runButton";
            this.runButton.UseVisualStyleBackColor = false;
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // rb_DB
            // 
            resources.ApplyResources(this.rb_DB, "rb_DB");
            this.rb_DB.Name = "rb_DB";
            this.rb_DB.TabStop = true;
            this.rb_DB.UseVisualStyleBackColor = true;
            this.rb_DB.CheckedChanged += new System.EventHandler(this.rb_DB_CheckedChanged);
            // 
            // databaseControlsPanel
            // 
            resources.ApplyResources(this.databaseControlsPanel, "databaseControlsPanel");
            this.tableLayoutPanel2.SetColumnSpan(this.databaseControlsPanel, 4);
            this.databaseControlsPanel.Controls.Add(this.btn_previous, 0, 0);
            this.databaseControlsPanel.Controls.Add(this.btn_pause, 1, 0);
            this.databaseControlsPanel.Controls.Add(this.btn_play, 2, 0);
            this.databaseControlsPanel.Controls.Add(this.btn_next, 3, 0);
            this.databaseControlsPanel.Name = "databaseControlsPanel";
            // 
            // btn_previous
            // 
            this.btn_previous.BackgroundImage = global::PriraTor.Properties.Resources.skip_back;
            resources.ApplyResources(this.btn_previous, "btn_previous");
            this.btn_previous.FlatAppearance.BorderSize = 0;
            this.btn_previous.Name = "btn_previous";
            this.btn_previous.UseVisualStyleBackColor = true;
            this.btn_previous.Click += new System.EventHandler(this.btn_previous_Click);
            // 
            // btn_pause
            // 
            this.btn_pause.BackgroundImage = global::PriraTor.Properties.Resources.pause;
            resources.ApplyResources(this.btn_pause, "btn_pause");
            this.btn_pause.FlatAppearance.BorderSize = 0;
            this.btn_pause.Name = "btn_pause";
            this.btn_pause.UseVisualStyleBackColor = true;
            this.btn_pause.Click += new System.EventHandler(this.btn_pause_Click);
            // 
            // btn_play
            // 
            this.btn_play.BackgroundImage = global::PriraTor.Properties.Resources.play;
            resources.ApplyResources(this.btn_play, "btn_play");
            this.btn_play.FlatAppearance.BorderSize = 0;
            this.btn_play.Name = "btn_play";
            this.btn_play.UseVisualStyleBackColor = true;
            this.btn_play.Click += new System.EventHandler(this.btn_play_Click);
            // 
            // btn_next
            // 
            this.btn_next.BackgroundImage = global::PriraTor.Properties.Resources.skip_forward;
            resources.ApplyResources(this.btn_next, "btn_next");
            this.btn_next.FlatAppearance.BorderSize = 0;
            this.btn_next.Name = "btn_next";
            this.btn_next.UseVisualStyleBackColor = true;
            this.btn_next.Click += new System.EventHandler(this.btn_next_Click);
            // 
            // evrariaGroupBox2
            // 
            resources.ApplyResources(this.evrariaGroupBox2, "evrariaGroupBox2");
            this.evrariaGroupBox2.BackColor = System.Drawing.Color.White;
            this.evrariaGroupBox2.BorderWidth = 6;
            this.evrariaGroupBox2.Controls.Add(this.metricsGrid);
            this.evrariaGroupBox2.DrawInteriorProp = false;
            this.evrariaGroupBox2.FontColor = System.Drawing.Color.Black;
            this.evrariaGroupBox2.ForeColor = System.Drawing.Color.Black;
            this.evrariaGroupBox2.GradientBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox2.GradientTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox2.InteriorBottomColor = System.Drawing.Color.White;
            this.evrariaGroupBox2.InteriorTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.evrariaGroupBox2.Name = "evrariaGroupBox2";
            this.evrariaGroupBox2.ShadowColor = System.Drawing.Color.White;
            this.evrariaGroupBox2.TabStop = false;
            this.evrariaGroupBox2.TextCenterAlign = false;
            // 
            // metricsGrid
            // 
            this.metricsGrid.AllowUserToAddRows = false;
            this.metricsGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.metricsGrid, "metricsGrid");
            this.metricsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.metricsGrid.BackgroundColor = System.Drawing.Color.White;
            this.metricsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.metricsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.runsColumn,
            this.rotationColumn,
            this.displacementColumn,
            this.detailsColumn});
            this.metricsGrid.MultiSelect = false;
            this.metricsGrid.Name = "metricsGrid";
            this.metricsGrid.ReadOnly = true;
            this.metricsGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.metricsGrid.RowHeadersVisible = false;
            this.metricsGrid.RowTemplate.Height = 30;
            this.metricsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.metricsGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.MetricsGrid_CellClick);
            // 
            // runsColumn
            // 
            this.runsColumn.FillWeight = 50F;
            resources.ApplyResources(this.runsColumn, "runsColumn");
            this.runsColumn.Name = "runsColumn";
            this.runsColumn.ReadOnly = true;
            // 
            // rotationColumn
            // 
            this.rotationColumn.FillWeight = 80F;
            resources.ApplyResources(this.rotationColumn, "rotationColumn");
            this.rotationColumn.Name = "rotationColumn";
            this.rotationColumn.ReadOnly = true;
            // 
            // displacementColumn
            // 
            resources.ApplyResources(this.displacementColumn, "displacementColumn");
            this.displacementColumn.Name = "displacementColumn";
            this.displacementColumn.ReadOnly = true;
            // 
            // detailsColumn
            // 
            this.detailsColumn.FillWeight = 50F;
            resources.ApplyResources(this.detailsColumn, "detailsColumn");
            this.detailsColumn.Image = global::PriraTor.Properties.Resources.eye;
            this.detailsColumn.Name = "detailsColumn";
            this.detailsColumn.ReadOnly = true;
            this.detailsColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.detailsColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // evrariaGroupBox1
            // 
            this.evrariaGroupBox1.BackColor = System.Drawing.Color.White;
            this.evrariaGroupBox1.BorderWidth = 6;
            this.evrariaGroupBox1.Controls.Add(this.statusLabel);
            this.evrariaGroupBox1.Controls.Add(this.resultsGrid);
            this.evrariaGroupBox1.DrawInteriorProp = false;
            resources.ApplyResources(this.evrariaGroupBox1, "evrariaGroupBox1");
            this.evrariaGroupBox1.FontColor = System.Drawing.Color.Black;
            this.evrariaGroupBox1.ForeColor = System.Drawing.Color.Black;
            this.evrariaGroupBox1.GradientBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox1.GradientTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox1.InteriorBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.evrariaGroupBox1.InteriorTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.evrariaGroupBox1.Name = "evrariaGroupBox1";
            this.evrariaGroupBox1.ShadowColor = System.Drawing.Color.White;
            this.evrariaGroupBox1.TabStop = false;
            this.evrariaGroupBox1.TextCenterAlign = false;
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Name = "statusLabel";
            // 
            // resultsGrid
            // 
            this.resultsGrid.AllowUserToAddRows = false;
            this.resultsGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.resultsGrid, "resultsGrid");
            this.resultsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.resultsGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.resultsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.resultsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnX,
            this.columnY,
            this.columnZ,
            this.columnRX,
            this.columnRY,
            this.columnRZ,
            this.timeColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.resultsGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.resultsGrid.GridColor = System.Drawing.SystemColors.Control;
            this.resultsGrid.MultiSelect = false;
            this.resultsGrid.Name = "resultsGrid";
            this.resultsGrid.ReadOnly = true;
            this.resultsGrid.RowHeadersVisible = false;
            this.resultsGrid.RowTemplate.Height = 20;
            this.resultsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // columnX
            // 
            this.columnX.FillWeight = 12F;
            resources.ApplyResources(this.columnX, "columnX");
            this.columnX.Name = "columnX";
            this.columnX.ReadOnly = true;
            // 
            // columnY
            // 
            this.columnY.FillWeight = 12F;
            resources.ApplyResources(this.columnY, "columnY");
            this.columnY.Name = "columnY";
            this.columnY.ReadOnly = true;
            // 
            // columnZ
            // 
            this.columnZ.FillWeight = 12F;
            resources.ApplyResources(this.columnZ, "columnZ");
            this.columnZ.Name = "columnZ";
            this.columnZ.ReadOnly = true;
            // 
            // columnRX
            // 
            this.columnRX.FillWeight = 12F;
            resources.ApplyResources(this.columnRX, "columnRX");
            this.columnRX.Name = "columnRX";
            this.columnRX.ReadOnly = true;
            // 
            // columnRY
            // 
            this.columnRY.FillWeight = 12F;
            resources.ApplyResources(this.columnRY, "columnRY");
            this.columnRY.Name = "columnRY";
            this.columnRY.ReadOnly = true;
            // 
            // columnRZ
            // 
            this.columnRZ.FillWeight = 12F;
            resources.ApplyResources(this.columnRZ, "columnRZ");
            this.columnRZ.Name = "columnRZ";
            this.columnRZ.ReadOnly = true;
            // 
            // timeColumn
            // 
            this.timeColumn.FillWeight = 16F;
            resources.ApplyResources(this.timeColumn, "timeColumn");
            this.timeColumn.Name = "timeColumn";
            this.timeColumn.ReadOnly = true;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.splitContainer1);
            this.panel3.Name = "panel3";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.evrariaGroupBox3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            // 
            // evrariaGroupBox3
            // 
            resources.ApplyResources(this.evrariaGroupBox3, "evrariaGroupBox3");
            this.evrariaGroupBox3.BackColor = System.Drawing.Color.White;
            this.evrariaGroupBox3.BorderWidth = 3;
            this.evrariaGroupBox3.Controls.Add(this.sensorTableLayoutPanel);
            this.evrariaGroupBox3.DrawInteriorProp = false;
            this.evrariaGroupBox3.FontColor = System.Drawing.Color.Black;
            this.evrariaGroupBox3.ForeColor = System.Drawing.Color.Black;
            this.evrariaGroupBox3.GradientBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.evrariaGroupBox3.GradientTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox3.InteriorBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.evrariaGroupBox3.InteriorTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.evrariaGroupBox3.Name = "evrariaGroupBox3";
            this.evrariaGroupBox3.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(143)))), ((int)(((byte)(116)))));
            this.evrariaGroupBox3.TabStop = false;
            this.evrariaGroupBox3.TextCenterAlign = false;
            // 
            // sensorTableLayoutPanel
            // 
            this.sensorTableLayoutPanel.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.sensorTableLayoutPanel, "sensorTableLayoutPanel");
            this.sensorTableLayoutPanel.Controls.Add(this.sensorPanel, 0, 0);
            this.sensorTableLayoutPanel.Controls.Add(this.sensorsGrid, 0, 1);
            this.sensorTableLayoutPanel.Controls.Add(this.saveMasterBtn, 0, 2);
            this.sensorTableLayoutPanel.Name = "sensorTableLayoutPanel";
            // 
            // sensorPanel
            // 
            this.sensorPanel.BackColor = System.Drawing.Color.White;
            this.sensorPanel.Controls.Add(this.collapseSensorGridBtn);
            this.sensorPanel.Controls.Add(this.addSensorBtn);
            resources.ApplyResources(this.sensorPanel, "sensorPanel");
            this.sensorPanel.Name = "sensorPanel";
            // 
            // collapseSensorGridBtn
            // 
            resources.ApplyResources(this.collapseSensorGridBtn, "collapseSensorGridBtn");
            this.collapseSensorGridBtn.BackColor = System.Drawing.SystemColors.Control;
            this.collapseSensorGridBtn.FlatAppearance.BorderSize = 0;
            this.collapseSensorGridBtn.Image = global::PriraTor.Properties.Resources.chevrons_up;
            this.collapseSensorGridBtn.Name = "collapseSensorGridBtn";
            this.collapseSensorGridBtn.UseVisualStyleBackColor = false;
            this.collapseSensorGridBtn.Click += new System.EventHandler(this.collapseSensorGridBtn_Click);
            // 
            // addSensorBtn
            // 
            resources.ApplyResources(this.addSensorBtn, "addSensorBtn");
            this.addSensorBtn.BackColor = System.Drawing.SystemColors.Control;
            this.addSensorBtn.FlatAppearance.BorderSize = 0;
            this.addSensorBtn.Image = global::PriraTor.Properties.Resources.plus;
            this.addSensorBtn.Name = "addSensorBtn";
            this.addSensorBtn.UseVisualStyleBackColor = false;
            this.addSensorBtn.Click += new System.EventHandler(this.addSensorBtn_Click);
            // 
            // sensorsGrid
            // 
            this.sensorsGrid.AllowDrop = true;
            this.sensorsGrid.AllowUserToAddRows = false;
            this.sensorsGrid.AllowUserToDeleteRows = false;
            this.sensorsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.sensorsGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.sensorsGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sensorsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.sensorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sensorsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.displayColumn1,
            this.statusColumn1,
            this.nameColumn1,
            this.guidColumn1,
            this.toolColumn1,
            this.timeColumn1,
            this.editColumn1,
            this.copyColumn1,
            this.deleteColumn1});
            resources.ApplyResources(this.sensorsGrid, "sensorsGrid");
            this.sensorsGrid.EnableHeadersVisualStyles = false;
            this.sensorsGrid.Name = "sensorsGrid";
            this.sensorsGrid.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sensorsGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.sensorsGrid.RowHeadersVisible = false;
            this.sensorsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sensorsGrid.SelectionChanged += new System.EventHandler(this.SensorsGrid_SelectionChanged);
            this.sensorsGrid.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.SensorsGrid_SortCompare);
            this.sensorsGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.sensorsGrid_DragDrop);
            this.sensorsGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.sensorsGrid_DragOver);
            this.sensorsGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sensorsGrid_MouseDown);
            this.sensorsGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.sensorsGrid_MouseMove);
            // 
            // displayColumn1
            // 
            this.displayColumn1.FillWeight = 7.466917F;
            resources.ApplyResources(this.displayColumn1, "displayColumn1");
            this.displayColumn1.Name = "displayColumn1";
            this.displayColumn1.ReadOnly = true;
            this.displayColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.displayColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // statusColumn1
            // 
            this.statusColumn1.FillWeight = 10.82116F;
            resources.ApplyResources(this.statusColumn1, "statusColumn1");
            this.statusColumn1.Name = "statusColumn1";
            this.statusColumn1.ReadOnly = true;
            this.statusColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.statusColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // nameColumn1
            // 
            this.nameColumn1.FillWeight = 38.39668F;
            resources.ApplyResources(this.nameColumn1, "nameColumn1");
            this.nameColumn1.Name = "nameColumn1";
            this.nameColumn1.ReadOnly = true;
            // 
            // guidColumn1
            // 
            resources.ApplyResources(this.guidColumn1, "guidColumn1");
            this.guidColumn1.Name = "guidColumn1";
            this.guidColumn1.ReadOnly = true;
            // 
            // toolColumn1
            // 
            this.toolColumn1.FillWeight = 36.07601F;
            resources.ApplyResources(this.toolColumn1, "toolColumn1");
            this.toolColumn1.Name = "toolColumn1";
            this.toolColumn1.ReadOnly = true;
            // 
            // timeColumn1
            // 
            this.timeColumn1.FillWeight = 20F;
            resources.ApplyResources(this.timeColumn1, "timeColumn1");
            this.timeColumn1.Name = "timeColumn1";
            this.timeColumn1.ReadOnly = true;
            // 
            // editColumn1
            // 
            this.editColumn1.FillWeight = 10.45484F;
            resources.ApplyResources(this.editColumn1, "editColumn1");
            this.editColumn1.Image = ((System.Drawing.Image)(resources.GetObject("editColumn1.Image")));
            this.editColumn1.Name = "editColumn1";
            this.editColumn1.ReadOnly = true;
            this.editColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // copyColumn1
            // 
            this.copyColumn1.FillWeight = 15.91706F;
            resources.ApplyResources(this.copyColumn1, "copyColumn1");
            this.copyColumn1.Image = global::PriraTor.Properties.Resources.copy;
            this.copyColumn1.Name = "copyColumn1";
            this.copyColumn1.ReadOnly = true;
            // 
            // deleteColumn1
            // 
            this.deleteColumn1.FillWeight = 10.04542F;
            resources.ApplyResources(this.deleteColumn1, "deleteColumn1");
            this.deleteColumn1.Image = global::PriraTor.Properties.Resources.trash;
            this.deleteColumn1.Name = "deleteColumn1";
            this.deleteColumn1.ReadOnly = true;
            this.deleteColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // saveMasterBtn
            // 
            this.saveMasterBtn.BackColor = System.Drawing.Color.Gold;
            resources.ApplyResources(this.saveMasterBtn, "saveMasterBtn");
            this.saveMasterBtn.Name = "saveMasterBtn";
            this.saveMasterBtn.UseVisualStyleBackColor = false;
            this.saveMasterBtn.Click += new System.EventHandler(this.saveMasterBtn_Click);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.evrariaGroupBox4);
            this.splitContainer2.Panel1Collapsed = true;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.evrariaGroupBox5);
            // 
            // evrariaGroupBox4
            // 
            resources.ApplyResources(this.evrariaGroupBox4, "evrariaGroupBox4");
            this.evrariaGroupBox4.BackColor = System.Drawing.Color.White;
            this.evrariaGroupBox4.BorderWidth = 3;
            this.evrariaGroupBox4.Controls.Add(this.operatorTableLayoutPanel);
            this.evrariaGroupBox4.DrawInteriorProp = false;
            this.evrariaGroupBox4.FontColor = System.Drawing.Color.Black;
            this.evrariaGroupBox4.ForeColor = System.Drawing.Color.Black;
            this.evrariaGroupBox4.GradientBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox4.GradientTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox4.InteriorBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.evrariaGroupBox4.InteriorTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.evrariaGroupBox4.Name = "evrariaGroupBox4";
            this.evrariaGroupBox4.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(143)))), ((int)(((byte)(116)))));
            this.evrariaGroupBox4.TabStop = false;
            this.evrariaGroupBox4.TextCenterAlign = false;
            // 
            // operatorTableLayoutPanel
            // 
            this.operatorTableLayoutPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.operatorTableLayoutPanel, "operatorTableLayoutPanel");
            this.operatorTableLayoutPanel.Controls.Add(this.operatorPanel, 0, 0);
            this.operatorTableLayoutPanel.Controls.Add(this.operatorsGrid, 0, 1);
            this.operatorTableLayoutPanel.Name = "operatorTableLayoutPanel";
            // 
            // operatorPanel
            // 
            this.operatorPanel.BackColor = System.Drawing.Color.White;
            this.operatorPanel.Controls.Add(this.collapseOperatorGridBtn);
            this.operatorPanel.Controls.Add(this.addOperatorBtn);
            resources.ApplyResources(this.operatorPanel, "operatorPanel");
            this.operatorPanel.Name = "operatorPanel";
            // 
            // collapseOperatorGridBtn
            // 
            resources.ApplyResources(this.collapseOperatorGridBtn, "collapseOperatorGridBtn");
            this.collapseOperatorGridBtn.BackColor = System.Drawing.SystemColors.Control;
            this.collapseOperatorGridBtn.FlatAppearance.BorderSize = 0;
            this.collapseOperatorGridBtn.Image = global::PriraTor.Properties.Resources.chevrons_down;
            this.collapseOperatorGridBtn.Name = "collapseOperatorGridBtn";
            this.collapseOperatorGridBtn.UseVisualStyleBackColor = false;
            this.collapseOperatorGridBtn.Click += new System.EventHandler(this.collapseOperatorGridBtn_Click);
            // 
            // addOperatorBtn
            // 
            resources.ApplyResources(this.addOperatorBtn, "addOperatorBtn");
            this.addOperatorBtn.BackColor = System.Drawing.SystemColors.Control;
            this.addOperatorBtn.FlatAppearance.BorderSize = 0;
            this.addOperatorBtn.Image = global::PriraTor.Properties.Resources.plus;
            this.addOperatorBtn.Name = "addOperatorBtn";
            this.addOperatorBtn.UseVisualStyleBackColor = false;
            this.addOperatorBtn.Click += new System.EventHandler(this.addOperatorBtn_Click);
            // 
            // operatorsGrid
            // 
            this.operatorsGrid.AllowDrop = true;
            this.operatorsGrid.AllowUserToAddRows = false;
            this.operatorsGrid.AllowUserToDeleteRows = false;
            this.operatorsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.operatorsGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.operatorsGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.operatorsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.operatorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.operatorsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.displayColumn2,
            this.statusColumn2,
            this.nameColumn2,
            this.guidColumn2,
            this.toolColumn2,
            this.inputColumn2,
            this.timeColumn2,
            this.editColumn2,
            this.copyColumn2,
            this.deleteColumn2});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.operatorsGrid.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.operatorsGrid, "operatorsGrid");
            this.operatorsGrid.EnableHeadersVisualStyles = false;
            this.operatorsGrid.Name = "operatorsGrid";
            this.operatorsGrid.ReadOnly = true;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.operatorsGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.operatorsGrid.RowHeadersVisible = false;
            this.operatorsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.operatorsGrid.SelectionChanged += new System.EventHandler(this.OperatorsGrid_SelectionChanged);
            this.operatorsGrid.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.OperatorsGrid_SortCompare);
            this.operatorsGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.operatorsGrid_DragDrop);
            this.operatorsGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.operatorsGrid_DragOver);
            this.operatorsGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.operatorsGrid_MouseDown);
            this.operatorsGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.operatorsGrid_MouseMove);
            // 
            // displayColumn2
            // 
            this.displayColumn2.FillWeight = 34.51583F;
            resources.ApplyResources(this.displayColumn2, "displayColumn2");
            this.displayColumn2.Name = "displayColumn2";
            this.displayColumn2.ReadOnly = true;
            this.displayColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.displayColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // statusColumn2
            // 
            this.statusColumn2.FillWeight = 51.41806F;
            resources.ApplyResources(this.statusColumn2, "statusColumn2");
            this.statusColumn2.Name = "statusColumn2";
            this.statusColumn2.ReadOnly = true;
            this.statusColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.statusColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // nameColumn2
            // 
            this.nameColumn2.FillWeight = 137.4932F;
            resources.ApplyResources(this.nameColumn2, "nameColumn2");
            this.nameColumn2.Name = "nameColumn2";
            this.nameColumn2.ReadOnly = true;
            // 
            // guidColumn2
            // 
            resources.ApplyResources(this.guidColumn2, "guidColumn2");
            this.guidColumn2.Name = "guidColumn2";
            this.guidColumn2.ReadOnly = true;
            // 
            // toolColumn2
            // 
            this.toolColumn2.FillWeight = 140.9919F;
            resources.ApplyResources(this.toolColumn2, "toolColumn2");
            this.toolColumn2.Name = "toolColumn2";
            this.toolColumn2.ReadOnly = true;
            // 
            // inputColumn2
            // 
            this.inputColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.inputColumn2.FillWeight = 137.4932F;
            resources.ApplyResources(this.inputColumn2, "inputColumn2");
            this.inputColumn2.Name = "inputColumn2";
            this.inputColumn2.ReadOnly = true;
            // 
            // timeColumn2
            // 
            this.timeColumn2.FillWeight = 85F;
            resources.ApplyResources(this.timeColumn2, "timeColumn2");
            this.timeColumn2.Name = "timeColumn2";
            this.timeColumn2.ReadOnly = true;
            // 
            // editColumn2
            // 
            this.editColumn2.FillWeight = 59.54564F;
            resources.ApplyResources(this.editColumn2, "editColumn2");
            this.editColumn2.Image = ((System.Drawing.Image)(resources.GetObject("editColumn2.Image")));
            this.editColumn2.Name = "editColumn2";
            this.editColumn2.ReadOnly = true;
            this.editColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // copyColumn2
            // 
            this.copyColumn2.FillWeight = 62.90218F;
            resources.ApplyResources(this.copyColumn2, "copyColumn2");
            this.copyColumn2.Image = global::PriraTor.Properties.Resources.copy;
            this.copyColumn2.Name = "copyColumn2";
            this.copyColumn2.ReadOnly = true;
            this.copyColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // deleteColumn2
            // 
            this.deleteColumn2.FillWeight = 55.55384F;
            resources.ApplyResources(this.deleteColumn2, "deleteColumn2");
            this.deleteColumn2.Image = global::PriraTor.Properties.Resources.trash;
            this.deleteColumn2.Name = "deleteColumn2";
            this.deleteColumn2.ReadOnly = true;
            this.deleteColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // evrariaGroupBox5
            // 
            resources.ApplyResources(this.evrariaGroupBox5, "evrariaGroupBox5");
            this.evrariaGroupBox5.BackColor = System.Drawing.Color.White;
            this.evrariaGroupBox5.BorderWidth = 3;
            this.evrariaGroupBox5.Controls.Add(this.detectorTableLayoutPanel);
            this.evrariaGroupBox5.DrawInteriorProp = false;
            this.evrariaGroupBox5.FontColor = System.Drawing.Color.Black;
            this.evrariaGroupBox5.ForeColor = System.Drawing.Color.Black;
            this.evrariaGroupBox5.GradientBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox5.GradientTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.evrariaGroupBox5.InteriorBottomColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.evrariaGroupBox5.InteriorTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.evrariaGroupBox5.Name = "evrariaGroupBox5";
            this.evrariaGroupBox5.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(143)))), ((int)(((byte)(116)))));
            this.evrariaGroupBox5.TabStop = false;
            this.evrariaGroupBox5.TextCenterAlign = false;
            // 
            // detectorTableLayoutPanel
            // 
            this.detectorTableLayoutPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.detectorTableLayoutPanel, "detectorTableLayoutPanel");
            this.detectorTableLayoutPanel.Controls.Add(this.detectorPanel, 0, 0);
            this.detectorTableLayoutPanel.Controls.Add(this.detectorsGrid, 0, 1);
            this.detectorTableLayoutPanel.Name = "detectorTableLayoutPanel";
            // 
            // detectorPanel
            // 
            this.detectorPanel.BackColor = System.Drawing.Color.White;
            this.detectorPanel.Controls.Add(this.collapseDetectorGridBtn);
            this.detectorPanel.Controls.Add(this.addDetectorBtn);
            resources.ApplyResources(this.detectorPanel, "detectorPanel");
            this.detectorPanel.Name = "detectorPanel";
            // 
            // collapseDetectorGridBtn
            // 
            resources.ApplyResources(this.collapseDetectorGridBtn, "collapseDetectorGridBtn");
            this.collapseDetectorGridBtn.BackColor = System.Drawing.SystemColors.Control;
            this.collapseDetectorGridBtn.FlatAppearance.BorderSize = 0;
            this.collapseDetectorGridBtn.Image = global::PriraTor.Properties.Resources.chevrons_up;
            this.collapseDetectorGridBtn.Name = "collapseDetectorGridBtn";
            this.collapseDetectorGridBtn.UseVisualStyleBackColor = false;
            this.collapseDetectorGridBtn.Click += new System.EventHandler(this.collapseDetectorGridBtn_Click);
            // 
            // addDetectorBtn
            // 
            resources.ApplyResources(this.addDetectorBtn, "addDetectorBtn");
            this.addDetectorBtn.BackColor = System.Drawing.SystemColors.Control;
            this.addDetectorBtn.FlatAppearance.BorderSize = 0;
            this.addDetectorBtn.Image = global::PriraTor.Properties.Resources.plus;
            this.addDetectorBtn.Name = "addDetectorBtn";
            this.addDetectorBtn.UseVisualStyleBackColor = false;
            this.addDetectorBtn.Click += new System.EventHandler(this.addDetectorBtn_Click);
            // 
            // detectorsGrid
            // 
            this.detectorsGrid.AllowDrop = true;
            this.detectorsGrid.AllowUserToAddRows = false;
            this.detectorsGrid.AllowUserToDeleteRows = false;
            this.detectorsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.detectorsGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.detectorsGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.detectorsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.detectorsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.detectorsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.displayColumn3,
            this.statusColumn3,
            this.nameColumn3,
            this.guidColumn3,
            this.toolColumn3,
            this.inputColumn3,
            this.groupColumn3,
            this.resultColumn3,
            this.timeColumn3,
            this.metricColumn3,
            this.editColumn3,
            this.copyColumn3,
            this.deleteColumn3});
            resources.ApplyResources(this.detectorsGrid, "detectorsGrid");
            this.detectorsGrid.EnableHeadersVisualStyles = false;
            this.detectorsGrid.Name = "detectorsGrid";
            this.detectorsGrid.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.detectorsGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.detectorsGrid.RowHeadersVisible = false;
            this.detectorsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.detectorsGrid.SelectionChanged += new System.EventHandler(this.DetectorsGrid_SelectionChanged);
            this.detectorsGrid.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.DetectorsGrid_SortCompare);
            this.detectorsGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.detectorsGrid_DragDrop);
            this.detectorsGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.detectorsGrid_DragOver);
            this.detectorsGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.detectorsGrid_MouseDown);
            this.detectorsGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.detectorsGrid_MouseMove);
            // 
            // displayColumn3
            // 
            this.displayColumn3.FillWeight = 40F;
            resources.ApplyResources(this.displayColumn3, "displayColumn3");
            this.displayColumn3.Name = "displayColumn3";
            this.displayColumn3.ReadOnly = true;
            // 
            // statusColumn3
            // 
            this.statusColumn3.FillWeight = 60F;
            resources.ApplyResources(this.statusColumn3, "statusColumn3");
            this.statusColumn3.Name = "statusColumn3";
            this.statusColumn3.ReadOnly = true;
            this.statusColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.statusColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // nameColumn3
            // 
            resources.ApplyResources(this.nameColumn3, "nameColumn3");
            this.nameColumn3.Name = "nameColumn3";
            this.nameColumn3.ReadOnly = true;
            // 
            // guidColumn3
            // 
            this.guidColumn3.FillWeight = 10F;
            resources.ApplyResources(this.guidColumn3, "guidColumn3");
            this.guidColumn3.Name = "guidColumn3";
            this.guidColumn3.ReadOnly = true;
            // 
            // toolColumn3
            // 
            resources.ApplyResources(this.toolColumn3, "toolColumn3");
            this.toolColumn3.Name = "toolColumn3";
            this.toolColumn3.ReadOnly = true;
            // 
            // inputColumn3
            // 
            resources.ApplyResources(this.inputColumn3, "inputColumn3");
            this.inputColumn3.Name = "inputColumn3";
            this.inputColumn3.ReadOnly = true;
            // 
            // groupColumn3
            // 
            this.groupColumn3.FillWeight = 81.90943F;
            resources.ApplyResources(this.groupColumn3, "groupColumn3");
            this.groupColumn3.Name = "groupColumn3";
            this.groupColumn3.ReadOnly = true;
            // 
            // resultColumn3
            // 
            this.resultColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.resultColumn3.FillWeight = 120F;
            resources.ApplyResources(this.resultColumn3, "resultColumn3");
            this.resultColumn3.Name = "resultColumn3";
            this.resultColumn3.ReadOnly = true;
            // 
            // timeColumn3
            // 
            this.timeColumn3.FillWeight = 110F;
            resources.ApplyResources(this.timeColumn3, "timeColumn3");
            this.timeColumn3.Name = "timeColumn3";
            this.timeColumn3.ReadOnly = true;
            // 
            // metricColumn3
            // 
            this.metricColumn3.FillWeight = 65F;
            resources.ApplyResources(this.metricColumn3, "metricColumn3");
            this.metricColumn3.Name = "metricColumn3";
            this.metricColumn3.ReadOnly = true;
            // 
            // editColumn3
            // 
            this.editColumn3.FillWeight = 55F;
            resources.ApplyResources(this.editColumn3, "editColumn3");
            this.editColumn3.Image = ((System.Drawing.Image)(resources.GetObject("editColumn3.Image")));
            this.editColumn3.Name = "editColumn3";
            this.editColumn3.ReadOnly = true;
            this.editColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // copyColumn3
            // 
            this.copyColumn3.FillWeight = 90F;
            resources.ApplyResources(this.copyColumn3, "copyColumn3");
            this.copyColumn3.Image = global::PriraTor.Properties.Resources.copy;
            this.copyColumn3.Name = "copyColumn3";
            this.copyColumn3.ReadOnly = true;
            this.copyColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // deleteColumn3
            // 
            this.deleteColumn3.FillWeight = 65F;
            resources.ApplyResources(this.deleteColumn3, "deleteColumn3");
            this.deleteColumn3.Image = global::PriraTor.Properties.Resources.trash;
            this.deleteColumn3.Name = "deleteColumn3";
            this.deleteColumn3.ReadOnly = true;
            this.deleteColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutMenuItem,
            this.pasteMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // cutMenuItem
            // 
            this.cutMenuItem.Name = "cutMenuItem";
            resources.ApplyResources(this.cutMenuItem, "cutMenuItem");
            this.cutMenuItem.Click += new System.EventHandler(this.cutMenuItem_Click);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Name = "pasteMenuItem";
            resources.ApplyResources(this.pasteMenuItem, "pasteMenuItem");
            this.pasteMenuItem.Click += new System.EventHandler(this.pasteMenuItem_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.closeButton, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.imageDatabaseStripControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbl_currentDatabase, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btn_ImageDatabaseSettings, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnChooseImageDatabase, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btn_viewComposite, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.BackColor = System.Drawing.Color.Gold;
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // imageDatabaseStripControl
            // 
            this.imageDatabaseStripControl.AllowTimestampSelection = true;
            resources.ApplyResources(this.imageDatabaseStripControl, "imageDatabaseStripControl");
            this.imageDatabaseStripControl.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.imageDatabaseStripControl, 5);
            this.imageDatabaseStripControl.Database = null;
            this.imageDatabaseStripControl.FailBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.imageDatabaseStripControl.GroupBackColor = System.Drawing.Color.WhiteSmoke;
            this.imageDatabaseStripControl.GroupBorderColor = System.Drawing.Color.Gainsboro;
            this.imageDatabaseStripControl.GroupPadding = new System.Windows.Forms.Padding(6);
            this.imageDatabaseStripControl.GroupSpacing = 24;
            this.imageDatabaseStripControl.MasterImagesBorderColor = System.Drawing.Color.DarkGoldenrod;
            this.imageDatabaseStripControl.Name = "imageDatabaseStripControl";
            this.imageDatabaseStripControl.PassBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(200)))), ((int)(((byte)(64)))));
            this.imageDatabaseStripControl.SelectedTimestamp = null;
            this.imageDatabaseStripControl.SelectionBorderColor = System.Drawing.Color.DodgerBlue;
            this.imageDatabaseStripControl.SelectionMasterImagesBorderColor = System.Drawing.Color.Gold;
            this.imageDatabaseStripControl.ShowTimestamps = false;
            this.imageDatabaseStripControl.SkippedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(135)))), ((int)(((byte)(135)))));
            this.imageDatabaseStripControl.ThumbnailHeight = 140;
            this.imageDatabaseStripControl.ThumbnailSpacing = 8;
            // 
            // lbl_currentDatabase
            // 
            this.lbl_currentDatabase.AutoEllipsis = true;
            resources.ApplyResources(this.lbl_currentDatabase, "lbl_currentDatabase");
            this.lbl_currentDatabase.ContextMenuStrip = this.cmsCurrentDB;
            this.lbl_currentDatabase.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbl_currentDatabase.Name = "lbl_currentDatabase";
            // 
            // cmsCurrentDB
            // 
            this.cmsCurrentDB.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.cmsCurrentDB.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyFullDBPath});
            this.cmsCurrentDB.Name = "cmsCurrentDB";
            resources.ApplyResources(this.cmsCurrentDB, "cmsCurrentDB");
            // 
            // copyFullDBPath
            // 
            this.copyFullDBPath.Name = "copyFullDBPath";
            resources.ApplyResources(this.copyFullDBPath, "copyFullDBPath");
            this.copyFullDBPath.Click += new System.EventHandler(this.copyFullPathToolStripMenuItem_Click);
            // 
            // btn_ImageDatabaseSettings
            // 
            this.btn_ImageDatabaseSettings.BackgroundImage = global::PriraTor.Properties.Resources.settings;
            resources.ApplyResources(this.btn_ImageDatabaseSettings, "btn_ImageDatabaseSettings");
            this.btn_ImageDatabaseSettings.Name = "btn_ImageDatabaseSettings";
            this.btn_ImageDatabaseSettings.UseVisualStyleBackColor = true;
            this.btn_ImageDatabaseSettings.Click += new System.EventHandler(this.btn_ImageDatabaseSettings_Click);
            // 
            // btnChooseImageDatabase
            // 
            resources.ApplyResources(this.btnChooseImageDatabase, "btnChooseImageDatabase");
            this.btnChooseImageDatabase.Name = "btnChooseImageDatabase";
            this.btnChooseImageDatabase.UseVisualStyleBackColor = true;
            this.btnChooseImageDatabase.Click += new System.EventHandler(this.btnChooseImageDatabase_Click);
            // 
            // btn_viewComposite
            // 
            resources.ApplyResources(this.btn_viewComposite, "btn_viewComposite");
            this.btn_viewComposite.Name = "btn_viewComposite";
            this.btn_viewComposite.UseVisualStyleBackColor = true;
            this.btn_viewComposite.Click += new System.EventHandler(this.btnViewComposite_Click);
            // 
            // AlignmentObjectEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "AlignmentObjectEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlignmentObjectEditor_FormClosing);
            this.Load += new System.EventHandler(this.AlignmentObjectEditor_Load);
            this.panel1.ResumeLayout(false);
            this.evrariaGroupBox8.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.databaseControlsPanel.ResumeLayout(false);
            this.evrariaGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.metricsGrid)).EndInit();
            this.evrariaGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).EndInit();
            this.panel3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.evrariaGroupBox3.ResumeLayout(false);
            this.sensorTableLayoutPanel.ResumeLayout(false);
            this.sensorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sensorsGrid)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.evrariaGroupBox4.ResumeLayout(false);
            this.operatorTableLayoutPanel.ResumeLayout(false);
            this.operatorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.operatorsGrid)).EndInit();
            this.evrariaGroupBox5.ResumeLayout(false);
            this.detectorTableLayoutPanel.ResumeLayout(false);
            this.detectorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.detectorsGrid)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.cmsCurrentDB.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBox1;
        private PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBox2;
        private System.Windows.Forms.DataGridView metricsGrid;
        private System.Windows.Forms.DataGridView resultsGrid;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label statusLabel;
        private PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBox4;
        private System.Windows.Forms.DataGridView operatorsGrid;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBox5;
        private System.Windows.Forms.DataGridView detectorsGrid;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panel3;
        private PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBox3;
        private System.Windows.Forms.TableLayoutPanel sensorTableLayoutPanel;
        private System.Windows.Forms.DataGridView sensorsGrid;
        private System.Windows.Forms.Panel sensorPanel;
        private System.Windows.Forms.Button addSensorBtn;
        private System.Windows.Forms.TableLayoutPanel operatorTableLayoutPanel;
        private System.Windows.Forms.Panel operatorPanel;
        private System.Windows.Forms.Button addOperatorBtn;
        private System.Windows.Forms.TableLayoutPanel detectorTableLayoutPanel;
        private System.Windows.Forms.Panel detectorPanel;
        private System.Windows.Forms.Button addDetectorBtn;
        private System.Windows.Forms.DataGridViewImageColumn displayColumn3;
        private System.Windows.Forms.DataGridViewImageColumn statusColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn toolColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn inputColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn groupColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn resultColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn metricColumn3;
        private System.Windows.Forms.DataGridViewImageColumn editColumn3;
        private System.Windows.Forms.DataGridViewImageColumn copyColumn3;
        private System.Windows.Forms.DataGridViewImageColumn deleteColumn3;
        private System.Windows.Forms.DataGridViewImageColumn displayColumn1;
        private System.Windows.Forms.DataGridViewImageColumn statusColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn toolColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeColumn1;
        private System.Windows.Forms.DataGridViewImageColumn editColumn1;
        private System.Windows.Forms.DataGridViewImageColumn copyColumn1;
        private System.Windows.Forms.DataGridViewImageColumn deleteColumn1;
        private System.Windows.Forms.DataGridViewImageColumn displayColumn2;
        private System.Windows.Forms.DataGridViewImageColumn statusColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn toolColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn inputColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeColumn2;
        private System.Windows.Forms.DataGridViewImageColumn editColumn2;
        private System.Windows.Forms.DataGridViewImageColumn copyColumn2;
        private System.Windows.Forms.DataGridViewImageColumn deleteColumn2;
        private System.Windows.Forms.Button collapseSensorGridBtn;
        private System.Windows.Forms.Button collapseOperatorGridBtn;
        private System.Windows.Forms.Button collapseDetectorGridBtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnX;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnY;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnZ;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnRX;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnRY;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnRZ;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn runsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn rotationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn displacementColumn;
        private System.Windows.Forms.DataGridViewImageColumn detailsColumn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ImageDatabaseStripControl imageDatabaseStripControl;
        private System.Windows.Forms.Label lbl_currentDatabase;
        private System.Windows.Forms.Button btn_ImageDatabaseSettings;
        private System.Windows.Forms.Button btnChooseImageDatabase;
        private System.Windows.Forms.Button btn_viewComposite;
        private System.Windows.Forms.ContextMenuStrip cmsCurrentDB;
        private System.Windows.Forms.ToolStripMenuItem copyFullDBPath;
        private PriraTor.EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBox8;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btn_previous;
        private System.Windows.Forms.RadioButton rb_Live;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.Button btn_next;
        private System.Windows.Forms.Button btn_play;
        private System.Windows.Forms.Button btn_pause;
        private System.Windows.Forms.RadioButton rb_DB;
        private System.Windows.Forms.Button saveMasterBtn;
        private System.Windows.Forms.TableLayoutPanel databaseControlsPanel;
    }
}
