/*
 * A small fixed dialog with the title "Machine Vision" that shows a localized loading message. It
 * is centered on its parent and hidden from the taskbar. ControlBox is off, so the user gets no
 * close button and code must close it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI
{
    internal class CogexIpcWaitingForm : Form
    {
        private IContainer components;

        internal CogexIpcWaitingForm()
        {
            InitializeComponent();
        }

        private void CogexIpcWaitingForm_Load(object sender, EventArgs e)
        {
            // A new label is built on every Load and docked to fill the 284x41 client area, with
            // the resource text centered.
            Label label = new Label();
            label.AutoSize = false;
            label.Text = Resources.CognexUiLoading;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Fill;
            label.Font = new Font("Segoe UI", 12f, FontStyle.Regular);
            Controls.Add(label);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 41);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "CogexIpcWaitingForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Machine Vision";
            Load += new EventHandler(CogexIpcWaitingForm_Load);
            ResumeLayout(false);
        }
    }
}
