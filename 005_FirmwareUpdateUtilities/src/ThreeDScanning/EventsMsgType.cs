namespace ThreeDScanning
{
  /// <summary>
  /// Type of a message logged by the scanning controls; the first members are those of
  /// Utilities.Logging.EventsMsgType, in the same order.
  /// </summary>
  public enum EventsMsgType
  {
    Title = 0,
    Info,
    Warning,
    Fatal,
    JobExecution,
    LaserStatus,
    AlarmManager,
    Error,
    EmulatorConfiguration,
    INFO,
    ERR,
    DEBUG,
    Debug,
    MSG_WARNING,
    MSG_CRITICAL_CONTINUABLE_ERROR,
    MSG_CRITICAL_NON_CONTINUABLE_ERROR,
    LogAsDebug,
    Notification,
    Alert,
    Success,
    Asynchronous,
    Synchronous,
    ErrorImage,
    PumpingPowerStatus
  }
}
