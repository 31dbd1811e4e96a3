using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZenroFen.Model;
using ZeroConfDeviceInfo = ZeroConfNetwork.ZeroConfDeviceInfo;

namespace Tests.ZenroFenModel
{
    // 021's controller environment against the stand-in controller on loopback: its message port the
    // ZenroFenModel example's, its SFTP side stubs/ControllerSftp's sshd (chrooted under /srv: sshd wants
    // the chroot root's all the way up, which /tmp, or a clone under it, is not).
    public class ControllerEnvironmentTests
    {
        private const string Address = "127.0.0.27";

        [Fact]
        public void VersionsPackagesAndFilesComeFromTheController()
        {
            string binaries = AppDomain.CurrentDomain.BaseDirectory;
            string root = Path.Combine("/srv/ControllerSftp", Guid.NewGuid().ToString("N"));
            string report = Path.Combine(Path.GetTempPath(), "zf-" + Guid.NewGuid().ToString("N"));
            string script = Path.GetFullPath(Path.Combine(binaries, "../../../stubs/ControllerSftp/controller-sftp.sh"));
            using (var sshd = Process.Start(new ProcessStartInfo("bash", $"{script} {Address} {root} 120") { UseShellExecute = false }))
            {
                try
                {
                    for (int i = 0; i < 100 && !Listening(); i++)
                    {
                        Thread.Sleep(100);
                    }
                    File.WriteAllText(Path.Combine(root, "tmp/evraria-part-record.xml"), "<parts><part Part=\"FPGA\" Version=\"1.2\" Description=\"Scanner logic\"/><part Part=\"Kernel\" Version=\"4.19\" Description=\"Linux\"/></parts>");
                    File.WriteAllText(Path.Combine(root, "tmp/rpm-output.txt"), "evraria-app-1.0-1.rpm\nevraria-fpga-2.1-3.rpm\nDone.\n");
                    File.WriteAllText(Path.Combine(root, "home/laser/ScanHead.xml"), "<ScanHead Name=\"ctrlT\"/>");
                    var lastlog = new byte[] { 0x01, 0x00, 0x0A, 0xFF, 0x0D, 0x0A, 0x80, 0x00 };
                    File.WriteAllBytes(Path.Combine(root, "var/log/lastlog"), lastlog);
                    Examples.ControllerMessagePort.Start(IPAddress.Parse(Address), 5100, "/tmp/evraria-part-record.xml", "/tmp/rpm-output.txt");
                    var info = new ZeroConfDeviceInfo("ctrlT", Address, null) { MessageIpAddress = Address, MessageIpPort = "5100", UserName = "laser", RsaKey = File.ReadAllText(root + ".sshd/laser_key") };
                    var controller = new ControllerEnvironment(info);

                    // Under the test host Mono now and then reports SSH.NET's finished loopback connect after 021's
                    // 1 s timeout (GetVersionInfo then answers true): ask again, twice at most.
                    for (int attempt = 0; controller.GetVersionInfo(report) && attempt < 2; attempt++)
                    {
                    }
                    Assert.Equal(new[] { "FPGA 1.2 Scanner logic", "Kernel 4.19 Linux" }, controller.ControllerSoftwareVersions.VersionInfo.Select(x => $"{x.Part} {x.Version} {x.Description}"));
                    Assert.Equal(new[] { "evraria-app-1.0-1.rpm", "evraria-fpga-2.1-3.rpm" }, controller.ControllerPackages.PackageVersions);

                    controller.GetAllFiles(report);
                    controller.CopyAllFiles(controller.GenerateRootDirectory(report));
                    Assert.Equal("<ScanHead Name=\"ctrlT\"/>", File.ReadAllText(controller.GenerateRootDirectory(report) + @"\home\laser\ScanHead.xml"));

                    // a binary log of the medium priority files comes byte for byte
                    controller.CopyAllMediumFiles(controller.GenerateRootDirectory(report));
                    Assert.Equal(lastlog, File.ReadAllBytes(controller.GenerateRootDirectory(report) + @"\var\log\lastlog"));
                }
                finally
                {
                    // SIGTERM, which timeout hands on to sshd
                    Process.Start("kill", sshd.Id.ToString()).WaitForExit();
                    sshd.WaitForExit(10000);
                    Directory.Delete(root, true);
                    Directory.Delete(root + ".sshd", true);
                    if (Directory.Exists(report))
                    {
                        Directory.Delete(report, true);
                    }
                }
            }
        }

        private static bool Listening()
        {
            try
            {
                using (var client = new TcpClient(Address, 22))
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
