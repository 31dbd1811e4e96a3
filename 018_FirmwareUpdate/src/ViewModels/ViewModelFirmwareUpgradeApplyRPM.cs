/*
 * Dialog view model for RPM-apply mode. Construction opens a file picker and throws
 * ExceptionUserCancelledOperation if nothing is chosen. The chosen files become FilesToProcess,
 * built with the RPM-apply flag, so more than one EVRARIA file is rejected. A subscription to the
 * file set's DisplayableDescription notification keeps the dialog title listing the files, and
 * every record created here works on these files.
 */
namespace FirmwareUpdate.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using FirmwareUpdate.Exceptions;
    using FirmwareUpdate.Resources;
    using FirmwareUpdateUtilities;
    using System.IO;

    public class ViewModelFirmwareUpgradeApplyRPM : ViewModelFirmwareUpgrade
    {
        public ViewModelFirmwareUpgradeApplyRPM(FirmwareUpgradeManager parent, bool startPollingThread) : base(parent, false /* No show engineering check box */, false /* No filter by product line */, startPollingThread)
        {
            // The picker runs before localization and polling so that the title can include the
            // file names. A validation exception from the file set propagates out of this
            // constructor.
            this.FilesToProcess = this.ShowFilePicker();

            if (null == this.FilesToProcess)
            {
                throw new ExceptionUserCancelledOperation();
            }
            else
            {
                this.FilesToProcess.PropertyChanged += this.FilesToProcess_PropertyChanged;

                this.LocalizeText();

                if (startPollingThread)
                {
                    this.StartPollingThread();
                }
            }
        }

        /// <summary>
        /// AddFilePath on the file set raises this notification, so files added later also appear
        /// in the title.
        /// </summary>
        private void FilesToProcess_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ViewModelFilesToProcess.DisplayableDescriptionFieldName.Equals(e.PropertyName))
            {
                this.SetDialogTitle();
            }
        }

        /// <summary>
        /// Uses the truncated full listing, and leaves the previous title unchanged when there are
        /// no files to list.
        /// </summary>
        private void SetDialogTitle()
        {
            string stringToInsert = this.FilesToProcess?.DisplayableDescription();
            if (!string.IsNullOrEmpty(stringToInsert))
            {
                this.DialogTitle = string.Format(ResourceSharedControls.FormatApplyRPM, stringToInsert);
            }
        }

        public override void LocalizeText()
        {
            this.SetDialogTitle();
            this.ButtonExitText = ResourceSharedControls.ExitApplyRPMMode;
            this.ButtonUpgradeAllText = ResourceSharedControls.ApplyAll;

            base.LocalizeText();
        }

        public override void SetInstructions(ViewModelFirmwareRecord record)
        {
            // Falls back to 5 minutes when the record has no board type; a null record clears the
            // instructions.
            this.Instructions = null != record ? string.Format(ResourceSharedControls.FormatInstructionsInitialApplyRPM, record.BoardType?.EstimatedTimeMinutesApplyRPM ?? 5) : string.Empty;
        }

        private ViewModelFilesToProcess ShowFilePicker()
        {
            ViewModelFilesToProcess retVal = null;

            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Multiselect = true;
                openFileDialog.InitialDirectory = InitialDirectoryControllerUpgrades;
                openFileDialog.Filter = "RPM files (*.rpm)|*.rpm|EVRARIA Files (*.evraria)|*.evraria|Upgrade Files (*.rpm;*.evraria)|*.rpm;*.evraria";
                // FilterIndex is one-based, so the RPM-only filter is selected first.
                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // SafeFileNames holds names without directories, so the directory of the first
                    // selected file, with a trailing separator, is passed as the shared path. The
                    // final true turns on the RPM-apply rules.
                    string path = Path.GetDirectoryName(openFileDialog.FileName) + "\\";
                    retVal = new ViewModelFilesToProcess(this.LoggingWindow, path, openFileDialog.SafeFileNames, true);
                }
            }

            return retVal;
        }

        private ViewModelFilesToProcess filesToProcess;

        public ViewModelFilesToProcess FilesToProcess
        {
            get
            {
                return this.filesToProcess;
            }
            private set
            {
                if (filesToProcess != value)
                {
                    this.filesToProcess = value;
                    this.OnPropertyChanged("FilesToProcess");
                }
            }
        }

        public override ViewModelFirmwareRecord InstantiateRecord(ViewModelFirmwareUpgrade parent, string name)
        {
            return new ViewModelFirmwareRecordApplyRPM(parent, name);
        }
    }
}
