/*
 * Modal dialog that gathers an export folder, a name and a file type, and closes with OK only when
 * all three are filled in. The constructor sets the defaults: a folder built from the accessible
 * folder and a resource suffix, a name made of a resource title plus the current time, and the
 * first file type. After the dialog returns, callers read ExportPath, ExportName and FileType; the
 * first two trim the text box contents.
 */
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.EVRARIACommon.Localization;
using PriraTor.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.ImageDatabase
{
    public partial class ExportDatabaseForm : Form
    {
        public ExportDatabaseForm()
        {
            // Registration runs before InitializeComponent, and the culture update runs after it,
            // so the update finds the controls already created.
            ResourceLib.RegisterLocalizableForm(this);
            InitializeComponent();
            ResourceLib.UpdateCulture(AppCulture.UICulture, this);

            txtPath.Text = DefaultExportRoot();
            txtName.Text = MakeDefaultName();
            cboFiletype.SelectedIndex = 0;
        }

        public string ExportPath => (txtPath.Text ?? "").Trim();
        public string ExportName => (txtName.Text ?? "").Trim();
        /// <summary>
        /// Falls back to "bmp" when nothing is selected or when the selected item is not a string.
        /// </summary>
        public string FileType => cboFiletype.SelectedItem as string ?? "bmp";

        private static string DefaultExportRoot()
        {
            return $"{HelperMethods.GetAccessibleFolder()}{Resources.AODatabase_dbExportsFolder}";
        }

        private static string MakeDefaultName()
        {
            // The timestamp format comes from resources and is applied with the invariant culture,
            // so the default name does not change with the user's locale.
            return $"{Resources.AODatabase_dbExportTitle}" +
                   DateTime.Now.ToString(Resources.AODatabase_dateTimeNow_y_m, CultureInfo.InvariantCulture);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                fbd.Description = Resources.AODatabase_chooseExportFolder;
                try
                {
                    // The current path is preselected only if it exists; any exception from the
                    // check is ignored and the dialog opens at its default location.
                    if (Directory.Exists(ExportPath))
                        fbd.SelectedPath = ExportPath;
                }
                catch { }

                // A cancelled dialog or a blank selection leaves the path text unchanged.
                if (fbd.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                    txtPath.Text = fbd.SelectedPath;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // All three inputs must be present; otherwise a warning is shown, DialogResult stays
            // unset, and the form remains open.
            if (string.IsNullOrWhiteSpace(ExportPath) ||
                string.IsNullOrWhiteSpace(ExportName) ||
                cboFiletype.SelectedIndex < 0)
            {
                MessageBox.Show(this,
                    Resources.AODatabase_fillExportFields,
                    Resources.AODatabase_dbExportTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
