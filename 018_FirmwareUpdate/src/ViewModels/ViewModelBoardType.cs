/*
 * Holds the settings for one board type: folder, display name, part, a required file-name
 * substring and an optional minimum firmware version. The setters for the two estimated durations
 * clamp them to fixed minimums and derive the matching timeouts. The minimum version text is
 * parsed into a CanonicalVersionNumber whenever it is set, and IsVersionAcceptable compares the
 * version embedded in a file's name against it.
 */
using FirmwareUpdate.Exceptions;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Exceptions;
using FirmwareUpdateUtilities.ViewModels;
using System;
using System.IO;

namespace FirmwareUpdate.ViewModels
{
    [Serializable]
    public class ViewModelBoardType : ViewModelBase
    {
        private string boardType;
        private string softwareFolder;
        private string displayName;
        private string part;
        private string evraRiaFileNameMustContain;
        private string minimumVersion;

        /// <summary>
        /// Set to true through Part; assigning Part never clears it.
        /// </summary>
        private bool isAlteraBoardType;

        private const int estimatedTimeMinutesUpgradeFirmwareMinimum = 10;
        private const int estimatedTimeMinutesApplyRPMMinimum = 3;

        // This factor is small because the programming time seldom exceeds the expected time
        private double EXTRA_TIMEOUT_FACTOR_PAST_EXPECTED_TIME = 1.25;
        private int timeoutMinutesEVRARIA;
        private int timeoutMinutesRPM;

        private int estimatedTimeMinutesUpgradeFirmware;
        private int estimatedTimeMinutesApplyRPM;
        private CanonicalVersionNumber minimumVersionCanonical;

        /// <summary>
        /// The defaults are 20 and 5 minutes, so a default instance has timeouts of 25 and 6
        /// minutes.
        /// </summary>
        public ViewModelBoardType() : this(string.Empty, string.Empty, string.Empty,
            20, 5, string.Empty, string.Empty)
        {

        }

        public ViewModelBoardType(string boardType, string softwareFolder, string displayName,
            int estimatedTimeMinutesUpgradeFirmware, int estimatedTimeMinutesApplyRPM, string evraRiaFileNameMustContain, string minimumVersion)
        {
            this.boardType = boardType;
            this.displayName = displayName;
            this.softwareFolder = softwareFolder;
            this.evraRiaFileNameMustContain = evraRiaFileNameMustContain;
            this.minimumVersion = minimumVersion;

            // These go through the setters so the minimums and timeouts apply. A setter ignores a
            // value equal to the current one, and the fields start at 0, so passing 0 leaves both
            // the estimate and its timeout at 0.
            EstimatedTimeMinutesUpgradeFirmware = estimatedTimeMinutesUpgradeFirmware;
            EstimatedTimeMinutesApplyRPM = estimatedTimeMinutesApplyRPM;

            if (!string.IsNullOrEmpty(minimumVersion))
            {
                SetControlMinimumVersionCanonical();
            }
        }

        /// <summary>
        /// Parses minimumVersion with the same arguments IsVersionAcceptable uses for file names,
        /// so both sides are built alike. Invalid text is rethrown as ExceptionNoVersionNumber
        /// naming the part, and empty text leaves any earlier parsed value in place.
        /// </summary>
        private void SetControlMinimumVersionCanonical()
        {
            if (!string.IsNullOrEmpty(minimumVersion))
            {
                try
                {
                    minimumVersionCanonical = new CanonicalVersionNumber(false, minimumVersion, 2);
                }
                catch (ExceptionInvalidVersionNumber eive)
                {
                    throw new ExceptionNoVersionNumber(string.Format(Resources.ResourceSharedControls.FormatMinimumVersionIsNotValid, part, minimumVersion), eive);
                }
            }
        }

        public string BoardType { get { return boardType; } set { if (boardType != value) { boardType = value; } } }
        public string SoftwareFolder { get { return softwareFolder; } set { if (softwareFolder != value) { softwareFolder = value; } } }
        public string Part
        {
            get { return part; }
            set
            {
                if (part != value)
                {
                    part = value;
                    // The match ignores case, so "alterapartnumber" also sets the flag.
                    if (string.Compare(part, "AlteraPartNumber", true) == 0)
                    {
                        IsAlteraBoardType = true;
                    }
                }
            }
        }
        public string DisplayName { get { return displayName; } set { if (displayName != value) { displayName = value; } } }
        public int EstimatedTimeMinutesUpgradeFirmware { get { return estimatedTimeMinutesUpgradeFirmware; } 
            set { 
                if (estimatedTimeMinutesUpgradeFirmware != value) { 
                    // Example: 8 is raised to 10, then 10 × 1.25 = 12.5, and adding 0.5 before the
                    // truncating cast gives 13 minutes, so halves round up.
                    estimatedTimeMinutesUpgradeFirmware = CheckForMinimumValue(value, estimatedTimeMinutesUpgradeFirmwareMinimum);
                    timeoutMinutesEVRARIA = (int)(0.5 + estimatedTimeMinutesUpgradeFirmware * EXTRA_TIMEOUT_FACTOR_PAST_EXPECTED_TIME);
                } 
            } 
        }
        public int EstimatedTimeMinutesApplyRPM { get { return estimatedTimeMinutesApplyRPM; } 
            set {
                if (estimatedTimeMinutesApplyRPM != value)
                {
                    // Same rule with a 3-minute floor: 7 gives 7 × 1.25 + 0.5 = 9.25, so 9
                    // minutes.
                    estimatedTimeMinutesApplyRPM = CheckForMinimumValue(value, estimatedTimeMinutesApplyRPMMinimum);
                    timeoutMinutesRPM = (int)(0.5 + estimatedTimeMinutesApplyRPM * EXTRA_TIMEOUT_FACTOR_PAST_EXPECTED_TIME);
                }
            } 
        }
        private int CheckForMinimumValue(int itemToCheck, int minimum) { if (itemToCheck < minimum) { itemToCheck = minimum; } return itemToCheck; }
        /// <summary>
        /// A timeout set here directly is overwritten the next time the matching estimate changes.
        /// </summary>
        public int TimeoutMinutesEVRARIA { get { return timeoutMinutesEVRARIA; } set { if (timeoutMinutesEVRARIA != value) { timeoutMinutesEVRARIA = value; } } }
        public int TimeoutMinutesRPM { get { return timeoutMinutesRPM; } set { if (timeoutMinutesRPM != value) { timeoutMinutesRPM = value; } } }
        public string EVRARIAFileNameMustContain { get { return evraRiaFileNameMustContain; } set { if (evraRiaFileNameMustContain != value) { evraRiaFileNameMustContain = value; } } }
        /// <summary>
        /// Parsing runs on every change, so an invalid version throws from this setter after
        /// minimumVersion has already been updated.
        /// </summary>
        public string MinimumVersion { get { return minimumVersion; } set { if (minimumVersion != value) { minimumVersion = value; SetControlMinimumVersionCanonical(); } } }

        /// <summary>
        /// Returns true with fileVersionNumberCanonical left null when no minimum is set. Otherwise
        /// it parses only the file's Name, not its folder, and accepts the file when its version is
        /// at or above the minimum. The test is on the minimumVersion text, not the parsed value,
        /// so clearing the text turns the check off even though an old parsed minimum remains.
        /// </summary>
        public bool IsVersionAcceptable(FileInfo fileInfo, out CanonicalVersionNumber fileVersionNumberCanonical)
        {
            fileVersionNumberCanonical = null;
            if (string.IsNullOrEmpty(minimumVersion))
            {
                // If there's no minimumVersion, accept the file no matter what. 
                return true;
            }
            try
            {
                fileVersionNumberCanonical = new CanonicalVersionNumber(false, fileInfo.Name, 2);
                return fileVersionNumberCanonical >= minimumVersionCanonical;
            }
            catch (ExceptionInvalidVersionNumber eive)
            {
                // A name without a readable version throws here instead of returning false.
                throw new ExceptionNoVersionNumber(string.Format(Resources.ResourceSharedControls.FormatEVRARIAFileHasNoEmbeddedVersionNumber, Part, fileInfo.FullName), eive);
            }
        }

        public bool IsAlteraBoardType { get { return isAlteraBoardType; } set { if (value != isAlteraBoardType) { isAlteraBoardType = value; } } }
    }
}
