/*
 * Holds the current role's permission flags. They are set once by the constructor and are
 * read-only afterwards, and ScannerCommandsControl reads the start, pause and stop flags to enable
 * its buttons.
 */
namespace ThreeDScanning
{
    public class SecurityAtCurrentRole
    {
        public bool IsLockUnlockScannerEnabled { get; private set; }

        public bool IsStartSavedJobsEnabled { get; private set; }

        public bool IsPauseSavedJobsEnabled { get; private set; }

        public bool IsStopRemoveSavedJobsEnabled { get; private set; }

        /// <summary>
        /// Mind the order: lock/unlock is the last argument, although it is declared first above.
        /// </summary>
        public SecurityAtCurrentRole(bool isStartSavedJobsEnabled, bool isPauseSavedJobsEnabled, bool isStopRemoveSavedJobsEnabled, bool isLockUnlockScannerEnabled)
        {
            IsStartSavedJobsEnabled = isStartSavedJobsEnabled;
            IsPauseSavedJobsEnabled = isPauseSavedJobsEnabled;
            IsStopRemoveSavedJobsEnabled = isStopRemoveSavedJobsEnabled;
            IsLockUnlockScannerEnabled = isLockUnlockScannerEnabled;
        }
    }
}
