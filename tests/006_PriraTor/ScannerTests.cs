using System;
using System.IO;
using System.Linq;
using PriraTor;
using Xunit;
using Point = PriraTor.Point;

namespace Tests.PriraTorTests
{
    /// <summary>Scanner jobs against the ScanPack stand-in (heads from SPK_STUB_CONTROLLERS, jobs recorded under SPK_DATA_DIR).</summary>
    [Collection("ScanPack stand-in")]
    public class ScannerTests : IDisposable
    {
        const string Head = "PriraTorHead";
        static readonly string Data = Path.Combine(Path.GetTempPath(), "priratordata" + Guid.NewGuid().ToString("N"));
        readonly Scanner scanner;

        public ScannerTests()
        {
            Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", Head + "=127.0.0.1");
            Environment.SetEnvironmentVariable("SPK_DATA_DIR", Data);
            scanner = new Scanner(Head, true, Units.Millimeters);
        }

        public void Dispose()
        {
            scanner.Dispose();
        }

        static VectorList Vectors(int n)
        {
            var list = new VectorList();
            for (int i = 0; i < n; i++)
                list.vectors.Add(new Vector(i, 0, i + 1, 0));
            return list;
        }

        string[] Recorded(string job)
        {
            return File.ReadAllLines(Path.Combine(Data, Head, job + ".vdf"));
        }

        [Fact]
        public void ListsHeadsLockedWhileOpenAndReleasedOnClose()
        {
            Assert.Equal(ConnectionStatus.Busy, Scanner.Scanners().Single(s => s.name == Head).ConnectionStatus);
            scanner.Close();
            Assert.Equal(ConnectionStatus.Available, Scanner.Scanners().Single(s => s.name == Head).ConnectionStatus);

            var e = Assert.Throws<LibraryException>(() => scanner.Flush());
            Assert.Contains("SPK_SYNC_DOMAIN_NOT_AVAILABLE", e.Message);
            e = Assert.Throws<LibraryException>(() => scanner.TimePeriod);
            Assert.Contains("(SPK_SYNC_DOMAIN_NOT_AVAILABLE), Handle: 0.", e.Message);
            Assert.Throws<LibraryException>(() => new Scanner(4242u));
        }

        [Fact]
        public void WeldJobIsSentInRunsOfEqualPowerOffset()
        {
            var weld = new WeldVectorsProperties { LaserPower = 100, LaserPowerAlt = 50, Velocity = 20 };
            scanner.FileOpen("weld");
            scanner.Output(Vectors(3), weld, new float[] { 0, 0, 10 }, new float[] { 0, 0, -10 });
            scanner.FileClose();

            var lines = Recorded("weld");
            Assert.Contains(lines, l => l.StartsWith("config_weld_vectors velocity 20 power 100 power_alt 50 "));
            Assert.Contains(lines, l => l.StartsWith("config_weld_vectors velocity 20 power 110 power_alt 45 "));
            Assert.Equal(new[] { "vectors 2", "vectors 1" }, lines.Where(l => l.StartsWith("vectors")));
            Assert.Equal(100f, weld.LaserPower);
            Assert.Equal(50f, weld.LaserPowerAlt);

            scanner.SendFile(Path.Combine(Data, Head, "weld.vdf"));
            string controllerFiles = Environment.GetEnvironmentVariable("SPK_STUB_DIR") ?? "/tmp/ScanPackStub";
            Assert.Equal(lines, File.ReadAllLines(controllerFiles + "/" + Head + "/home/laser/weld.vdf"));

            scanner.FileOpen("short");
            Assert.Throws<LibraryException>(() => scanner.Output(Vectors(2), weld, new float[] { 0, 10 }, new float[] { 0 }));
            scanner.FileClose();
            Assert.DoesNotContain(Recorded("short"), l => l.StartsWith("vectors"));
        }

        [Fact]
        public void PointAndRasterJobsAreRecorded()
        {
            var points = new PointList();
            points.points.Add(new Point(1, 2, 0));
            points.points.Add(new Point(4, 6, 0));
            scanner.FileOpenData("spots");
            scanner.Output(points, new OutputPointsProperties { PulseEnergy = 3, Opt = Optimization.Speed });
            scanner.FileCloseData();
            Assert.Equal(new[] { "1 2 0", "4 6 0" }, File.ReadAllLines(Path.Combine(Data, Head, "spots.xyz")));

            var raster = new Raster(new Point(0, 1), 40, 0.1f, 0x0F);
            scanner.FileOpen("raster");
            scanner.Output(new RasterList(raster), new RasterProperties { Pitch = 0.1f, PixelCount = 32, Power = 60 });
            scanner.FileClose();
            Assert.Contains("raster 0 1 0 2 0000000f 0000000f", Recorded("raster"));
            Assert.Equal(40, scanner.RasterParameters.PixelCount);
        }

        [Fact]
        public void StatusPortsAxesAndPolygonKeepWhatIsSet()
        {
            Assert.True(scanner.IsDone());
            Assert.Equal(25f, scanner.Temperature);
            scanner.PortB.Value = 0x30;
            Assert.Equal(0x30u, scanner.PortB.Value);
            scanner.OutJobID = 7;
            Assert.Equal(7u, scanner.OutJobID);

            scanner.Stage.Move(new Point(1, 2, 3));
            Assert.Equal(2f, scanner.Stage.Position.Y);
            scanner.Stage.ClearCount(Stage.StageSelect.B);
            Assert.Equal(0f, scanner.Stage.Position.Y);
            Assert.Equal(1f, scanner.Stage.Position.X);
            scanner.Rotary.Enable = true;
            scanner.Rotary.Radius = 12.5f;
            Assert.True(scanner.Rotary.Enable);
            Assert.Equal(12.5f, scanner.Rotary.Radius);
            scanner.Polygon.RPM = 3000;
            Assert.Equal(3000f, scanner.Polygon.RPM);
            scanner.Coordination.Mode = Coordination.CoordinationMode.StageTrack;
            Assert.Equal(Coordination.CoordinationMode.StageTrack, scanner.Coordination.Mode);
        }
    }
}
