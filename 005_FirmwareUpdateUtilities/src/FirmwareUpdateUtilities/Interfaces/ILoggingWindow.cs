using ScanPackHelper;

namespace FirmwareUpdateUtilities.Interfaces
{
  /// <summary>
  /// The host's logging window, as the scanning and firmware controls log to it.
  /// </summary>
  public interface ILoggingWindow
  {
    void Error(string message);

    void LogMsg(string msg, ThreeDScanning.EventsMsgType msgType);

    string ScanPackFailedMessage(SPK_RC rc);
  }
}
