using System;
using System.IO;
using System.Linq;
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
        private class Host : Form, ILoggingWindow, ILoggingWindowsConfigurationSet
        {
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

        // A board type's version folders under %SPK_DATA_DIR% are offered when they hold an .EVRARIA
        // file (its RPMs go with it), newest first; a folder of RPMs alone is not a version.
        [Fact]
        public void TheVersionMapOffersFoldersWithFirmwareNewestFirst()
        {
            var data = Path.Combine(Path.GetTempPath(), "spkdata" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("SPK_DATA_DIR", data);
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", string.Empty);
            var map = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZALMETO", "EVRARIAScan", "BoardTypeMap")).FullName;
            using (var stream = File.Create(Path.Combine(map, "PN-T1.XML")))
            {
                new XmlSerializer(typeof(ViewModelBoardType)).Serialize(stream, new ViewModelBoardType("T", "T1", "Test controller", 10, 3, string.Empty, string.Empty) { Part = "PN-T1" });
            }
            foreach (var file in new[] { "2.0.0/EVRARIA-2.0.0.EVRARIA", "2.0.0/mark-app-2.0.0-r1.x86_64.RPM", "1.0.0/EVRARIA-1.0.0.EVRARIA", "3.0.0/mark-app-3.0.0-r1.x86_64.RPM" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, "T1", file)));
                File.WriteAllText(Path.Combine(data, "T1", file), file);
            }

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
    }
}
