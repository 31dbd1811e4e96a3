/*
 * Lets the user pick one or more files to attach to a report through a multi-select open-file
 * dialog. The dialog runs inside the base class Invoke at Normal dispatcher priority, and the
 * chosen paths are carried out through a captured local. On cancel or on an exception the result
 * is null; an exception is also logged and shown to the user.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using ZenroFen.Model;
using NLog;
using MessageBox = System.Windows.MessageBox;

namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// 
    /// </summary>
    /// <seealso cref="BugReportingUtilityModules.ViewModel.ViewModelBase" />
    public class AddAttachmentViewModel : ViewModelBase
    {
        /// <summary>
        /// The log
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private ReportViewModel parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddAttachmentViewModel" /> class.
        /// </summary>
        /// <param name="parent"></param>
        public AddAttachmentViewModel(ReportViewModel parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Adds the attachment.
        /// </summary>
        /// <param name="window"></param>
        /// <returns>System.String.</returns>
        public string[] AddAttachment(Window window)
        {
            // Stays null unless the user confirms the dialog, so callers must treat null as
            // "nothing selected".
            string[] rv = null;

            this.Invoke(() =>
            {
                try
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    // Multiselect lets FileNames hold every chosen path, so one call can add
                    // several attachments.
                    openFileDialog.Multiselect = true;
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        rv = openFileDialog.FileNames;
                    }
                }
                catch (Exception ex)
                {
                    string msg = "Exception caught while adding attachment: ";
                    // The full exception description goes to the log, while the message box shows
                    // only the short prefix and ex.Message, owned by the given window.
                    logger.Error(ex.ConstructExceptionDescription(msg, true));
                    MessageBox.Show(window, msg + ex.Message, "Exception caught!", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return;
            },
            DispatcherPriority.Normal);

            return rv;
        }
    }
}
