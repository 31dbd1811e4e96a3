using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SCEmuConfig.UIControls;
using SCEmuConfig.ViewModels;
using SCEmuConfig.ViewModels.Configuration;

namespace Examples
{
    /// <summary>
    /// 002 SCEmuConfig: the configure dialog of the emulator, over the ScanControllers list (024) of the
    /// host form, which it reconnects through. The host lays out what a ScanPack installation has:
    /// a folder per laser of the catalogue, the robot, servo and lens folders, and connects to its emulator.
    /// </summary>
    public static class ConfigureEmulatorExample
    {
        public static void Run(string[] args)
        {
            var catalogue = Path.GetTempFileName();
            ViewModelConfiguration.CreateInitialConfiguration(catalogue);
            ViewModelConfiguration configuration;
            using (var stream = File.OpenRead(catalogue))
            {
                configuration = (ViewModelConfiguration)new XmlSerializer(typeof(ViewModelConfiguration)).Deserialize(stream);
            }
            var installed = configuration.LaserGroups.Where(g => !g.IsExclusionary).SelectMany(g => g.ItemNames).Select(n => Path.Combine(ViewModelConfigure.ScanPackLasersSubFolder, n))
                .Concat(configuration.ProcessHeads.Select(h => Path.Combine(ViewModelConfigure.ScanPackServosSubFolder, h.FolderPath)))
                .Concat(configuration.Lenses.Select(l => Path.Combine(ViewModelConfigure.ScanPackLensesSubFolder, l.FolderPath)))
                .Concat(new[] { ViewModelConfigure.ScanPackRobotSubFolder });
            foreach (var folder in installed.Select(f => Path.Combine(ViewModelConfigure.ScanPackDefaultFolder, f)))
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, folder.Contains(ViewModelConfigure.ScanPackLasersSubFolder) ? "LaserSpecifications.xml" : Path.GetFileName(folder) + ".xml"), folder);
            }
            Directory.CreateDirectory(ViewModelConfigure.EmulatorDestinationFolder);

            // The host is connected to the emulator on this machine (a ScanPack stand-in controller, with its
            // ScanPack folder, where the configuration is recorded), which the configuration reconnects to.
            var emulator = SystemInformation.ComputerName + ViewModelConfigure.LocalExtension;
            Directory.CreateDirectory(Path.Combine(ViewModelConfigure.ScanPackFolder, emulator.TrimEnd('.')));
            if (Environment.GetEnvironmentVariable("SPK_STUB_CONTROLLERS") == null)
                Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", emulator + "=127.0.0.1");
            var form = new ControllerHostForm("Emulator configuration (002)");
            form.Shown += (s, e) => form.BeginInvoke(new Action(() =>
            {
                form.ScanControllers.Connect(emulator, true);
                new DialogConfigureEmulator(form, form.ScanControllers, true).ShowDialog(form);
            }));
            Application.Run(form);
        }
    }
}
