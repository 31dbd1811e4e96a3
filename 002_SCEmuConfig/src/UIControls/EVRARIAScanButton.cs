/*
 * A flat button that is gold with black text while enabled and light gray while disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SCEmuConfig.UIControls
{
    public class EVRARIAScanButton : Button
    {
        private IContainer components = null;

        public EVRARIAScanButton()
            : base()
        {
            InitializeComponent();

            FlatStyle = FlatStyle.Flat;

            BackColor = Color.Gold;
            ForeColor = Color.Black;
            AutoSize = true;
        }

        /// <summary>
        /// The base call runs first, so EnabledChanged handlers still see the previous colour. The
        /// colour is recomputed on every change.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            BackColor = Enabled ? Color.Gold : Color.LightGray;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The components container exists only so Dispose has something to release.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
