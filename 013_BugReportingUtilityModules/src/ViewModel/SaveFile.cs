using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Threading;
using BugReportingUtilityModules.Model;
using ZenroFen.Model;

namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// Class SaveFile.
    /// Implements the <see cref="BugReportingUtilityModules.ViewModel.ViewModelBase" />
    /// </summary>
    /// <seealso cref="BugReportingUtilityModules.ViewModel.ViewModelBase" />
    public class SaveFile : ViewModelBase
    {
        private const string filterCrashReport = "Crash Report (*.crpt)|*.crpt";
        private const string filterBugReport = "Bug Report (*.brpt)|*.brpt";

        /// <summary>
        /// Saves the report.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="isUnhandledExceptionReport"></param>
        /// <param name="fileMoved"></param>
        /// <param name="saveException"></param>
        /// <returns>bool.</returns>
        public bool SaveReport(Report report, bool isUnhandledExceptionReport, out bool fileMoved, out Exception saveException)
        {
            report.IsSaved = false;
            fileMoved = false;
            saveException = null;
            Exception saveExceptionInsideInvoke = null;
            bool fileMovedInsideInvoke = false;

            this.Invoke(() =>
            {
                SaveFileDialog saveFileDialog = null;
                try
                {
                    report.FileNameToWhichTheReportMayHaveBeenMoved = report.ReportFileName;
                    saveFileDialog = new SaveFileDialog();

                    saveFileDialog.Filter = isUnhandledExceptionReport ? filterCrashReport : filterBugReport;
                    saveFileDialog.FileName = Path.GetFileName(report.ReportFileName);
                    saveFileDialog.OverwritePrompt = false;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        if (report.ReportFileName.ToLower() != saveFileDialog.FileName.ToLower())
                        {
                            // BRU is copying the existing file because the Save As dialog MAY have changed the name of the file.  Saving the report
                            // and then deleting the original in this scenario would result in an extra log entry (in our own log) which would identify
                            // the file that was saved by the user, but would have no counterpart of the file that was deleted after it was saved.  This
                            // would leave a potential erroneous impression that the report was not successfully saved.  Dealing with the possible File
                            // In Use Exception by using a param to the Delete() method also causes a difficult to qualify exception later (sometimes) as
                            // reported by the CheckRemoteFilesAgedOutAndDelete() method when the Dispose() method is called.
                            report.FileNameToWhichTheReportMayHaveBeenMoved = saveFileDialog.FileName;
                            File.Copy(report.ReportFileName, saveFileDialog.FileName, true);
                            fileMovedInsideInvoke = true;
                        }

                        report.IsSaved = true;
                    }
                }
                catch (Exception ex)
                {
                    saveExceptionInsideInvoke = ex;
                }
                finally
                {
                    if (saveFileDialog != null)
                    {
                        saveFileDialog.Dispose();
                    }
                }

                return;
            },
            DispatcherPriority.Normal);

            fileMoved = fileMovedInsideInvoke;
            saveException = saveExceptionInsideInvoke;
            return report.IsSaved;
        }
    }
}
