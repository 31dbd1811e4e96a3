namespace FirmwareUpdateUtilities.Interfaces
{
  public interface ILoggingWindowsConfigurationSet
  {
    LoggingWindowsConfigurationSet LoggingWindowsConfigurationSet { get; }
  }
}
