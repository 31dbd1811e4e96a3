namespace PriraTor.AlignmentObjects.UIControls
{
    partial class AlignmentComponentEditorForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlignmentComponentEditorForm));
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            buttonOK = new System.Windows.Forms.Button();
            fourWaySplitter1 = new FourWaySplitter();
            evrariaGroupBoxSecondarySetup = new EVRARIACommon.UIControls.EVRARIAGroupBox();
            propertyGridSecondary = new System.Windows.Forms.PropertyGrid();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            evrariaGroupBoxResults = new EVRARIACommon.UIControls.EVRARIAGroupBox();
            panelResults = new System.Windows.Forms.Panel();
            propertyGridResults = new System.Windows.Forms.PropertyGrid();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            buttonExecuteCompleteProcess = new System.Windows.Forms.Button();
            buttonSaveVisualization = new System.Windows.Forms.Button();
            evrariaGroupBoxSetup = new EVRARIACommon.UIControls.EVRARIAGroupBox();
            propertyGridSetup = new System.Windows.Forms.PropertyGrid();
            evrariaGroupBoxVisualization = new EVRARIACommon.UIControls.EVRARIAGroupBox();
            panelVisualization = new System.Windows.Forms.Panel();
            tabControlVisualization = new System.Windows.Forms.TabControl();
            resultsTabPage = new System.Windows.Forms.TabPage();
            tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            fourWaySplitter1.BottomLeftPanel.SuspendLayout();
            fourWaySplitter1.BottomRightPanel.SuspendLayout();
            fourWaySplitter1.TopLeftPanel.SuspendLayout();
            fourWaySplitter1.TopRightPanel.SuspendLayout();
            fourWaySplitter1.SuspendLayout();
            evrariaGroupBoxSecondarySetup.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            evrariaGroupBoxResults.SuspendLayout();
            panelResults.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            evrariaGroupBoxSetup.SuspendLayout();
            evrariaGroupBoxVisualization.SuspendLayout();
            panelVisualization.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 0, 1);
            tableLayoutPanel3.Controls.Add(fourWaySplitter1, 0, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
            tableLayoutPanel4.Controls.Add(buttonOK, 1, 0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.BackColor = System.Drawing.Color.Gold;
            buttonOK.Cursor = System.Windows.Forms.Cursors.Arrow;
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = false;
            buttonOK.Click += buttonOK_Click;
            // 
            // fourWaySplitter1
            // 
            // 
            // fourWaySplitter1.BottomLeftPanel
            // 
            fourWaySplitter1.BottomLeftPanel.BackColor = System.Drawing.Color.White;
            fourWaySplitter1.BottomLeftPanel.Controls.Add(evrariaGroupBoxSecondarySetup);
            resources.ApplyResources(fourWaySplitter1.BottomLeftPanel, "fourWaySplitter1.BottomLeftPanel");
            fourWaySplitter1.BottomLeftPanel.Name = "BottomLeftPanel";
            // 
            // fourWaySplitter1.BottomRightPanel
            // 
            fourWaySplitter1.BottomRightPanel.BackColor = System.Drawing.Color.White;
            fourWaySplitter1.BottomRightPanel.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(fourWaySplitter1.BottomRightPanel, "fourWaySplitter1.BottomRightPanel");
            fourWaySplitter1.BottomRightPanel.Name = "BottomRightPanel";
            resources.ApplyResources(fourWaySplitter1, "fourWaySplitter1");
            fourWaySplitter1.Name = "fourWaySplitter1";
            // 
            // fourWaySplitter1.TopLeftPanel
            // 
            fourWaySplitter1.TopLeftPanel.BackColor = System.Drawing.Color.White;
            fourWaySplitter1.TopLeftPanel.Controls.Add(evrariaGroupBoxSetup);
            resources.ApplyResources(fourWaySplitter1.TopLeftPanel, "fourWaySplitter1.TopLeftPanel");
            fourWaySplitter1.TopLeftPanel.Name = "TopLeftPanel";
            // 
            // fourWaySplitter1.TopRightPanel
            // 
            fourWaySplitter1.TopRightPanel.BackColor = System.Drawing.Color.White;
            fourWaySplitter1.TopRightPanel.Controls.Add(evrariaGroupBoxVisualization);
            resources.ApplyResources(fourWaySplitter1.TopRightPanel, "fourWaySplitter1.TopRightPanel");
            fourWaySplitter1.TopRightPanel.Name = "TopRightPanel";
            // 
            // evrariaGroupBoxSecondarySetup
            // 
            evrariaGroupBoxSecondarySetup.BorderWidth = 6;
            evrariaGroupBoxSecondarySetup.Controls.Add(propertyGridSecondary);
            resources.ApplyResources(evrariaGroupBoxSecondarySetup, "evrariaGroupBoxSecondarySetup");
            evrariaGroupBoxSecondarySetup.DrawInteriorProp = false;
            evrariaGroupBoxSecondarySetup.FontColor = System.Drawing.Color.Blue;
            evrariaGroupBoxSecondarySetup.ForeColor = System.Drawing.SystemColors.ControlText;
            evrariaGroupBoxSecondarySetup.GradientBottomColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxSecondarySetup.GradientTopColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxSecondarySetup.InteriorBottomColor = System.Drawing.Color.FromArgb(220, 220, 220);
            evrariaGroupBoxSecondarySetup.InteriorTopColor = System.Drawing.Color.FromArgb(255, 255, 255);
            evrariaGroupBoxSecondarySetup.Name = "evrariaGroupBoxSecondarySetup";
            evrariaGroupBoxSecondarySetup.ShadowColor = System.Drawing.Color.FromArgb(142, 143, 116);
            evrariaGroupBoxSecondarySetup.TabStop = false;
            evrariaGroupBoxSecondarySetup.TextCenterAlign = true;
            // 
            // propertyGridSecondary
            // 
            resources.ApplyResources(propertyGridSecondary, "propertyGridSecondary");
            propertyGridSecondary.Name = "propertyGridSecondary";
            propertyGridSecondary.ToolbarVisible = false;
            propertyGridSecondary.PropertyValueChanged += PropertyGridSecondary_PropertyValueChanged;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(evrariaGroupBoxResults, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // evrariaGroupBoxResults
            // 
            evrariaGroupBoxResults.BorderWidth = 6;
            evrariaGroupBoxResults.Controls.Add(panelResults);
            resources.ApplyResources(evrariaGroupBoxResults, "evrariaGroupBoxResults");
            evrariaGroupBoxResults.DrawInteriorProp = false;
            evrariaGroupBoxResults.FontColor = System.Drawing.Color.Blue;
            evrariaGroupBoxResults.ForeColor = System.Drawing.SystemColors.ControlText;
            evrariaGroupBoxResults.GradientBottomColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxResults.GradientTopColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxResults.InteriorBottomColor = System.Drawing.Color.FromArgb(220, 220, 220);
            evrariaGroupBoxResults.InteriorTopColor = System.Drawing.Color.FromArgb(255, 255, 255);
            evrariaGroupBoxResults.Name = "evrariaGroupBoxResults";
            evrariaGroupBoxResults.ShadowColor = System.Drawing.Color.FromArgb(142, 143, 116);
            evrariaGroupBoxResults.TabStop = false;
            evrariaGroupBoxResults.TextCenterAlign = true;
            // 
            // panelResults
            // 
            panelResults.Controls.Add(propertyGridResults);
            resources.ApplyResources(panelResults, "panelResults");
            panelResults.Name = "panelResults";
            // 
            // propertyGridResults
            // 
            resources.ApplyResources(propertyGridResults, "propertyGridResults");
            propertyGridResults.Name = "propertyGridResults";
            propertyGridResults.ToolbarVisible = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(buttonExecuteCompleteProcess, 0, 0);
            tableLayoutPanel2.Controls.Add(buttonSaveVisualization, 1, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonExecuteCompleteProcess
            // 
            buttonExecuteCompleteProcess.BackColor = System.Drawing.Color.Gold;
            resources.ApplyResources(buttonExecuteCompleteProcess, "buttonExecuteCompleteProcess");
            buttonExecuteCompleteProcess.Name = "buttonExecuteCompleteProcess";
            buttonExecuteCompleteProcess.UseVisualStyleBackColor = false;
            buttonExecuteCompleteProcess.Click += buttonExecuteCompleteProcess_Click;
            // 
            // buttonSaveVisualization
            // 
            buttonSaveVisualization.BackColor = System.Drawing.Color.Gold;
            resources.ApplyResources(buttonSaveVisualization, "buttonSaveVisualization");
            buttonSaveVisualization.Name = "buttonSaveVisualization";
            buttonSaveVisualization.UseVisualStyleBackColor = false;
            buttonSaveVisualization.Click += buttonSaveVisualization_Click;
            // 
            // evrariaGroupBoxSetup
            // 
            evrariaGroupBoxSetup.BorderWidth = 6;
            evrariaGroupBoxSetup.Controls.Add(propertyGridSetup);
            resources.ApplyResources(evrariaGroupBoxSetup, "evrariaGroupBoxSetup");
            evrariaGroupBoxSetup.DrawInteriorProp = false;
            evrariaGroupBoxSetup.FontColor = System.Drawing.Color.Blue;
            evrariaGroupBoxSetup.ForeColor = System.Drawing.SystemColors.ControlText;
            evrariaGroupBoxSetup.GradientBottomColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxSetup.GradientTopColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxSetup.InteriorBottomColor = System.Drawing.Color.FromArgb(220, 220, 220);
            evrariaGroupBoxSetup.InteriorTopColor = System.Drawing.Color.FromArgb(255, 255, 255);
            evrariaGroupBoxSetup.Name = "evrariaGroupBoxSetup";
            evrariaGroupBoxSetup.ShadowColor = System.Drawing.Color.FromArgb(142, 143, 116);
            evrariaGroupBoxSetup.TabStop = false;
            evrariaGroupBoxSetup.TextCenterAlign = true;
            // 
            // propertyGridSetup
            // 
            resources.ApplyResources(propertyGridSetup, "propertyGridSetup");
            propertyGridSetup.Name = "propertyGridSetup";
            propertyGridSetup.ToolbarVisible = false;
            propertyGridSetup.PropertyValueChanged += propertyGridSetup_PropertyValueChanged;
            // 
            // evrariaGroupBoxVisualization
            // 
            evrariaGroupBoxVisualization.BorderWidth = 6;
            evrariaGroupBoxVisualization.Controls.Add(panelVisualization);
            resources.ApplyResources(evrariaGroupBoxVisualization, "evrariaGroupBoxVisualization");
            evrariaGroupBoxVisualization.DrawInteriorProp = false;
            evrariaGroupBoxVisualization.FontColor = System.Drawing.Color.Blue;
            evrariaGroupBoxVisualization.ForeColor = System.Drawing.SystemColors.ControlText;
            evrariaGroupBoxVisualization.GradientBottomColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxVisualization.GradientTopColor = System.Drawing.Color.FromArgb(230, 230, 230);
            evrariaGroupBoxVisualization.InteriorBottomColor = System.Drawing.Color.FromArgb(220, 220, 220);
            evrariaGroupBoxVisualization.InteriorTopColor = System.Drawing.Color.FromArgb(255, 255, 255);
            evrariaGroupBoxVisualization.Name = "evrariaGroupBoxVisualization";
            evrariaGroupBoxVisualization.ShadowColor = System.Drawing.Color.FromArgb(142, 143, 116);
            evrariaGroupBoxVisualization.TabStop = false;
            evrariaGroupBoxVisualization.TextCenterAlign = true;
            // 
            // panelVisualization
            // 
            panelVisualization.Controls.Add(tabControlVisualization);
            resources.ApplyResources(panelVisualization, "panelVisualization");
            panelVisualization.Name = "panelVisualization";
            // 
            // tabControlVisualization
            // 
            resources.ApplyResources(tabControlVisualization, "tabControlVisualization");
            tabControlVisualization.HotTrack = true;
            tabControlVisualization.Name = "tabControlVisualization";
            tabControlVisualization.SelectedIndex = 0;
            // 
            // resultsTabPage
            // 
            resources.ApplyResources(resultsTabPage, "resultsTabPage");
            resultsTabPage.Name = "resultsTabPage";
            resultsTabPage.UseVisualStyleBackColor = true;
            // 
            // AlignmentComponentEditorForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(tableLayoutPanel3);
            MinimizeBox = false;
            Name = "AlignmentComponentEditorForm";
            FormClosing += AlignmentComponentEditorForm_FormClosing;
            Load += AlignmentComponentEditorForm_Load;
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel4.ResumeLayout(false);
            fourWaySplitter1.BottomLeftPanel.ResumeLayout(false);
            fourWaySplitter1.BottomRightPanel.ResumeLayout(false);
            fourWaySplitter1.TopLeftPanel.ResumeLayout(false);
            fourWaySplitter1.TopRightPanel.ResumeLayout(false);
            fourWaySplitter1.ResumeLayout(false);
            evrariaGroupBoxSecondarySetup.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            evrariaGroupBoxResults.ResumeLayout(false);
            panelResults.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            evrariaGroupBoxSetup.ResumeLayout(false);
            evrariaGroupBoxVisualization.ResumeLayout(false);
            panelVisualization.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private FourWaySplitter fourWaySplitter1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button buttonSaveVisualization;
        private System.Windows.Forms.Button buttonExecuteCompleteProcess;
        private System.Windows.Forms.PropertyGrid propertyGridSecondary;
        private EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBoxSecondarySetup;
        private EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBoxResults;
        private System.Windows.Forms.Panel panelResults;
        private EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBoxSetup;
        private System.Windows.Forms.PropertyGrid propertyGridSetup;
        private EVRARIACommon.UIControls.EVRARIAGroupBox evrariaGroupBoxVisualization;
        private System.Windows.Forms.Panel panelVisualization;
        private System.Windows.Forms.PropertyGrid propertyGridResults;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TabControl tabControlVisualization;
        private System.Windows.Forms.TabPage resultsTabPage;
    }
}
