using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Makaretu.Dns;
using ZenroFen.Model;

namespace Examples
{
    /// <summary>
    /// 021 ZenroFenModel: the report collectors as the problem report runs them, into a folder
    /// (first argument, default /tmp/ZenroFen): the computer environment (its Windows tools are called and
    /// fail here), the controller environment of the controllers Zeroconf sees and the scan information.
    /// Lists the files each collector gathered. The controller is a stand-in, ctrlZ at 127.0.0.21, announced
    /// with Makaretu.Dns.Multicast: its message port (ControllerMessagePort), web pages (ControllerWebPages)
    /// and SFTP side (stubs/ControllerSftp's sshd, whose key for laser is announced as KEY1..KEYn), with a
    /// file system laid out here: a part record of two parts, an RPM list of two packages, and the files
    /// given after the folder (.xml, .vdf, .csv into home/laser, others into var/log; two of each kind
    /// written here when none are given).
    /// </summary>
    public static class ZenroFenModelExample
    {
        public static void Run(string[] args)
        {
            string directory = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "ZenroFen");
            Directory.CreateDirectory(directory);
            var address = IPAddress.Parse("127.0.0.21");
            // sshd wants the chroot root's all the way up, which /tmp (or a clone under it) is not: under /srv
            string root = "/srv/ControllerSftp/ctrlZ";
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
            Directory.CreateDirectory(Path.Combine(root, "home/laser"));
            Directory.CreateDirectory(Path.Combine(root, "var/log"));
            Directory.CreateDirectory(Path.Combine(root, "tmp"));
            File.WriteAllText(Path.Combine(root, "tmp/evraria-part-record.xml"), "<parts>\n  <part Part=\"system infrastructure\" Version=\"1.0.0.0\" Description=\"Controller operating system and services\"/>\n  <part Part=\"scanner firmware\" Version=\"2.3.1.0\" Description=\"Galvo scanner FPGA logic\"/>\n</parts>\n");
            File.WriteAllText(Path.Combine(root, "tmp/rpm-output.txt"), "evraria-system-1.0.0-1.armv7l\nevraria-scanner-2.3.1-1.armv7l\nDone.\n");
            string[] files = args.Skip(1).ToArray();
            if (files.Length == 0)
            {
                File.WriteAllText(Path.Combine(root, "home/laser/ScanHead.xml"), "<ScanHead Name=\"ctrlZ\" Lens=\"F254\"/>\n");
                File.WriteAllText(Path.Combine(root, "home/laser/Calibration.csv"), "axis,offset,gain\nx,0.02,1.001\ny,-0.01,0.999\n");
                File.WriteAllText(Path.Combine(root, "var/log/messages"), DateTime.Now.ToString("MMM d HH:mm:ss") + " ctrlZ laserd: started\n");
                File.WriteAllText(Path.Combine(root, "var/log/dmesg"), "[    0.000000] Booting ctrlZ\n");
            }
            foreach (string file in files)
            {
                bool configuration = new[] { ".xml", ".vdf", ".csv" }.Contains(Path.GetExtension(file).ToLowerInvariant());
                File.Copy(file, Path.Combine(root, configuration ? "home/laser" : "var/log", Path.GetFileName(file)), true);
            }

            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/ControllerSftp/controller-sftp.sh"));
            using (var sshd = Process.Start(new ProcessStartInfo("bash", $"{script} {address} {root} 600") { UseShellExecute = false }))
            using (var sd = new ServiceDiscovery())
            {
                for (int i = 0; i < 100 && !Listening(address, 22); i++)
                {
                    Thread.Sleep(100);
                }
                ControllerMessagePort.Start(address, 5100, "/tmp/evraria-part-record.xml", "/tmp/rpm-output.txt");
                Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "ctrlZ=" + address);
                ControllerWebPages.Start(announce: false);

                var os = new ServiceProfile("ctrlZ", "_ipgos._tcp", 22, new[] { address });
                string[] key = File.ReadAllLines(root + ".sshd/laser_key");
                for (int i = 0; i < key.Length; i++)
                {
                    os.AddProperty("KEY" + (i + 1), key[i]);
                }
                var laser = new ServiceProfile("ctrlZ", "_ipglaser._tcp", 5000, new[] { address });
                laser.AddProperty("cmd_port", "5000");
                laser.AddProperty("msg_port", "5100");
                laser.AddProperty("username", "laser");
                laser.AddProperty("ISLOCKED", "0");
                sd.Advertise(os);
                sd.Advertise(laser);

                ComputerEnvironment computer = new ComputerEnvironment();
                computer.SaveComputerEnvironment(directory);
                EvrariaControllerEnvironment controllers = new EvrariaControllerEnvironment();
                controllers.SaveControllerEnvironment(directory, 0);
                EvrariaScanInfo scanInfo = new EvrariaScanInfo();
                scanInfo.GetEvrariaScanInfo(directory);
                scanInfo.GetEvrariaScanDllVersionInfo(directory);

                foreach (IArchiveFileProvider provider in new IArchiveFileProvider[] { computer, controllers, scanInfo })
                {
                    foreach (ArchiveFile file in provider.EssentialFiles.Concat(provider.HighPriorityFiles).Concat(provider.MediumPriorityFiles).Concat(provider.LowPriorityFiles))
                    {
                        Console.WriteLine($"{provider.GetType().Name}: {file.ArchiveFileName} <- {file.FileName}");
                    }
                }
                // SIGTERM, which timeout hands on to sshd
                Process.Start("kill", sshd.Id.ToString()).WaitForExit();
                sshd.WaitForExit(10000);
            }
        }

        private static bool Listening(IPAddress address, int port)
        {
            try
            {
                using (var client = new TcpClient(address.ToString(), port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
