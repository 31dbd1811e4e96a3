using PriraTor.AlignmentObjects.UIControls.Visualizations;

namespace PriraTor.AlignmentObjects.UIControls.Inputs
{
    partial class InputSelectorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputSelectorForm));
            this.listBox = new System.Windows.Forms.ListBox();
            this.buttonCalcel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonClear = new System.Windows.Forms.Button();
            this.imageVisualizationsControl = new PriraTor.AlignmentObjects.UIControls.Visualizations.ImageVisualizationsControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.FormattingEnabled = true;
            this.listBox.Name = "listBox";
            // 
            // buttonCalcel
            // 
            resources.ApplyResources(this.buttonCalcel, "buttonCalcel");
            this.buttonCalcel.BackColor = System.Drawing.Color.Gold;
            this.buttonCalcel.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.buttonCalcel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCalcel.Name = "buttonCalcel";
            this.buttonCalcel.UseVisualStyleBackColor = false;
            this.buttonCalcel.Click += new System.EventHandler(this.buttonCalcel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackColor = System.Drawing.Color.Gold;
            this.buttonOK.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.listBox, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.imageVisualizationsControl, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.buttonClear, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonCalcel, 2, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.BackColor = System.Drawing.Color.Gold;
            this.buttonClear.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.buttonClear.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = false;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // imageVisualizationsControl
            // 
            this.imageVisualizationsControl.BackColor = System.Drawing.Color.White;
            this.imageVisualizationsControl.CrosshairColor = System.Drawing.Color.Red;
            this.imageVisualizationsControl.CrosshairOffsetX = 0F;
            this.imageVisualizationsControl.CrosshairOffsetY = 0F;
            this.imageVisualizationsControl.CrosshairRotation = 0F;
            resources.ApplyResources(this.imageVisualizationsControl, "imageVisualizationsControl");
            this.imageVisualizationsControl.DrawCrosshair = false;
            this.imageVisualizationsControl.Name = "imageVisualizationsControl";
            // 
            // InputSelectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "InputSelectorForm";
            this.Load += new System.EventHandler(this.InputSelectorForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Button buttonCalcel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Button buttonClear;
        private ImageVisualizationsControl imageVisualizationsControl;
    }
}
