/*
 * Per-controller record for RPM-apply mode. Every job uses the files selected in the parent
 * ViewModelFirmwareUpgradeApplyRPM, availability ignores version-based disabling, and the record
 * reports itself as not a firmware upgrade.
 */
namespace FirmwareUpdate.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using FirmwareUpdate.Resources;
    using FirmwareUpdateUtilities;
    using FirmwareUpdateUtilities.Exceptions;

    public class ViewModelFirmwareRecordApplyRPM : ViewModelFirmwareRecord
    {
        public ViewModelFirmwareRecordApplyRPM(ViewModelFirmwareUpgrade parent, string name) : base(parent, name)
        {
            // Intentionally empty.
        }

        public override ViewModelDisableButtonCell InstantiateDisableButtonCell()
        {
            return new ViewModelDisableButtonCellApplyRPM();
        }

        protected override string OperationTypeDescription
        {
            get
            {
                return ResourceSharedControls.OperationTypeApplyRPM;
            }
        }

        protected override string GenerateOperationCancelledMessageFormat
        {
            get
            {
                return ResourceSharedControls.FormatGenerateOperationCancelledMessageApplyRPM;
            }
        }

        /// <summary>
        /// Always returns a single entry that holds a clone of the parent's file set. The clone
        /// shares the parent's dictionaries but keeps its own squelch state.
        /// </summary>
        public override SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> GetFilesToProcess()
        {
            SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> retVal = new SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess>();

            ViewModelFilesToProcess filesToProcess = (this.Parent as ViewModelFirmwareUpgradeApplyRPM).FilesToProcess.Clone();

            // Set the EVRARIA canonical version number to the minimum required. Remember the scanner can potentially be at a higher canonical version number.
            CanonicalVersionNumber cvbToUseOverride = filesToProcess.FileDescriptorsEVRARIA.Count() == 1 ? filesToProcess.EVRARIACanonicalVersionNumberTruncated : null;
            // The key carries the EVRARIA file's truncated version only when exactly one EVRARIA
            // file is selected. With zero or several EVRARIA files, a default
            // ControllerVersionInfo is used as the key.
            ControllerVersionInfo cviToUseAsKey = (null != cvbToUseOverride) ? new ControllerVersionInfo(string.Empty, string.Empty, string.Empty, cvbToUseOverride, false) : new ControllerVersionInfo();

           retVal.Add(cviToUseAsKey, filesToProcess);

            return retVal;
        }

        public override string GetFormatJobEnqueueInfo()
        {
            return ResourceSharedControls.FormatJobEnqueuedInfoApplyRPM;
        }

        public override bool IsUpgradeFirmware => false;

        /// <summary>
        /// Version checks play no part here; only selection, unavailability and the scanner
        /// emulator block applying RPMs.
        /// </summary>
        public override bool IsAvailable
        {
            get
            {
                return this.IsControllerSelectedForUpgrade && !this.IsDisabledByUnavailability && !this.IsScannerEmulator;
            }
        }
    }
}
