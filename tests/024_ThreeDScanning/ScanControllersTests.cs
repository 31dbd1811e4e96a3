using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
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

        // A fresh ScanPack stand-in folder, with the controllers sc1 and sc2 on this machine.
        private static string TwoStubControllers()
        {
            var dir = Path.Combine(Path.GetTempPath(), "spk" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("SPK_STUB_DIR", dir);
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "sc1=127.0.0.1,sc2=127.0.0.2");
            return dir;
        }

        // Locking takes a free controller and refuses one that another process holds; unlocking
        // releases ours.
        [Fact]
        public void LocksAFreeControllerNotOneHeldElsewhereAndUnlocksIt()
        {
            var dir = TwoStubControllers();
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

        // The poll reports the loss of the controller we hold, not of the one selected in the grid,
        // and the automatic reconnect after its return locks that controller again, not the selected one.
        [Fact]
        public void LosingAndRegainingTheLockedControllerFollowsItNotTheSelectedOne()
        {
            var dir = TwoStubControllers();
            using (var form = new Form())
            {
                var controllers = new ScanControllers { MainForm = form };
                var disconnects = new List<string>();
                controllers.ConnectionStatusChanged += (s, e) => { if (!e.GetConnected()) lock (disconnects) disconnects.Add(controllers.ConnectedScannerName); };
                form.Controls.Add(controllers);
                form.Show();
                Assert.True(controllers.Init());
                var grid = (DataGridView)typeof(ScanControllers).GetField("dgvScanners", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controllers);
                Func<string, bool> listed = name => grid.Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells["Name"].Value == name);
                Action<Func<bool>> pump = done =>
                {
                    var sw = Stopwatch.StartNew();
                    while (!done() && sw.ElapsedMilliseconds < 10000)
                        Application.DoEvents();
                    Assert.True(done(), "locked " + controllers.ConnectedScannerName + ", disconnects " + disconnects.Count);
                };
                pump(() => listed("sc1") && listed("sc2"));
                Assert.True(controllers.Connect("sc1", true));
                // the user then picks sc2 in the grid (a click on its status icon)
                int row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == "sc2").Index;
                typeof(ScanControllers).GetMethod("dgvScanners_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(controllers, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns["StatusImage"].Index, row) });

                // the selected sc2 goes away: our lock of sc1 stays and no disconnect is reported
                Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "sc1=127.0.0.1");
                pump(() => !listed("sc2"));
                Assert.True(controllers.IsDeviceLockedByMe("sc1"), "sc1 no longer locked after sc2 went away");
                Assert.Empty(disconnects);

                // sc1 goes away (sc2 is back): the lock record is cleared and a disconnect reported
                Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "sc2=127.0.0.2");
                pump(() => !listed("sc1") && listed("sc2"));
                Assert.False(controllers.IsDeviceLockedByMe("sc1"), "sc1 still locked after it went away");
                Assert.Single(disconnects);

                // sc1 comes back free (it lost its lock while away): it is locked again, sc2 is left alone
                File.Delete(Path.Combine(dir, "sc1.lock"));
                Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "sc1=127.0.0.1,sc2=127.0.0.2");
                pump(() => File.Exists(Path.Combine(dir, "sc1.lock")) || File.Exists(Path.Combine(dir, "sc2.lock")));
                Assert.True(controllers.IsDeviceLockedByMe("sc1"), "reconnected to " + controllers.ConnectedScannerName);
                Assert.False(File.Exists(Path.Combine(dir, "sc2.lock")));

                controllers.StartStopEvrariaLaserDiscoveryMonitor(false);
                Assert.True(controllers.Disconnect("sc1", true));
            }
        }
    }
}
