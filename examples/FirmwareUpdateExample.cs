using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using FirmwareUpdate.ViewModels;

namespace Examples
{
    /// <summary>
    /// 018 FirmwareUpdate: the firmware dialog over the stand-in controllers, "upgrade" (default) or
    /// "rpm" (apply RPM packages; a file picker comes first), the "password" dialog, or "check": no
    /// dialog, a controller locked in the list is checked for an upgrade. The host lays out what an installation
    /// has: a board-type map and a version folder (2.0.0) with an .EVRARIA and an .RPM under
    /// %SPK_DATA_DIR%, and each controller's version list and installed RPM (1.0.0) in the stand-in.
    /// </summary>
    public static class FirmwareUpdateExample
    {
        public static void Run(string[] args)
        {
            var data = Environment.GetEnvironmentVariable("SPK_DATA_DIR");
            if (string.IsNullOrEmpty(data))
            {
                Environment.SetEnvironmentVariable("SPK_DATA_DIR", data = Path.Combine(Path.GetTempPath(), "SpkData"));
            }
            var map = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZALMETO", "EVRARIAScan", "BoardTypeMap");
            Directory.CreateDirectory(map);
            using (var stream = File.Create(Path.Combine(map, "PN-100.XML")))
            {
                new XmlSerializer(typeof(ViewModelBoardType)).Serialize(stream, new ViewModelBoardType("SC", "SC100", "Scan controller", 10, 3, string.Empty, string.Empty) { Part = "PN-100" });
            }
            var version = Directory.CreateDirectory(Path.Combine(data, "SC100", "2.0.0")).FullName;
            File.WriteAllText(Path.Combine(version, "EVRARIA-2.0.0.EVRARIA"), "firmware");
            File.WriteAllText(Path.Combine(version, "mark-app-2.0.0-r1.x86_64.RPM"), "package");
            var stub = Environment.GetEnvironmentVariable("SPK_STUB_DIR") ?? "/tmp/ScanPackStub";
            foreach (var controller in (Environment.GetEnvironmentVariable("SPK_STUB_CONTROLLERS") ?? string.Empty).Split(','))
            {
                var name = controller.Split('=')[0];
                if (name.Length > 0 && !File.Exists(Path.Combine(stub, name, "versions")))
                {
                    Directory.CreateDirectory(Path.Combine(stub, name));
                    File.WriteAllText(Path.Combine(stub, name, "versions"), "Controller Part Number|PN-100|1.0.0|SC\nLinux system infrastructure|PN-100|1.0.0|SC\n");
                    File.WriteAllText(Path.Combine(stub, name, "rpms"), "mark-app-1.0.0-r1.x86_64.RPM\n");
                }
            }
            ControllerWebPages.Start();

            var form = new ControllerHostForm("Firmware update (018)");
            var mode = args.Length > 0 ? args[0] : "upgrade";
            form.Shown += (s, e) => form.BeginInvoke(new Action(() =>
            {
                var manager = FirmwareUpgradeManager.Instance;
                if (mode != "check")
                {
                    form.LogMsg("Dialog closed: " + (mode == "rpm" ? manager.ShowDialogApplyRPM(form) : mode == "password" ? manager.ShowDialogPassword() : manager.ShowDialogUpgradeScannerFirmware(form)), ThreeDScanning.EventsMsgType.Info);
                }
            }));
            Application.Run(form);
        }
    }
}
