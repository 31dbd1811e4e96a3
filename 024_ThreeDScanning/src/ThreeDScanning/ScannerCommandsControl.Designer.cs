using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ThreeDScanning
{
    public partial class ScannerCommandsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private GroupBox groupBoxCommands;
        private TableLayoutPanel tableLayoutPanel1;
        private Button buttonStop;
        private Button buttonPause;
        private Button buttonStart;
        private GroupBox groupBoxMonitorWOLock;
        private Button buttonStartMonitor;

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
            this.groupBoxCommands = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonPause = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.groupBoxMonitorWOLock = new System.Windows.Forms.GroupBox();
            this.buttonStartMonitor = new System.Windows.Forms.Button();
            this.groupBoxCommands.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxMonitorWOLock.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCommands
            // 
            this.groupBoxCommands.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxCommands.Location = new System.Drawing.Point(3, 3);
            this.groupBoxCommands.Name = "groupBoxCommands";
            this.groupBoxCommands.Size = new System.Drawing.Size(349, 85);
            this.groupBoxCommands.TabIndex = 0;
            this.groupBoxCommands.TabStop = false;
            this.groupBoxCommands.Text = "Embedded Jobs Commands";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.buttonStop, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonPause, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonStart, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 26);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(343, 56);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // buttonStop
            // 
            this.buttonStop.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonStop.BackColor = System.Drawing.Color.Gold;
            this.buttonStop.Location = new System.Drawing.Point(231, 6);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(109, 44);
            this.buttonStop.TabIndex = 3;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = false;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonPause
            // 
            this.buttonPause.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonPause.BackColor = System.Drawing.Color.Gold;
            this.buttonPause.Location = new System.Drawing.Point(117, 6);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(108, 44);
            this.buttonPause.TabIndex = 2;
            this.buttonPause.Text = "Pause";
            this.buttonPause.UseVisualStyleBackColor = false;
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonStart.BackColor = System.Drawing.Color.Gold;
            this.buttonStart.Location = new System.Drawing.Point(3, 6);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(108, 44);
            this.buttonStart.TabIndex = 1;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // groupBoxMonitorWOLock
            // 
            this.groupBoxMonitorWOLock.Controls.Add(this.buttonStartMonitor);
            this.groupBoxMonitorWOLock.Location = new System.Drawing.Point(3, 94);
            this.groupBoxMonitorWOLock.Name = "groupBoxMonitorWOLock";
            this.groupBoxMonitorWOLock.Size = new System.Drawing.Size(349, 71);
            this.groupBoxMonitorWOLock.TabIndex = 1;
            this.groupBoxMonitorWOLock.TabStop = false;
            this.groupBoxMonitorWOLock.Text = "Monitor w/o Lock";
            // 
            // buttonStartMonitor
            // 
            this.buttonStartMonitor.BackColor = System.Drawing.Color.Gold;
            this.buttonStartMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonStartMonitor.Location = new System.Drawing.Point(3, 26);
            this.buttonStartMonitor.Name = "buttonStartMonitor";
            this.buttonStartMonitor.Size = new System.Drawing.Size(343, 42);
            this.buttonStartMonitor.TabIndex = 0;
            this.buttonStartMonitor.Text = "Start";
            this.buttonStartMonitor.UseVisualStyleBackColor = false;
            this.buttonStartMonitor.Click += new System.EventHandler(this.buttonStartMonitor_Click);
            // 
            // ScannerCommandsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBoxMonitorWOLock);
            this.Controls.Add(this.groupBoxCommands);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ScannerCommandsControl";
            this.Size = new System.Drawing.Size(357, 171);
            this.groupBoxCommands.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBoxMonitorWOLock.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
