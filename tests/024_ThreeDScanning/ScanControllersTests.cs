using System;
using System.IO;
using System.Windows.Forms;
using ThreeDScanning;
using Xunit;

namespace Tests.ThreeDScanningTests
{
    [Collection("ScanPack stand-in")]
    public class ScanControllersTests
    {
        [Fact]
        public void AControllerOnThisMachineIsShownAsTheLocalEmulator()
        {
            Assert.Equal("Scan Controller Emulator (Local)", ScanControllers.ConstructLocalEmulatorName(SystemInformation.ComputerName + ".local."));
            Assert.Equal("Scan Controller Emulator (other)", ScanControllers.ConstructLocalEmulatorName("other"));
        }

        // Locking takes a free controller and refuses one that another process holds; unlocking
        // releases ours.
        [Fact]
        public void LocksAFreeControllerNotOneHeldElsewhereAndUnlocksIt()
        {
            var dir = Path.Combine(Path.GetTempPath(), "spk" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("SPK_STUB_DIR", dir);
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "sc1=127.0.0.1,sc2=127.0.0.2");
            File.WriteAllText(Path.Combine(dir, "sc2.lock"), "1 another host");
            using (var form = new Form())
            {
                var controllers = new ScanControllers { MainForm = form };
                form.Controls.Add(controllers);
                form.Show();
                Assert.True(controllers.Init());

                Assert.False(controllers.Connect("sc2", true));
                Assert.False(controllers.IsDeviceLockedByMe("sc2"));
                Assert.True(controllers.Connect("sc1", true));
                Assert.True(controllers.IsDeviceLockedByMe("sc1") && File.Exists(Path.Combine(dir, "sc1.lock")));
                Assert.True(controllers.Disconnect("sc1", true));
                Assert.False(File.Exists(Path.Combine(dir, "sc1.lock")));
                controllers.StartStopEvrariaLaserDiscoveryMonitor(false);
            }
        }
    }
}
