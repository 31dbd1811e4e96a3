using System;
using System.Collections.Generic;
using System.IO;
using ScanControllerEmulator.ViewModels;
using Xunit;

namespace Tests.ScanControllerEmulatorTests
{
    // The DNS-SD key/value pairs through RegisterDnsServer.dll (stubs/RegisterDnsServer writes them to REGISTERDNSSERVER_TXT).
    public class AnnouncementTests
    {
        [Fact]
        public void ServicesAnnounceTheirPairsAndReplaceThemWhenSentAgain()
        {
            string file = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("REGISTERDNSSERVER_TXT", file);
            try
            {
                var os = new ViewModelServiceOperatingSystem(new Dictionary<string, string> { { "KEY1", "abc" } });
                var laser = new ViewModelServiceLaser(new Dictionary<string, string>());
                os.SendKeyValuePairs();
                os.SendKeyValuePairs();
                laser.SendKeyValuePairs();

                var lines = File.ReadAllLines(file);
                Assert.Equal(7 + 8, lines.Length);
                Assert.Contains("_ipgos._tcp probe-port=3333", lines);
                Assert.Contains("_ipgos._tcp KEY1=abc", lines);
                Assert.Contains("_ipglaser._tcp cmd_port=1064", lines);
            }
            finally
            {
                Environment.SetEnvironmentVariable("REGISTERDNSSERVER_TXT", null);
                File.Delete(file);
            }
        }
    }
}
