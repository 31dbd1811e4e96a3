using System;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UIControls
{
    /// <summary>
    /// Metrics settings of one alignment object: whether its runs are written to the metrics CSV
    /// </summary>
    public class MetricsSettingsForm : Form
    {
        private readonly AlignmentObject _ao;
        private readonly CheckBox chk_SaveMetricsToCSV;

        public MetricsSettingsForm(AlignmentObject ao)
        {
            _ao = ao ?? throw new ArgumentNullException(nameof(ao));

            Text = "Metrics Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 90);

            chk_SaveMetricsToCSV = new CheckBox
            {
                Name = "chk_SaveMetricsToCSV",
                Text = "Save metrics to CSV",
                Checked = _ao.SaveMetricsToCSV,
                Location = new System.Drawing.Point(12, 12),
                Size = new System.Drawing.Size(270, 24)
            };
            Button btn_ok = new Button { Name = "btn_ok", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(96, 50) };
            Button btn_cancel = new Button { Name = "btn_cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(190, 50) };
            btn_ok.Click += (s, e) => _ao.SaveMetricsToCSV = chk_SaveMetricsToCSV.Checked;

            Controls.Add(chk_SaveMetricsToCSV);
            Controls.Add(btn_ok);
            Controls.Add(btn_cancel);
            AcceptButton = btn_ok;
            CancelButton = btn_cancel;
        }
    }
}
