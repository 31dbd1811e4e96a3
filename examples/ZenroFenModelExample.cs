using System;
using System.IO;
using System.Linq;
using System.Net;
using Makaretu.Dns;
using ZenroFen.Model;

namespace Examples
{
    /// <summary>
    /// 021 ZenroFenModel: the report collectors as the problem report runs them, into a folder
    /// (argument, default /tmp/ZenroFen): the computer environment (its Windows tools are called and
    /// fail here), the controller environment of the controllers Zeroconf sees (a stand-in controller,
    /// ctrlZ, is announced on this machine with Makaretu.Dns.Multicast; nothing answers its message,
    /// web or SFTP ports) and the scan information. Lists the files each collector gathered.
    /// </summary>
    public static class ZenroFenModelExample
    {
        public static void Run(string[] args)
        {
            string directory = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "ZenroFen");
            Directory.CreateDirectory(directory);
            using (var sd = new ServiceDiscovery())
            {
                var os = new ServiceProfile("ctrlZ", "_ipgos._tcp", 22, new[] { IPAddress.Loopback });
                var laser = new ServiceProfile("ctrlZ", "_ipglaser._tcp", 5000, new[] { IPAddress.Loopback });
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
            }
        }
    }
}
