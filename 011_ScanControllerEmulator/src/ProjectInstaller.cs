/*
 * Registers the program as an automatically started Windows service under the LocalSystem account,
 * and then tries to start it as soon as installation is committed. The constructor builds a
 * process installer and a service installer, attaches both to this installer through Parent, and
 * subscribes to Committed. The Committed handler looks the service up by ServiceNameText, so that
 * constant must match the ServiceName given to the service installer.
 */
using System;
using System.Security;
using System.Security.Permissions;
using EmulatorUtilities;
using System.Runtime.CompilerServices;

namespace ScanControllerEmulator
{
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        public const string ServiceNameText = "EVRARIAScanControllerEmulatorService";
        public const string DisplayNameText = "EVRARIA Scan Controller Emulator Service";

        private System.ComponentModel.IContainer components = null;

        public ProjectInstaller()
        {
            System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller()
            {
                Parent = this,
                Account = System.ServiceProcess.ServiceAccount.LocalSystem
            };

            System.ServiceProcess.ServiceInstaller serviceInstaller = new System.ServiceProcess.ServiceInstaller()
            {
                Parent = this,
                StartType = System.ServiceProcess.ServiceStartMode.Automatic,
                DelayedAutoStart = true,
                ServicesDependedOn = new string[] { "Dhcp", "Dnscache", "EventLog", "WinMgmt" },
                ServiceName = ServiceNameText,
                DisplayName = DisplayNameText,
                Description = "A service that emulates the EVRARIA Scan Controller."
            };
            Committed += ProjectInstaller_Committed;
        }

        private void ProjectInstaller_Committed(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            // Any failure to start is swallowed, so installation still succeeds and the service is
            // left for its automatic start at boot or a manual start.
            try
            {
                using (System.ServiceProcess.ServiceController serviceController = new System.ServiceProcess.ServiceController(ServiceNameText))
                {
                    serviceController.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
