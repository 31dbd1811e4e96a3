/*
 * The Windows service EVRARIAScanControllerEmulatorService. App builds it before the main view
 * model and lets it refer to that view model once initialized. Starting the service (by the
 * service runtime, or through CallOnStart when the program runs on the desktop) opens the
 * listening ports of the view model; stopping it closes them. Its entries go to the event log
 * "EVRARIA Scan Controller Emulator Service Log".
 */
using ScanControllerEmulator.ViewModels;
using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace ScanControllerEmulator.ServiceInfrastructure
{
    public class EmulatorService : ServiceBase
    {
        public const string EventLogName = "EVRARIA Scan Controller Emulator Service Log";

        private ViewModelMain viewModelMain;
        private EventLog eventLog;

        public EmulatorService()
        {
            ServiceName = ProjectInstaller.ServiceNameText;
            CanStop = true;
            AutoLog = false;

            try
            {
                if (!EventLog.SourceExists(ServiceName))
                {
                    EventLog.CreateEventSource(ServiceName, EventLogName);
                }
                eventLog = new EventLog(EventLogName) { Source = ServiceName };
            }
            catch (Exception)
            {
                // No event log (or no right to create its source): entries are dropped.
                eventLog = null;
            }
        }

        public void Initialize(ViewModelMain viewModelMain)
        {
            this.viewModelMain = viewModelMain;
        }

        public void WriteEntry(EventLogItem item)
        {
            try
            {
                eventLog?.WriteEntry(item.Message, item.EntryType);
            }
            catch (Exception)
            { }
        }

        public void CallOnStart()
        {
            OnStart(null);
        }

        public void CallOnStop()
        {
            OnStop();
        }

        protected override void OnStart(string[] args)
        {
            WriteEntry(new EventLogItem(EventLogEntryType.Information, "Starting the listening ports."));
            try
            {
                viewModelMain?.ConstructTheListeners();
            }
            catch (Exception ex)
            {
                WriteEntry(new EventLogItem(EventLogEntryType.Error, $"Exception caught starting the listening ports: {ex}"));
            }
        }

        protected override void OnStop()
        {
            viewModelMain?.DisconnectTheListeners();
        }
    }
}
