/*
 * Per-controller record for firmware upgrade mode. GetFilesToProcess turns the selected map entry
 * into a job list keyed by version, and puts the hinge version in first for Altera boards that
 * must pass through it. SquelchUpgrades decides for each job whether the EVRARIA files are
 * suppressed, or whether the step is a full downgrade to the same EVRARIA version. Availability
 * here also depends on version-based disabling.
 */
namespace FirmwareUpdate.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using FirmwareUpdate.Exceptions;
    using FirmwareUpdate.Resources;
    using FirmwareUpdateUtilities;

    public class ViewModelFirmwareRecordUpgradeFirmware : ViewModelFirmwareRecord
    {
        /// <summary>
        /// Altera boards below this version get it as an extra step before any later target. It is
        /// built once in the static constructor.
        /// </summary>
        private static ControllerVersionInfo hingeVersion;

        static ViewModelFirmwareRecordUpgradeFirmware()
        {
            hingeVersion = new ControllerVersionInfo(string.Empty, string.Empty, string.Empty, "3.4", false);
        }

        public ViewModelFirmwareRecordUpgradeFirmware(ViewModelFirmwareUpgrade parent, string name) : base(parent, name)
        {
            // Intentionally empty.
        }

        public override ViewModelDisableButtonCell InstantiateDisableButtonCell()
        {
            return new ViewModelDisableButtonCellUpgradeFirmware();
        }

        /// <summary>
        /// Returns the jobs keyed by target version. Example: an Altera board at 3.2 with 4.0
        /// selected yields entries for 3.4 and 4.0; with 3.3 selected, or on another board type,
        /// only the selected entry is returned. ExceptionHingeVersionNotPresent is rethrown. Any
        /// other exception is traced, and the entries added so far, possibly none, are returned.
        /// </summary>
        public override SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> GetFilesToProcess()
        {
            SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess> retVal = new SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess>();

            try
            {
                // The Linux system infrastructure entry supplies the current version that is
                // compared against hingeVersion.
                ControllerVersionInfo currentControllerVersionInfo = this.ControllerVersionInfo.FirstOrDefault(x => x.IsLinuxSystemInfrastructure);
                ViewModelFilesToProcess hingeVersionFilesToProcess = null;

                // For Altera boards, if we are currently on a version below hingeVersion then put hingeVersion in first and then...
                if ((this.BoardType?.IsAlteraBoardType ?? false) &&
                    currentControllerVersionInfo < hingeVersion)
                {
                    // ... if SelectedMapRecord is higher than hingeVersion then...
                    if (SelectedMapRecord.Key > hingeVersion)
                    {
                        // ... we need to inject hingeVersion before the SelectedMapRecord.

                        if (!this.MapVersionsFiles.TryGetValue(hingeVersion, out hingeVersionFilesToProcess))
                        {
                            throw new ExceptionHingeVersionNotPresent();
                        }

                        // Each entry is a clone, so a squelch decided later for one job does not
                        // set the flag on the map's own file set.
                        retVal.Add(hingeVersion, hingeVersionFilesToProcess.Clone());
                    }
                }

                retVal.Add(SelectedMapRecord.Key, SelectedMapRecord.Value.Clone());
            }
            catch (ExceptionHingeVersionNotPresent)
            {
                throw;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception caught: " + ex.Message);
            }

            return retVal;
        }

        /// <summary>
        /// Picks the enqueue message by overall direction; a change that is neither an upgrade nor
        /// a downgrade is treated as patching.
        /// </summary>
        public override string GetFormatJobEnqueueInfo()
        {
            string result = string.Empty;

            if (this.IsOverallUpgrade)
            {
                result = ResourceSharedControls.FormatJobEnqueuedInfoUpgradeFirmware;
            }
            else if (this.IsOverallDowngrade)
            {
                result = ResourceSharedControls.FormatJobEnqueuedInfoDowngradeFirmware;
            }
            else
            {
                result = ResourceSharedControls.FormatJobEnqueuedInfoPatchingFirmware;
            }

            return result;
        }

        protected override string OperationTypeDescription
        {  
            get
            {
                return ResourceSharedControls.OperationTypeUpgrade;
            }
        }

        protected override string GenerateOperationCancelledMessageFormat
        { 
            get
            {
                return ResourceSharedControls.FormatGenerateOperationCancelledMessageUpgrade;
            }
        }

        public override bool IsDisableableByVersion => true;

        public override bool IsUpgradeFirmware => true;

        /// <summary>
        /// Compares the job's version with CurrentVersion, reduced through
        /// CanonicalVersionNumber(..., 2).Truncated. If the job's version is above it, the EVRARIA
        /// files are squelched when they match the scanner's reported version. Otherwise the job is
        /// flagged as a full downgrade to the same EVRARIA version when the EVRARIA version equals
        /// the scanner's. The file set passed in is changed and returned, not copied.
        /// </summary>
        protected override ViewModelFilesToProcess SquelchUpgrades(KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> version, out bool isFullDowngradeSameEVRARIAFileVersion)
        {
            bool isOutOfRangeForEVRARIA = new ControllerVersionInfo(string.Empty, string.Empty, string.Empty, new CanonicalVersionNumber(false, this.CurrentVersion, 2).Truncated, false) < version.Key;

            isFullDowngradeSameEVRARIAFileVersion = false;
            ViewModelFilesToProcess filesToProcess = version.Value;

            // Reading EVRARIACanonicalVersionNumberTruncated throws if the set holds no EVRARIA
            // file; the && keeps that read to the in-range case.
            if (!isOutOfRangeForEVRARIA && filesToProcess.EVRARIACanonicalVersionNumberTruncated == this.ScannerReportedVersionNumberCanonical)
            {
                isFullDowngradeSameEVRARIAFileVersion = true;
            }

            if (isOutOfRangeForEVRARIA)
            {
                filesToProcess.DetermineSquelchEVRARIAFiles(this.ScannerReportedVersionNumberCanonical);
            }

            return filesToProcess;
        }

        /// <summary>
        /// Beyond the checks used in RPM-apply mode, the record is also blocked when it is disabled
        /// by version or its version is too low.
        /// </summary>
        public override bool IsAvailable
        {
            get
            {
                return this.IsControllerSelectedForUpgrade && !this.IsDisabledByVersion && !this.IsDisabledByVersionTooLow && !this.IsDisabledByUnavailability && !this.IsScannerEmulator;
            }
        }
    }
}
