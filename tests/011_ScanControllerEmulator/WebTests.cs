using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ScanControllerEmulator.ViewModels;
using Utilities.OutputArea;
using Xunit;

namespace Tests.ScanControllerEmulatorTests
{
    // Real HTTP requests to the web processor over loopback; pages come from <data root>/www/Pages.
    public class WebTests : IDisposable
    {
        private readonly EmulatorHarness emulator = new EmulatorHarness();
        private readonly string pages;

        public WebTests()
        {
            pages = Path.Combine(emulator.DataRoot, "www", "Pages");
            Directory.CreateDirectory(Path.Combine(pages, "logs dir"));
            Directory.CreateDirectory(Path.Combine(emulator.DataRoot, "home", "laser"));
        }

        public void Dispose() => emulator.Dispose();

        private string Get(string path)
        {
            var stream = emulator.Connect(s => new ViewModelProcessorWeb(emulator.Root, new ViewModelTCPListenerWebServer(emulator.Root, DisplayMessage.MessageOrigin.WebServer, "w", 0, DisplayMessage.MessageSource.WebServer), s));
            var request = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: emulator\r\n\r\n");
            stream.Write(request, 0, request.Length);
            return new StreamReader(stream).ReadToEnd();
        }

        [Fact]
        public void IsEmulatorAndLockAnswer()
        {
            Assert.Equal("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\n\r\n\r\n\r\n\r\nYes.\n\n", Get("/IsEmulator"));
            Assert.EndsWith("System is not locked", Get("/cgi-bin/lock.sh"));
        }

        [Fact]
        public void PagesAndCgiScriptsComeFromTheDataRoot()
        {
            File.WriteAllText(Path.Combine(pages, "index.html"), "<html>emulator</html>");
            File.WriteAllText(Path.Combine(pages, "fakerpms.txt"), "laser-1.2.3\n");
            File.WriteAllText(Path.Combine(emulator.DataRoot, "home", "laser", "job.xml"), "<job/>");

            var index = Get("/");
            Assert.StartsWith("HTTP/1.1 200 OK\r\nContent-Type: text/HTML\r\n", index);
            Assert.EndsWith("<html>emulator</html>", index);
            Assert.EndsWith("\r\nlaser-1.2.3\n", Get("/cgi-bin/rpm.sh"));
            Assert.EndsWith("XML files present:\n\n\n\njob.xml\nDone.", Get("/cgi-bin/ls-xml.sh"));
        }

        [Fact]
        public void DateAndUptimeAreInTheControllerFormat()
        {
            Assert.Matches(new Regex(@"\r\n\w{3} \w{3} \d\d \d\d:\d\d:\d\d UTC \d{4}\nDone\.\n\n$"), Get("/cgi-bin/date.sh"));
            Assert.Matches(new Regex(@"\r\n \d\d:\d\d:\d\d up \d+ days, \d+:\d\d,  0 users,  load average: 0\.01, 0\.02, 0\.05\nDone\.\n\n$"), Get("/cgi-bin/uptime.sh"));
        }

        [Fact]
        public void SystemLogTokensAreFilledIn()
        {
            emulator.Root.ViewModelEmulatorSettings.ListeningPortCommands = 1064;
            File.WriteAllText(Path.Combine(pages, "fakeSysLog.txt"), "$!Timestamp:0:0:0$ $!Hostname$ cmd=$!CommandPort$ $!Nope$ plain\n");
            var log = Get("/syslog.txt");
            Assert.Matches(new Regex(@"\r\n\w{3} \d\d \d\d:\d\d:\d\d \(hostname not found\) cmd=1064 !Nope plain\n$"), log);
        }

        [Fact]
        public void FilesDirectoriesAndMissingPaths()
        {
            File.WriteAllText(Path.Combine(pages, "logs dir", "run.sh"), "echo hi\n");

            var listing = Get("/logs%20dir");
            Assert.Contains("<title>Index of /logs dir/</title>", listing);
            Assert.Contains("<a href=\"run.sh\">run.sh</a>", listing);
            Assert.Contains("application/octet-stream", listing);
            Assert.EndsWith("\r\necho hi\n", Get("/logs%20dir/run.sh"));
            Assert.StartsWith("HTTP/1.1 404 Not Found\r\n", Get("/missing.txt"));
        }

        [Fact]
        public void ListingShowsWhenEachEntryWasLastWritten()
        {
            string file = Path.Combine(pages, "logs dir", "old.txt"), folder = Path.Combine(pages, "logs dir", "sub");
            File.WriteAllText(file, "x");
            Directory.CreateDirectory(folder);
            var written = new DateTime(2020, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(file, written);
            File.SetLastAccessTimeUtc(file, written.AddYears(-19));
            Directory.SetLastWriteTimeUtc(folder, written);
            Directory.SetLastAccessTimeUtc(folder, written.AddYears(-19));

            var listing = Get("/logs%20dir");
            Assert.Equal(2, Regex.Matches(listing, written.ToString("yyyy-MMM-dd HH:mm:ss")).Count);
        }

        [Fact]
        public void StoredSettingsAreLoaded()
        {
            var stored = (System.Configuration.ApplicationSettingsBase)typeof(ViewModelEmulatorSettings).Assembly
                .GetType("ScanControllerEmulator.Properties.Settings").GetProperty("Default").GetValue(null);
            stored["ListeningPortCommands"] = 2064;
            stored["BridgeStatusIntervalMilliseconds"] = 100;
            try
            {
                var settings = new ViewModelEmulatorSettings(emulator.Root);
                Assert.Equal(2064, settings.ListeningPortCommands);
                Assert.Equal(100, settings.BridgeStatusIntervalMilliseconds);
            }
            finally
            {
                stored.Reload();
            }
        }
    }
}
