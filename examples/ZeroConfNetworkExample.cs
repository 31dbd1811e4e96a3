using System;
using System.Net;
using Makaretu.Dns;
using ZeroConfNetwork;

namespace Examples
{
    /// <summary>
    /// 007 ZeroConfNetwork: discovers controllers by mDNS. Stand-in controllers (names from the
    /// arguments, default ctrlA ctrlB) are announced on this machine with Makaretu.Dns.Multicast
    /// unless the first argument is "--no-announce" (then only what the network announces is found).
    /// </summary>
    public static class ZeroConfNetworkExample
    {
        public static void Run(string[] args)
        {
            bool announce = args.Length == 0 || args[0] != "--no-announce";
            string[] names = args.Length > 0 && announce ? args : new[] { "ctrlA", "ctrlB" };
            using (var sd = new ServiceDiscovery())
            {
                for (int i = 0; announce && i < names.Length; i++)
                {
                    var os = new ServiceProfile(names[i], "_ipgos._tcp", 22, new[] { IPAddress.Loopback });
                    os.AddProperty("probe-port", (2200 + i).ToString());
                    var laser = new ServiceProfile(names[i], "_ipglaser._tcp", (ushort)(5000 + i), new[] { IPAddress.Loopback });
                    laser.AddProperty("cmd_port", (5000 + i).ToString());
                    laser.AddProperty("msg_port", (5100 + i).ToString());
                    laser.AddProperty("username", "laser");
                    laser.AddProperty("ISLOCKED", "0");
                    sd.Advertise(os);
                    sd.Advertise(laser);
                }

                Console.WriteLine("discovering ...");
                foreach (var dev in ZeroConfDevices.Instance.CheckOnceAsync(null).Result)
                {
                    Console.WriteLine("{0} at {1}: command port {2}, message port {3}, user {4}, locked {5}",
                        dev.IdDescription, dev.CommandIpAddress, dev.CommandIpPort, dev.MessageIpPort, dev.UserName, dev.IsLocked);
                }
            }
        }
    }
}
