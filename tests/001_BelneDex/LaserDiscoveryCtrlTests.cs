using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneDex;
using ScanPackHelper;
using Xunit;

namespace Tests.BelneDexTests
{
    /// <summary>Runs the control against the ScanPack stand-in's controllers (set by the environment).</summary>
    [Collection("ScanPack stand-in")]
    public class LaserDiscoveryCtrlTests : IDisposable
    {
        private readonly Form form = new Form();
        private readonly LaserDiscoveryCtrl ctrl = new LaserDiscoveryCtrl();
        private readonly List<string> events = new List<string>();
        private readonly string dir = Path.Combine(Path.GetTempPath(), "spk" + Guid.NewGuid().ToString("N"));

        public LaserDiscoveryCtrlTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("SPK_STUB_DIR", dir);
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "ldcA=127.0.0.1,ldcB=127.0.0.2");
            ctrl.EvrariaScannerLocked += (s, e) => events.Add("locked " + ((EvrariaScannerLockedEventArgs)e).ScannerName + " " + ((EvrariaScannerLockedEventArgs)e).ScannerInfo.m_LaserIpaddress);
            ctrl.EvrariaScannerUnLocked += (s, e) => events.Add("unlocked " + ((EvrariaScannerUnLockedEventArgs)e).ScannerName);
            ctrl.EvrariaScannerSelected += (s, e) => events.Add("selected " + ((EvrariaScannerSelectedEventArgs)e).ScannerName);
            ctrl.ScanPackError += (s, e) => events.Add("error " + ((EvrariaScannerScanPackErrorEventArgs)e).ScannerName + " " + (SPK_RC)((EvrariaScannerScanPackErrorEventArgs)e).ScanPackError);
            form.Controls.Add(ctrl);
            form.Show();
            Pump(() => Table.Rows.Count == 2);
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(dir, true);
        }

        private DataGridView Grid => (DataGridView)typeof(LaserDiscoveryCtrl).GetField("dgvScanners", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ctrl);
        private DataTable Table => (DataTable)Grid.DataSource;
        private string Status(string name) => Table.Rows.Find(name)?["Status"] as string;

        private void Pump(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 8000)
                Application.DoEvents();
            Assert.True(done(), string.Join("|", events) + " A=" + Status("ldcA") + " B=" + Status("ldcB"));
        }

        private void Click(string name, string column)
        {
            // the control takes the next click only after a poll has run
            var open = typeof(LaserDiscoveryCtrl).GetField("allowUserToClickButtons", BindingFlags.Instance | BindingFlags.NonPublic);
            Pump(() => (bool)open.GetValue(ctrl));
            int row = Grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["Name"].Value == name).Index;
            typeof(LaserDiscoveryCtrl).GetMethod("dgvScanners_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(ctrl, new object[] { Grid, new DataGridViewCellEventArgs(Grid.Columns[column].Index, row) });
        }

        [Fact]
        public void ListsLocksUnlocksSelectsAndFilters()
        {
            Pump(() => Status("ldcA") == "available" && Status("ldcB") == "available");

            Click("ldcA", "LockButton");
            Pump(() => Status("ldcA") == "ready");
            Click("ldcB", "LockButton");
            Click("ldcA", "UnLockButton");
            Pump(() => Status("ldcA") == "available");
            Click("ldcB", "Controller");
            Assert.Equal(new[] { "locked ldcA 127.0.0.1", "error ldcB: Another scanner is already locked. SPK_OPERATION_OK", "unlocked ldcA", "selected ldcB" }, events);

            ctrl.Controls.Find("txtFilterByName", true)[0].Text = "cB";
            Assert.Equal(new[] { "ldcB" }, Table.DefaultView.Cast<DataRowView>().Select(r => (string)r["Name"]));
        }

        [Fact]
        public void LockHeldByAnotherProcessIsReported()
        {
            // another (live) process holds the lock of ldcB
            File.WriteAllText(Path.Combine(dir, "ldcB.lock"), "1 other (pid 1)");
            Pump(() => Status("ldcB") == "busy");
            Click("ldcB", "LockButton");
            Assert.Equal(new[] { "error ldcB CONNECTION_LOST" }, events);
        }

        [Fact]
        public void LockedControllerGoingAwayReleasesItselfNotTheSelectedOne()
        {
            Click("ldcA", "LockButton");
            // the host holds ldcB itself, and the user then picks ldcB in the grid
            uint h = 0, status = 0;
            ScanPackLib.spk_get_sync_domain("ldcB", ref h);
            ScanPackLib.spk_lock_sync_domain(h);
            Click("ldcB", "Controller");
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "ldcB=127.0.0.2");
            Pump(() => events.Count == 3);

            Assert.Equal(new[] { "locked ldcA 127.0.0.1", "selected ldcB", "error ldcA SPK_NOT_LOCKED" }, events);
            ScanPackLib.CheckScanner("ldcB", ref status);
            Assert.NotEqual(0u, status & (1u << 3));
            ScanPackLib.spk_close_sync_domain(h);
        }
    }
}
