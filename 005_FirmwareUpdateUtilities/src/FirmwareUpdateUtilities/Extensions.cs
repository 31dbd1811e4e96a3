/*
 * Small helpers: one type runs a supplied action when disposed, so a using block can end with that
 * action, and the others bundle timestamp and controller-name display settings for the logging
 * window, the firmware status window and the error dialog.
 */
using System;


namespace FirmwareUpdateUtilities
{
    public class DisposeActionCaller: IDisposable
    {
        private Action action;
        public DisposeActionCaller(Action action)
        {
            this.action = action;
        }

        /// <summary>
        /// Runs the action on every call, so a second Dispose repeats it; with a null action,
        /// Dispose only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            action?.Invoke();
        }
    }

    public class LoggingWindowsConfigurationSet
    {
        public LoggingWindowConfiguration ConfigurationFirmwareStatusWindow { get; private set; }
        public LoggingWindowConfiguration ConfigurationLoggingWindow { get; private set; }
        public LoggingWindowConfiguration ConfigurationErrorDialog { get; private set; }
        /// <summary>
        /// The parameters come in the order logging window, firmware status window, error dialog,
        /// which differs from the order in which the properties are declared.
        /// </summary>
        public LoggingWindowsConfigurationSet(LoggingWindowConfiguration configurationLoggingWindow, LoggingWindowConfiguration configurationFirmwareStatusWindow, LoggingWindowConfiguration configurationErrorDialog)
        {
            ConfigurationFirmwareStatusWindow = configurationFirmwareStatusWindow;
            ConfigurationLoggingWindow = configurationLoggingWindow;
            ConfigurationErrorDialog = configurationErrorDialog;
        }
    }
    public class LoggingWindowConfiguration
    {
        /// <summary>
        /// Both flags are fixed by the constructor and cannot change afterwards.
        /// </summary>
        public bool IsDisplayTimeStamp { get; private set; }
        public bool IsDisplayControllerName { get; private set; }

        public LoggingWindowConfiguration(bool isDisplayTimeStamp, bool isDisplayControllerName)
        {
            IsDisplayTimeStamp = isDisplayTimeStamp;
            IsDisplayControllerName = isDisplayControllerName;
        }
    }
}
