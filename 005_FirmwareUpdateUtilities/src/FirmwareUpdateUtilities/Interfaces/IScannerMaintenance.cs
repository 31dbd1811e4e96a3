using System;
using System.Threading;

namespace FirmwareUpdateUtilities.Interfaces
{
  /// <summary>
  /// A host that restores a controller's files itself after a firmware update, reporting as it goes.
  /// </summary>
  public interface IScannerMaintenance
  {
    event EventHandler<ThreeDScanning.EventArgsScannerMaintenanceMessage> ScannerMaintenanceMessageEvent;

    bool RestoreAllScannerFilesAfterFirmwareUpdate(string scannerName, ILoggingWindow loggingWindow, CancellationToken cancellationToken);
  }
}
