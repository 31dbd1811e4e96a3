using System;
using System.Globalization;
using System.Windows.Forms;
using FirmwareUpdate.ViewModels;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Interfaces;
using ScanPackHelper;
using SCEmuConfig.Interfaces;
using ThreeDScanning;

namespace Examples
{
    /// <summary>
    /// The host's main form of the 018/024/002 examples: it holds the ScanControllers list and a log,
    /// and implements what the firmware, scanning and emulator-configuration libraries ask of their host.
    /// The controllers are the ScanPack stand-in's (SPK_STUB_CONTROLLERS).
    /// </summary>
    internal class ControllerHostForm : Form, IScanControllers, ILoggingWindow, ILoggingWindowsConfigurationSet, IEmulatorConfigurationLogger
    {
        public readonly ScanControllers ScanControllers = new ScanControllers { Dock = DockStyle.Fill };
        private readonly PropertyGrid info = new PropertyGrid { Dock = DockStyle.Right, Width = 300 };
        private readonly TextBox log = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Bottom, Height = 160 };

        public ControllerHostForm(string title)
        {
            Text = title;
            Width = 800;
            Height = 500;
            Controls.Add(ScanControllers);
            Controls.Add(info);
            Controls.Add(log);
            FirmwareUpdateUtilities.ViewModels.ViewModelBase.SetControl(this);
            FirmwareUpgradeManager.Instance.SetLoggingForm(this);
            ScanControllers.MainForm = this;
            ScanControllers.SetSavedJobsPermissions(new SecurityAtCurrentRole(true, true, true, true));
            ScanControllers.EnableJobCommands = true;
            ScanControllers.LogEvent += (s, e) => LogMsg(e.GetLogText(), e.GetMessageType());
            ScanControllers.ConnectionStatusChanged += (s, e) =>
            {
                LogMsg(e.GetConnected() ? "Connected to " + e.GetDisplayLastConnected() : "Not connected", EventsMsgType.Info);
                if (e.GetConnected())
                {
                    // A locked controller is checked for an upgrade (the host hears of it through InformUpgradableVersionNumber).
                    FirmwareUpgradeManager.Instance.CheckForUpgrade(this, e.GetLastConnected(), ScanControllers.ScannerHandle);
                }
            };
            // The info of a clicked controller goes into the property grid, whose Name editor offers the job commands.
            ScanControllers.ScanControllerInfo += (s, e) => BeginInvoke(new Action(() => info.SelectedObject = e.GetScanControllerInfo()));
            ScanControllers.JobCommandSend += (s, e) => LogMsg("Job command " + e.Command + " for " + e.ScannerName, EventsMsgType.Info);
            ScanControllers.StartMonitoringWOLock += (s, e) => LogMsg("Monitor without lock: " + e.ScannerName, EventsMsgType.Info);
            ScannerCommandsControl.JobCommandSend += (s, e) => LogMsg("Job command " + e.Command + " for " + e.ScannerName, EventsMsgType.Info);
            ScannerCommandsControl.StartMonitoringWOLock += (s, e) => LogMsg("Monitor without lock: " + e.ScannerName, EventsMsgType.Info);
            Load += (s, e) => ScanControllers.Init();
        }

        public void LogMsg(string msg, EventsMsgType msgType)
        {
            Console.WriteLine("[{0}] {1}", msgType, msg);
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(() => log.AppendText(msg + Environment.NewLine)));
            }
        }

        public void Error(string message) => LogMsg(message, EventsMsgType.Error);

        public string ScanPackFailedMessage(SPK_RC rc) => "ScanPack error " + rc;

        public LoggingWindowsConfigurationSet LoggingWindowsConfigurationSet { get; } = new LoggingWindowsConfigurationSet(
            new LoggingWindowConfiguration(true, true), new LoggingWindowConfiguration(true, false), new LoggingWindowConfiguration(false, true));

        public void StartStopEvrariaLaserDiscoveryMonitor(bool start) => ScanControllers.StartStopEvrariaLaserDiscoveryMonitor(start);

        // The host keeps no copies of a controller's files: backup and restore only report.
        public void BackupAllScannerFiles(string scannerName, ILoggingWindow loggingWindow) => loggingWindow.LogMsg("Backup of " + scannerName, EventsMsgType.Info);

        public bool RestoreAllScannerFiles(string scannerName, ILoggingWindow loggingWindow)
        {
            loggingWindow.LogMsg("Restore of " + scannerName, EventsMsgType.Info);
            return true;
        }

        public void DisconnectAndClose(string scannerName) => ScanControllers.DisconnectAndCloseSyncDomain(scannerName, true);

        public void ScannerHasBeenUnlocked() => ScanControllers.ScannerHasBeenUnlocked();

        public void InformUpgradableVersionNumber(CanonicalVersionNumber versionNumberCurrentConnected, CanonicalVersionNumber versionNumberMaximumAvailable, string scannerName)
        {
            LogMsg(scannerName + " " + versionNumberCurrentConnected + " can be upgraded to " + versionNumberMaximumAvailable, EventsMsgType.Info);
            ScanControllers.InformUpgradableVersionNumber(versionNumberCurrentConnected, versionNumberMaximumAvailable, scannerName);
        }

        public void LogMsgEmulatorConfiguration(string msg) => LogMsg(msg, EventsMsgType.Info);

        public CultureInfo CurrentUICulture => CultureInfo.CurrentUICulture;
    }
}
