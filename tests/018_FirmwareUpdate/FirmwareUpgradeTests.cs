using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using FirmwareUpdate.Extensions;
using FirmwareUpdate.ViewModels;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Interfaces;
using ScanPackHelper;
using ThreeDScanning;
using Xunit;

namespace Tests.FirmwareUpdateTests
{
    [Collection("ScanPack stand-in")]
    public class FirmwareUpgradeTests
    {
        private class Host : Form, ILoggingWindow, ILoggingWindowsConfigurationSet, IScanControllers
        {
            public string Informed;
            public void StartStopEvrariaLaserDiscoveryMonitor(bool start) { }
            public void BackupAllScannerFiles(string scannerName, ILoggingWindow loggingWindow) { }
            public bool RestoreAllScannerFiles(string scannerName, ILoggingWindow loggingWindow) => true;
            public void DisconnectAndClose(string scannerName) { }
            public void ScannerHasBeenUnlocked() { }
            public void InformUpgradableVersionNumber(CanonicalVersionNumber current, CanonicalVersionNumber maximum, string scannerName) => Informed = scannerName + " " + current + " " + maximum;
            public void Error(string message) { }
            public void LogMsg(string msg, EventsMsgType msgType) { }
            public string ScanPackFailedMessage(SPK_RC rc) => rc.ToString();
            public LoggingWindowsConfigurationSet LoggingWindowsConfigurationSet { get; } = new LoggingWindowsConfigurationSet(
                new LoggingWindowConfiguration(true, true), new LoggingWindowConfiguration(true, true), new LoggingWindowConfiguration(true, true));
        }

        [Fact]
        public void ARebootIsTheCompleteRebootCodeOrOneOfTheComponentCodes()
        {
            Assert.True(SPK_RC.SPK_RC_MODIFY_COMPLETE_REBOOT_REQUIRED.IsRebootDetected());
            Assert.True(SPK_RC.SPK_RC_MODIFY_COMPONENT_PATH_UNCHANGED.IsRebootDetected());
            Assert.True(SPK_RC.SPK_RC_MODIFY_COMPONENT_VERSION_INVALID.IsRebootDetected());
            Assert.False(SPK_RC.SPK_OPERATION_OK.IsRebootDetected());
            Assert.False(SPK_RC.SPK_RC_E_NO_RESPONSE.IsRebootDetected());
        }

        private static string LayOut(string part, string folder, params string[] files)
        {
            var data = Path.Combine(Path.GetTempPath(), "spkdata" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("SPK_DATA_DIR", data);
            var map = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZALMETO", "EVRARIAScan", "BoardTypeMap")).FullName;
            using (var stream = File.Create(Path.Combine(map, part + ".XML")))
            {
                new XmlSerializer(typeof(ViewModelBoardType)).Serialize(stream, new ViewModelBoardType("T", folder, "Test controller", 10, 3, string.Empty, string.Empty) { Part = part });
            }
            foreach (var file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, folder, file)));
                File.WriteAllText(Path.Combine(data, folder, file), file);
            }
            return data;
        }

        // A board type's version folders under %SPK_DATA_DIR% are offered when they hold an .EVRARIA
        // file (its RPMs go with it), newest first; a folder of RPMs alone is not a version.
        [Fact]
        public void TheVersionMapOffersFoldersWithFirmwareNewestFirst()
        {
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", string.Empty);
            LayOut("PN-T1", "T1", "2.0.0/EVRARIA-2.0.0.EVRARIA", "2.0.0/mark-app-2.0.0-r1.x86_64.RPM", "1.0.0/EVRARIA-1.0.0.EVRARIA", "3.0.0/mark-app-3.0.0-r1.x86_64.RPM");

            using (var host = new Host())
            {
                FirmwareUpdateUtilities.ViewModels.ViewModelBase.SetControl(host);
                FirmwareUpgradeManager.Instance.SetLoggingForm(host);
                using (var vm = new ViewModelFirmwareUpgradeUpgrade(FirmwareUpgradeManager.Instance, true))
                {
                    var versions = vm.GetMapVersionsFiles("PN-T1");
                    Assert.Equal(new[] { "2.0.0.0", "1.0.0.0" }, versions.Keys.Select(x => x.VersionNumberCanonical.UserDisplayInGridAsCurrentVersion));
                    Assert.Equal(2, versions.First().Value.Count);
                }
            }
        }

        // A new filter text lists exactly the controllers whose names hold it, also when it is as
        // long as the text before (the host has set the language, as the filter compares by it).
        [Fact]
        public void TheNameFilterListsTheMatchingControllersOnly()
        {
            using (var host = new Host())
            {
                FirmwareUpdateUtilities.ViewModels.ViewModelBase.SetControl(host);
                FirmwareUpgradeManager.Instance.SetLoggingForm(host);
                FirmwareUpgradeManager.Instance.LocalizeText(System.Globalization.CultureInfo.InvariantCulture);
                using (var vm = new ViewModelFirmwareUpgradeUpgrade(FirmwareUpgradeManager.Instance, false))
                {
                    vm.Controllers.Add(vm.InstantiateRecord(vm, "scanA"));
                    vm.Controllers.Add(vm.InstantiateRecord(vm, "scanB"));
                    vm.FilterByNameText = "scanA";
                    Assert.Equal(new[] { "scanA" }, vm.Controllers.Select(x => x.Name));
                    vm.FilterByNameText = "scanB";
                    Assert.Equal(new[] { "scanB" }, vm.Controllers.Select(x => x.Name));
                }
            }
        }

        // The check of a locked controller (CheckForUpgrade, 5 s later) reads its versions and the
        // RPMs its web page lists, and tells the host the highest version its board type can take.
        [Fact]
        public void TheUpgradeCheckTellsTheHostTheHighestVersionOfTheBoardType()
        {
            var stub = Path.Combine(Path.GetTempPath(), "spk" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(stub, "chk1"));
            File.WriteAllText(Path.Combine(stub, "chk1", "versions"), "Controller Part Number|PN-C1|1.0.0|T\nLinux system infrastructure|PN-C1|1.0.0|T\n");
            Environment.SetEnvironmentVariable("SPK_STUB_DIR", stub);
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "chk1=127.0.0.44");
            LayOut("PN-C1", "C1", "2.0.0/EVRARIA-2.0.0.EVRARIA", "2.0.0/mark-app-2.0.0-r1.x86_64.RPM", "1.5.0/EVRARIA-1.5.0.EVRARIA");
            var web = new HttpListener();
            web.Prefixes.Add("http://127.0.0.44:80/");
            web.Start();
            Task.Run(() =>
            {
                while (web.IsListening)
                {
                    var context = web.GetContext();
                    var page = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/cgi-bin/rpm.sh" ? "mark-app-1.0.0-r1.x86_64.RPM\nDone.\n" : string.Empty);
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                }
            });

            using (var host = new Host())
            {
                host.Show();
                FirmwareUpdateUtilities.ViewModels.ViewModelBase.SetControl(host);
                FirmwareUpgradeManager.Instance.SetLoggingForm(host);
                uint sdh = 0;
                Assert.Equal(0u, ScanPackLib.spk_get_sync_domain("chk1", ref sdh));
                FirmwareUpgradeManager.Instance.CheckForUpgrade(host, "chk1", sdh);
                for (var until = DateTime.Now.AddSeconds(30); host.Informed == null && DateTime.Now < until; )
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                web.Stop();
                Assert.Equal("chk1 1.0.0.0 2.0.0.0", host.Informed);
            }
        }
    }
}
