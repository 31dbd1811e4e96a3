using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Makaretu.Dns;

namespace Examples
{
    /// <summary>
    /// The network side of the stand-in controllers (stubs/ScanPack) on this machine: each controller
    /// of SPK_STUB_CONTROLLERS is announced by mDNS at its address (unless the caller announces it), and
    /// its web pages are served there (port 80): /cgi-bin/rpm.sh lists the RPMs the controller took in
    /// (SPK_STUB_DIR/&lt;name&gt;/rpms), /IsEmulator answers Yes for a controller whose version list names
    /// an emulator, /cgi-bin/uptime.sh gives this machine's uptime and load as uptime prints them, and
    /// /cgi-bin/ifconfig.sh the interface that reaches the controller's address, with its counters.
    /// </summary>
    internal static class ControllerWebPages
    {
        public static void Start(bool announce = true)
        {
            var controllers = (Environment.GetEnvironmentVariable("SPK_STUB_CONTROLLERS") ?? string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('=')).ToList();
            var listener = new HttpListener();
            foreach (var address in controllers.Select(x => x.Length > 1 ? x[1] : "127.0.0.1").Distinct())
            {
                listener.Prefixes.Add("http://" + address + ":80/");
            }
            listener.Start();
            var announcer = new ServiceDiscovery();
            if (announce)
            {
                foreach (var controller in controllers)
                {
                    var address = IPAddress.Parse(controller.Length > 1 ? controller[1] : "127.0.0.1");
                    announcer.Advertise(new ServiceProfile(controller[0], "_ipgos._tcp", 22, new[] { address }));
                    var laser = new ServiceProfile(controller[0], "_ipglaser._tcp", 5000, new[] { address });
                    laser.AddProperty("username", "laser");
                    announcer.Advertise(laser);
                }
            }
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    var name = controllers.FirstOrDefault(x => (x.Length > 1 ? x[1] : "127.0.0.1") == context.Request.LocalEndPoint.Address.ToString())?[0];
                    var folder = Path.Combine(Environment.GetEnvironmentVariable("SPK_STUB_DIR") ?? "/tmp/ScanPackStub", name ?? string.Empty);
                    string page = null;
                    if (context.Request.Url.AbsolutePath == "/cgi-bin/rpm.sh")
                    {
                        page = (File.Exists(Path.Combine(folder, "rpms")) ? File.ReadAllText(Path.Combine(folder, "rpms")) : string.Empty) + "Done.\n";
                    }
                    else if (context.Request.Url.AbsolutePath == "/IsEmulator")
                    {
                        var versions = Path.Combine(folder, "versions");
                        page = File.Exists(versions) && File.ReadAllText(versions).Contains("is really an emulator") ? "Yes.\n" : "No.\n";
                    }
                    else if (context.Request.Url.AbsolutePath == "/cgi-bin/uptime.sh")
                    {
                        var up = TimeSpan.FromSeconds(double.Parse(File.ReadAllText("/proc/uptime").Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture));
                        var load = File.ReadAllText("/proc/loadavg").Split(' ');
                        page = $" {DateTime.UtcNow:HH:mm:ss} up {(int)up.TotalDays} days, {up:h\\:mm},  load average: {load[0]}, {load[1]}, {load[2]}\nDone.\n";
                    }
                    else if (context.Request.Url.AbsolutePath == "/cgi-bin/ifconfig.sh")
                    {
                        var address = context.Request.LocalEndPoint.Address;
                        var nic = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(a => new { n, a }))
                            .FirstOrDefault(x => x.a.Address.AddressFamily == AddressFamily.InterNetwork && x.a.IPv4Mask != null && Masked(x.a.Address, x.a.IPv4Mask) == Masked(address, x.a.IPv4Mask));
                        var statistics = nic?.n.GetIPv4Statistics();
                        page = nic == null ? "Done.\n" : $"{nic.n.Name}  inet addr:{address}  Mask:{nic.a.IPv4Mask}\n      RX bytes:{statistics.BytesReceived}  TX bytes:{statistics.BytesSent}\nDone.\n";
                    }
                    context.Response.StatusCode = page == null ? 404 : 200;
                    var bytes = Encoding.UTF8.GetBytes(page ?? string.Empty);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        private static uint Masked(IPAddress address, IPAddress mask) =>
            BitConverter.ToUInt32(address.GetAddressBytes(), 0) & BitConverter.ToUInt32(mask.GetAddressBytes(), 0);
    }
}
