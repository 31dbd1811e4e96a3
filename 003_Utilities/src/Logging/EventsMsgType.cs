namespace Utilities.Logging
{
     /// <summary>
     /// Determines the type of message to be logged.
     /// </summary>
    public enum EventsMsgType
    {            
        /// <summary>
        /// Message with a title.
        /// </summary>
        Title = 0,
            
        /// <summary>
        /// Information only message.
        /// </summary>
        Info,
        
        /// <summary>
        /// Warnings only.
        /// </summary>
        Warning,
        
        /// <summary>
        /// Fatal errors.
        /// </summary>
        Fatal,    // ...if you use it, you usually also hang or lose the process

        /// <summary>
        /// Logs job executions.
        /// </summary>
        JobExecution,
        
        /// <summary>
        /// Log status of p laser.
        /// </summary>
        LaserStatus,
        
        /// <summary>
        /// Logs status of alarm manager.
        /// </summary>
        AlarmManager,

        /// <summary>
        /// Error message
        /// </summary>
        Error,

        /// <summary>
        /// Emulator configuration
        /// </summary>
        EmulatorConfiguration,

        /// <summary>
        /// General message (problem report collectors).
        /// </summary>
        General,

        /// <summary>
        /// Information (problem report collectors).
        /// </summary>
        Information,

        /// <summary>
        /// Debugging output.
        /// </summary>
        Debug,

        /// <summary>
        /// Processing of core files.
        /// </summary>
        CoreFileProcessing,

        /// <summary>
        /// Data trace.
        /// </summary>
        DataTrace,

        /// <summary>
        /// Debugging output that was not expected.
        /// </summary>
        UnexpectedDebuggingOutput
    }
}
