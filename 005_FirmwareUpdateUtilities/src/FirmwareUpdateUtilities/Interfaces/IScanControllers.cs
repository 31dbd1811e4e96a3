namespace FirmwareUpdateUtilities.Interfaces
{
  /// <summary>
  /// What the firmware upgrade asks of the host's scan controller list.
  /// </summary>
  public interface IScanControllers
  {
    void StartStopEvrariaLaserDiscoveryMonitor(bool start);

    void BackupAllScannerFiles(string scannerName, ILoggingWindow loggingWindow);

    bool RestoreAllScannerFiles(string scannerName, ILoggingWindow loggingWindow);

    void DisconnectAndClose(string scannerName);

    void ScannerHasBeenUnlocked();

    void InformUpgradableVersionNumber(CanonicalVersionNumber versionNumberCurrentConnected, CanonicalVersionNumber versionNumberMaximumAvailable, string scannerName);
  }
}
