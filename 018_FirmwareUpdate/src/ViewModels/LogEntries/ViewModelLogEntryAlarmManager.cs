/*
 * Eight thin subclasses of ViewModelLogEntry each fix the message type, so callers pick a severity
 * by choosing a class instead of passing an enum value. Every class has two constructors: a format
 * overload that runs string.Format(format, args) before handing the text to the base, and a
 * plain-message overload. The mapping as coded is AlarmManager to Asynchronous, Error to
 * ErrorImage, LaserStatus to PumpingPowerStatus and JobExecution to Synchronous, while Warning,
 * Fatal, Title and Info map to their same-named types. All of them use the base three-argument
 * constructor, so DontTellTheMainLog starts false.
 */
using FirmwareUpdate.ViewModels;
using ScanPackHelper;
namespace FirmwareUpdate.ViewModels.LogEntries
{   
    public class ViewModelLogEntryAlarmManager : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryAlarmManager(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.Asynchronous)
        {
        }
        /// <summary>
        /// A call with just a string binds here rather than to the params overload with zero
        /// arguments, because the non-expanded form wins overload resolution. Braces in an
        /// already-built message are therefore not interpreted.
        /// </summary>
        public ViewModelLogEntryAlarmManager(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.Asynchronous)
        {
        }
        #endregion  
    }


    public class ViewModelLogEntryError : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryError(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.ErrorImage)
        {
        }
        public ViewModelLogEntryError(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.ErrorImage)
        {
        }
        #endregion  
    }


    public class ViewModelLogEntryLaserStatus : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryLaserStatus(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.PumpingPowerStatus)
        {
        }
        public ViewModelLogEntryLaserStatus(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.PumpingPowerStatus)
        {
        }
        #endregion  
    }

    public class ViewModelLogEntryJobExecution : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryJobExecution(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.Synchronous)
        {
        }
        public ViewModelLogEntryJobExecution(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.Synchronous)
        {
        }
        #endregion  
    }

    public class ViewModelLogEntryWarning : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryWarning(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.Warning)
        {
        }
        public ViewModelLogEntryWarning(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.Warning)
        {
        }
        #endregion  
    }


    public class ViewModelLogEntryFatal : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryFatal(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.Fatal)
        {
        }
        public ViewModelLogEntryFatal(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.Fatal)
        {
        }
        #endregion
    }

    /// <summary>
    /// Only the message type differs from the sibling classes, so a new severity class needs both
    /// constructors to keep callers' overload choice working.
    /// </summary>
    public class ViewModelLogEntryTitle : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryTitle(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.Title)
        {
        }
        public ViewModelLogEntryTitle(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.Title)
        {
        }
        #endregion  
    }
    public class ViewModelLogEntryInfo : ViewModelLogEntry
    {
        #region Constructors

        // Constructors
        public ViewModelLogEntryInfo(ViewModelFirmwareRecord record, string format, params object[] args) :
        base(record, string.Format(format, args), ThreeDScanning.EventsMsgType.Info)
        {
        }
        public ViewModelLogEntryInfo(ViewModelFirmwareRecord record, string message) :
        base(record, message, ThreeDScanning.EventsMsgType.Info)
        {
        }
        #endregion  
    }


}
