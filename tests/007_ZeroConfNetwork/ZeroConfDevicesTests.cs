using System.Linq;
using System.Net;
using Makaretu.Dns;
using Xunit;
using ZeroConfNetwork;

namespace Tests.ZeroConfNetworkTests
{
    public class ZeroConfDevicesTests
    {
        [Fact]
        public void CheckOnceFindsAnnouncedControllerWithItsKeys()
        {
            using (var sd = new ServiceDiscovery())
            {
                var os = new ServiceProfile("zcTestCtrl", "_ipgos._tcp", 22, new[] { IPAddress.Loopback });
                os.AddProperty("probe-port", "2222");
                os.AddProperty("KEY1", "ssh-rsa AAA");
                var laser = new ServiceProfile("zcTestCtrl", "_ipglaser._tcp", 5000, new[] { IPAddress.Loopback });
                laser.AddProperty("cmd_port", "5000");
                laser.AddProperty("msg_port", "5001");
                laser.AddProperty("username", "laser");
                laser.AddProperty("ISLOCKED", "0");
                var alone = new ServiceProfile("zcOsOnly", "_ipgos._tcp", 22, new[] { IPAddress.Loopback });
                sd.Advertise(os);
                sd.Advertise(laser);
                sd.Advertise(alone);

                // a null logging window, as 024 passes it
                var devices = ZeroConfDevices.Instance.CheckOnce(null);
                // mDNS runs over UDP: a lost answer is asked again, as the 30 s poll of 024 would
                for (int i = 0; i < 2 && !devices.Any(d => d.Id == "zcTestCtrl"); i++)
                {
                    devices = ZeroConfDevices.Instance.CheckOnce(null);
                }

                var dev = Assert.Single(devices, d => d.Id == "zcTestCtrl");
                Assert.Equal("2222", dev.IpPortString);
                Assert.Equal("ssh-rsa AAA\n", dev.RsaKey);
                Assert.Equal("5000", dev.CommandIpPort);
                Assert.Equal("5001", dev.MessageIpPort);
                Assert.Equal("laser", dev.UserName);
                Assert.Equal("0", dev.IsLocked);
                Assert.Equal("127.0.0.1", dev.CommandIpAddress);
                Assert.DoesNotContain(devices, d => d.Id == "zcOsOnly");
            }
        }
    }
}
