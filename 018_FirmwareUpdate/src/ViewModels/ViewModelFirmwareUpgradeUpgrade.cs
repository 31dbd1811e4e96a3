/*
 * Dialog view model for firmware upgrade mode, with the engineering check box and product-line
 * filtering turned on. It either starts the polling thread or, without polling, builds one record
 * at once from the parent's version info. It looks up version maps by board part number and
 * decides whether the engineering column applies to a record. It also writes instructions that
 * explain when a record is blocked because its version is too low.
 */
namespace FirmwareUpdate.ViewModels
{
    using FirmwareUpdateUtilities;
    using System.Linq;
    using FirmwareUpdate;
    using FirmwareUpdate.Resources;

    public class ViewModelFirmwareUpgradeUpgrade : ViewModelFirmwareUpgrade
    {
        // The next constructor is generally called off-of the UI thread.
        // Which is fine because most of the heavy lifting and work will occur in the polling thread.
        public ViewModelFirmwareUpgradeUpgrade(FirmwareUpgradeManager parent, bool startPollingThread) : this(parent, startPollingThread, string.Empty, null, 0)
        {
            // Intentionally empty.
        }
        
        /// <summary>
        /// Without polling, one record named scannerName is created and its versions are fetched
        /// synchronously through the parent, using the given sdh and ScanPackLock.
        /// </summary>
        public ViewModelFirmwareUpgradeUpgrade(FirmwareUpgradeManager parent, bool startPollingThread, string scannerName, ViewModelBoardType boardType, uint sdh) : base(parent, true /* Show engineering check box */, true /* Filter by product line */, startPollingThread)
        {
            if (startPollingThread)
            {
                this.StartPollingThread();
            }
            else
            {
                ViewModelFirmwareRecord record = this.InstantiateRecord(this, scannerName);
                var versions = parent.GetVersionInfo(record, sdh, ScanPackLock, true);
                this.SetVersionsAndAddToControllerCollection(record, sdh, versions);
            }
        }

        public override void LocalizeText()
        {
            this.DialogTitle = ResourceSharedControls.FirmwareUpgrade;
            this.ButtonExitText = ResourceSharedControls.ExitUpgradeMode;
            this.ButtonUpgradeAllText = ResourceSharedControls.UpgradeAll;

            base.LocalizeText();
        }

        public override ViewModelFirmwareRecord InstantiateRecord(ViewModelFirmwareUpgrade parent, string name)
        {
            return new ViewModelFirmwareRecordUpgradeFirmware(parent, name);
        }

        /// <summary>
        /// Returns null for a null or empty part number, or for one not found in MapPool, so
        /// callers must handle a null result.
        /// </summary>
        public override VersionFilesMap GetMapVersionsFiles(string partNumber)
        {
            if (string.IsNullOrEmpty(partNumber))
            {
                return null;
            }

            if (!this.MapPool.TryGetValue(partNumber, out VersionFilesMap value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// True only when the record is enabled and some map entry at or above its last available
        /// version has an engineering file. Example: last available version 4.0 and map keys 3.4
        /// and 4.1, with engineering files only under 4.1, gives true. A version that makes
        /// ControllerVersionInfo throw ExceptionInvalidVersionNumber gives false.
        /// </summary>
        protected override bool GetDisplayColumnEngineeringVersionSelected(ViewModelFirmwareRecord dr)
        {
            bool result = false;

            if (!dr.IsDisabledByVersion && !dr.IsDisabledByUnavailability)
            {
                VersionFilesMap vfm = this.GetMapVersionsFiles(dr.BoardType?.Part);
                if (null != vfm)
                {
                    // The last entry of AvailableVersions is used; an empty list gives index -1
                    // and the result stays false.
                    int selectedAvailableVersionIndex = dr.AvailableVersions.Count - 1;
                    if (selectedAvailableVersionIndex >= 0)
                    {
                        string availableVersion = dr.AvailableVersions[selectedAvailableVersionIndex];

                        try
                        {
                            ControllerVersionInfo availableVersionCVI = new ControllerVersionInfo(string.Empty, string.Empty, string.Empty, availableVersion, false);

                            foreach (var keyValuePair in vfm)
                            {
                                // Note the >= greater than or equal to test.
                                if (keyValuePair.Key >= availableVersionCVI)
                                {
                                    if (keyValuePair.Value.IsEngineeringPresent)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (FirmwareUpdateUtilities.Exceptions.ExceptionInvalidVersionNumber)
                        {
                            // Intentionally empty: Need to wait for updated information from the controller.
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A null record leaves Instructions as they were. A record whose version is too low gets a
        /// message naming MinimumUpgradableVersion, plus the controller name when it has one.
        /// Otherwise the time estimate falls back to 20 minutes when the record has no board type.
        /// </summary>
        public override void SetInstructions(ViewModelFirmwareRecord record)
        {
            if (null != record)
            {
                this.Instructions = record.IsDisabledByVersionTooLow ?
                    (string.IsNullOrEmpty(record.Name) ? string.Format(ResourceSharedControls.FormatInstructionsUpgradeFirmwareRecordDisabledByVersionTooLowNoControllerName, ViewModelFirmwareRecord.MinimumUpgradableVersion.VersionCanonical)
                                                       : string.Format(ResourceSharedControls.FormatInstructionsUpgradeFirmwareRecordDisabledByVersionTooLowWithControllerName, ViewModelFirmwareRecord.MinimumUpgradableVersion.VersionCanonical, record.Name)) :
                    string.Format(ResourceSharedControls.FormatInstructionsInitialUpgradeFirmware, record.BoardType?.EstimatedTimeMinutesUpgradeFirmware ?? 20);
            }
        }
    }
}
