using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SCEmuConfig.Interfaces;
using SCEmuConfig.ViewModels;
using SCEmuConfig.ViewModels.Configuration;
using Xunit;

namespace Tests.SCEmuConfigTests
{
    public class ConfigureEmulatorTests
    {
        private class Host : IScanControllersUserControl, IEmulatorConfigurationLogger
        {
            public List<string> Calls = new List<string>(), Logs = new List<string>();
            public uint ScannerHandle => 1;
            public bool ReconnectingAfterConnectionLost { get; set; }
            public bool IsDeviceLockedByMe(string machineName) => true;
            public bool Disconnect(string scannerName, bool alsoCloseSyncDomain, bool quiet) { Calls.Add("Disconnect " + scannerName); return true; }
            public bool Connect(string scannerName, bool isConnectingManually, bool fireLogEventConnecting, bool fireLogEventFailed) { Calls.Add("Connect " + scannerName + " " + ReconnectingAfterConnectionLost); return true; }
            public void LogMsgEmulatorConfiguration(string msg) { Logs.Add(msg); }
            public System.Globalization.CultureInfo CurrentUICulture => System.Globalization.CultureInfo.InvariantCulture;
        }

        private class HostForm : Form, IEmulatorConfigurationLogger
        {
            public void LogMsgEmulatorConfiguration(string msg) { }
            public System.Globalization.CultureInfo CurrentUICulture => System.Globalization.CultureInfo.InvariantCulture;
        }

        [Fact]
        public void TheDialogTitleTellsWhetherTheUserMayConfigure()
        {
            using (var form = new HostForm())
            using (var dialog = new SCEmuConfig.UIControls.DialogConfigureEmulator(form, new Host(), false))
            {
                Assert.Contains("does not have authorization", dialog.Text);
            }
        }

        private static ViewModelConfiguration Catalogue(string path)
        {
            ViewModelConfiguration.CreateInitialConfiguration(path);
            using (var stream = File.OpenRead(path))
            {
                return (ViewModelConfiguration)new XmlSerializer(typeof(ViewModelConfiguration)).Deserialize(stream);
            }
        }

        [Fact]
        public void TheInitialCatalogueNamesEveryLensOnceAndEveryGroupItsHeadsUse()
        {
            var configuration = Catalogue(Path.GetTempFileName());
            Assert.Equal(configuration.Lenses.Count, configuration.Lenses.Select(x => x.PrimaryKey).Distinct().Count());
            foreach (var head in configuration.ProcessHeads)
            {
                Assert.All(head.LensGroupNames, g => Assert.Contains(configuration.LensGroups, x => x.Name == g));
                Assert.All(head.LaserGroupNames, g => Assert.Contains(configuration.LaserGroups, x => x.Name == g));
            }
        }

        // As on Windows, a changed property of the view model makes every bound box and button read it again.
        [Fact]
        public void TheBoundBoxesAndTheConfigureButtonFollowTheViewModel()
        {
            using (var form = new Form())
            {
                var control = new SCEmuConfig.UserControlConfigure();
                form.Controls.Add(control);
                form.Show();
                var vm = control.DataContext;
                vm.IsFunctionAuthorizedConfigureEmulator = true;
                vm.IsButtonConfigureEnabled = false;
                Assert.False(control.Controls.Find("evrariaScanButtonConfigure", true)[0].Enabled);
                vm.CurrentConfigurationProcessHead = "IR Integrated Marker";
                vm.IsButtonConfigureEnabled = true;
                Assert.True(control.Controls.Find("evrariaScanButtonConfigure", true)[0].Enabled);
                Assert.Equal("IR Integrated Marker", control.Controls.Find("textBoxCurrentConfigurationProcessHead", true)[0].Text);
            }
        }

        // The machine's ScanPack data (robot, servo, lens and laser folders) and the emulator's folders
        // are laid out as an installation has them; configuring copies the selection into the
        // emulator, deletes the old servo files and the signature, records the choice, and reconnects.
        [Fact]
        public void ConfigureCopiesTheSelectionIntoTheEmulatorAndReconnects()
        {
            var lasers = Path.Combine(ViewModelConfigure.ScanPackDefaultFolder, ViewModelConfigure.ScanPackLasersSubFolder);
            foreach (var name in Catalogue(Path.GetTempFileName()).LaserGroups.Where(g => !g.IsExclusionary).SelectMany(g => g.ItemNames))
            {
                Directory.CreateDirectory(Path.Combine(lasers, name));
                File.WriteAllText(Path.Combine(lasers, name, "LaserSpecifications.xml"), name);
            }
            Directory.CreateDirectory(Path.Combine(ViewModelConfigure.ScanPackDefaultFolder, ViewModelConfigure.ScanPackLensesSubFolder));
            Directory.CreateDirectory(Path.Combine(ViewModelConfigure.ScanPackDefaultFolder, ViewModelConfigure.ScanPackServosSubFolder));
            var machine = SystemInformation.ComputerName + ".local";
            var machineFolder = Path.Combine(ViewModelConfigure.ScanPackFolder, machine);
            Directory.CreateDirectory(machineFolder);
            File.WriteAllText(Path.Combine(machineFolder, ViewModelConfigure.SignatureFileName), "old");
            var emulator = ViewModelConfigure.EmulatorDestinationFolder;
            Directory.CreateDirectory(emulator);
            File.WriteAllText(emulator + "ServoParamsX.xml", "old");

            var host = new Host();
            var control = new SCEmuConfig.UserControlConfigure();
            control.SetLogger(host);
            control.ScanControllers = host;
            var vm = control.DataContext;
            Assert.Empty(host.Logs);
            vm.SelectedProcessHead = vm.ProcessHeads[0];
            vm.SelectedLens = vm.Lenses[0];
            vm.SelectedLaser = vm.Lasers[0];
            foreach (var item in new ViewModelNamedItem[] { vm.SelectedRobotTransform, vm.SelectedProcessHead, vm.SelectedLens, vm.SelectedLaser })
            {
                Directory.CreateDirectory(item.AbsoluteFolderPath);
                File.WriteAllText(Path.Combine(item.AbsoluteFolderPath, item.GetType().Name + ".xml"), item.Name);
            }

            Assert.False(vm.ConfigureEmulator());

            Assert.True(File.Exists(emulator + "ViewModelLens.xml") && File.Exists(emulator + "ViewModelLaser.xml") && File.Exists(emulator + "ViewModelProcessHead.xml"));
            Assert.False(File.Exists(emulator + "ServoParamsX.xml"));
            Assert.False(File.Exists(Path.Combine(machineFolder, ViewModelConfigure.SignatureFileName)));
            var stored = File.ReadAllText(Path.Combine(machineFolder, ViewModelConfigure.StoredConfigurationFilename));
            Assert.Contains(vm.SelectedProcessHead.Name, stored);
            Assert.Equal(new[] { "Disconnect " + machine + ".", "Connect " + machine + ". True" }, host.Calls);
        }
    }
}
