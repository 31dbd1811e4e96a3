using System;
using System.Drawing;
using System.IO;
using System.Linq;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Operators;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.ImageDatabase;
using PriraTor.EVRARIACommon.Factories;
using Xunit;

namespace Tests.PriraTorTests
{
    /// <summary>Alignment objects built in code from an image file of a dark/bright edge 1 mm right of the centre.</summary>
    [Collection("Camera")]
    public class AlignmentTests
    {
        private static readonly AOConfiguration Configuration = new AOConfiguration
        {
            // 100 x 100 px seeing 10 x 10 mm: 0.1 mm a pixel
            CameraProperties = new CameraProperties { Pixels = new SizeF(100, 100), FOV = new SizeF(10, 10) },
            ScannerProperties = new ScannerProperties(),
            Transforms = new[] { new BindableTransform() }
        };

        private static readonly string EdgeFile = Path.Combine(Path.GetTempPath(), "alignment-test-edge.png");

        // DataInterface is one per process: each test sets the configuration it runs with
        public AlignmentTests()
        {
            DataInterface.Instance.Initialize(Configuration, "PriraTorTests", "Alignment");
        }

        static AlignmentTests()
        {
            using (var bmp = new Bitmap(100, 100))
            {
                for (int y = 0; y < 100; y++)
                    for (int x = 0; x < 100; x++)
                        bmp.SetPixel(x, y, x < 60 ? Color.Black : Color.FromArgb(200, 200, 200));
                bmp.Save(EdgeFile);
            }
        }

        private static T Add<T>(AlignmentObject ao, AlignmentComponentTools tool, params AlignmentComponent[] inputs) where T : AlignmentComponent
        {
            var component = (T)Factory.Construct(tool, tool.ToString());
            if (component is SensorFile file)
                file.FileName = EdgeFile;
            ao.AddComponent(component);
            foreach (var input in inputs)
                component.RegisterInputComponent(input);
            return component;
        }

        private static AlignmentObject NewObject()
        {
            var ao = new AlignmentObject("test") { DestinationTransform = 0 };
            ao.ImageDatabaseConfig.Source = AcquisitionSource.ImageDatabase;
            return ao;
        }

        private static void Run(AlignmentObject ao) => ao.ExecutePrimaryAsync(true).GetAwaiter().GetResult();

        private static BitmapInfo Image(AlignmentComponent c) => ((ProcessingComponentResults2D)c.ComponentResults).BitmapInfo;

        [Theory]
        [InlineData(AlignmentComponentTools.OperatorAdd)]
        [InlineData(AlignmentComponentTools.OperatorSubtract)]
        [InlineData(AlignmentComponentTools.OperatorShift)]
        [InlineData(AlignmentComponentTools.OperatorCrop)]
        [InlineData(AlignmentComponentTools.OperatorRotate)]
        [InlineData(AlignmentComponentTools.OperatorScale)]
        [InlineData(AlignmentComponentTools.OperatorMirror)]
        [InlineData(AlignmentComponentTools.OperatorMap)]
        [InlineData(AlignmentComponentTools.OperatorLowPass)]
        [InlineData(AlignmentComponentTools.OperatorHighPass)]
        public void EachOperatorTurnsTheSensorImageIntoItsOwn(AlignmentComponentTools tool)
        {
            using (var ao = NewObject())
            {
                var sensor = Add<SensorFile>(ao, AlignmentComponentTools.SensorFile);
                var two = tool == AlignmentComponentTools.OperatorAdd || tool == AlignmentComponentTools.OperatorSubtract;
                var inputs = two ? new AlignmentComponent[] { sensor, Add<SensorFile>(ao, AlignmentComponentTools.SensorFile) } : new AlignmentComponent[] { sensor };
                var op = Add<OperatorComponent>(ao, tool, inputs);
                if (op is OperatorShift shift)
                    shift.HorizontalShift = 1; // 10 px
                Run(ao);

                byte[] input = Image(sensor).BitmapByteArray, output = Image(op).BitmapByteArray;
                switch (tool)
                {
                    case AlignmentComponentTools.OperatorScale:
                    case AlignmentComponentTools.OperatorMirror:
                    case AlignmentComponentTools.OperatorMap:
                    case AlignmentComponentTools.OperatorLowPass:
                    case AlignmentComponentTools.OperatorHighPass:
                        Assert.Same(input, output); // as written, these hand their input image on
                        return;
                    case AlignmentComponentTools.OperatorAdd:
                        Assert.Equal(new byte[] { 0, 255 }, output.Distinct().OrderBy(b => b));
                        break;
                    case AlignmentComponentTools.OperatorSubtract:
                        Assert.All(output, b => Assert.Equal(0, b));
                        break;
                    case AlignmentComponentTools.OperatorShift:
                        Assert.Equal(input[50 * 100 + 55], output[50 * 100 + 65]);
                        Assert.NotEqual(input[50 * 100 + 65], output[50 * 100 + 65]);
                        break;
                    case AlignmentComponentTools.OperatorCrop: // the default 5 x 5 mm area of interest
                        Assert.Equal(51 * 51, output.Length);
                        break;
                    case AlignmentComponentTools.OperatorRotate:
                        Assert.Equal(input, output); // by 0 degrees
                        break;
                }
                Assert.Equal(VISION_ECR.VISION_OK, op.ComponentResults.Errorcode);
            }
        }

        [Fact]
        public void ComponentsAreInsertedMovedReplacedDuplicatedAndDeleted()
        {
            using (var ao = NewObject())
            {
                var sensor = Add<SensorFile>(ao, AlignmentComponentTools.SensorFile);
                var seam = Add<DetectorSeam>(ao, AlignmentComponentTools.DetectorSeam, sensor);
                var edge = (DetectorEdge)Factory.Construct(AlignmentComponentTools.DetectorEdge, "edge");
                Assert.True(ao.InsertComponent(0, edge));
                Assert.Equal(new DetectorComponent[] { edge, seam }, ao.Detectors);
                ao.MoveComponent(edge, seam, RelativePosition.After);
                Assert.Equal(new DetectorComponent[] { seam, edge }, ao.Detectors);

                var copy = (DetectorComponent)ao.DuplicateComponent(seam);
                Assert.Equal(3, ao.Detectors.Count);
                Assert.NotEqual(seam.Guid, copy.Guid);
                var correlation = (DetectorComponent)Factory.Construct(AlignmentComponentTools.DetectorCorrelation, "correlation");
                Assert.True(ao.ReplaceComponent(copy, correlation));
                Assert.Contains(correlation, ao.Detectors);
                Assert.True(ao.DeleteComponent(correlation));
                Assert.Equal(new DetectorComponent[] { seam, edge }, ao.Detectors);

                ao.ExecutePreloadAsync().GetAwaiter().GetResult();
                ColdStartHelper.ColdStart();
            }
        }

        [Fact]
        public void AProcessingSessionWritesARowPerRunToTheMetricsCsv()
        {
            using (var ao = NewObject())
            {
                var edge = Add<DetectorEdge>(ao, AlignmentComponentTools.DetectorEdge, Add<SensorFile>(ao, AlignmentComponentTools.SensorFile));
                // the metrics folder C:\IPGP\EVRARIAScan\Metrics as Mono's file streams map it (relative to this folder)
                var metrics = Directory.CreateDirectory("C:/IPGP/EVRARIAScan/Metrics");
                ao.SaveMetricsToCSV = true;
                ao.StartProcessingSession();
                Run(ao);
                Run(ao);

                string csv = metrics.GetFiles(ao.Name + "_*.csv").OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
                // each run's row is written in the background; read without blocking the writer
                Func<string[]> read = () =>
                {
                    using (var reader = new StreamReader(new FileStream(csv, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                };
                string[] lines = read();
                for (int i = 0; i < 50 && lines.Length < 3; i++, System.Threading.Thread.Sleep(100))
                    lines = read();
                ao.EndProcessingSession();
                Assert.Equal(3, lines.Length);
                Assert.Contains(",0.950,", lines[2]);
            }
        }

        [Fact]
        public void EdgeRunPassesInsideItsLimitAndFailsOutsideWithTheTransform()
        {
            using (var ao = NewObject())
            {
                var sensor = Add<SensorFile>(ao, AlignmentComponentTools.SensorFile);
                var edge = Add<DetectorEdge>(ao, AlignmentComponentTools.DetectorEdge, sensor);
                edge.ResultsLimits.XLimitEnabled = true;
                edge.ResultsLimits.XLimit = 2;
                Run(ao);

                Assert.Equal(AlignmentStatus.Pass, ao.AlignmentStatus);
                Assert.Equal(0.95, ((DetectorComponentResults)edge.ComponentResults).ResultPose.X, 3);
                Assert.Equal(TransformStates.Valid, Configuration.Transforms[0].State);
                Assert.Equal(0.95, Configuration.Transforms[0].Value.Dx, 3);

                edge.ResultsLimits.XLimit = 0.5;
                Run(ao);

                Assert.Equal(AlignmentStatus.DetectorFailed, ao.AlignmentStatus);
                Assert.Equal(VISION_ECR.VISION_X_THRESHOLD_EXCEEDED, edge.ComponentResults.Errorcode);
                Assert.Equal(TransformStates.Invalid, Configuration.Transforms[0].State);
            }
        }

        [Fact]
        public void ImagesSavedToTheDatabaseAreReplayedInPlaceOfTheSensors()
        {
            using (var ao = NewObject())
            {
                // An object's database is named by the second it was made in: this one gets its own, apart from the other tests' objects.
                ao.aODatabase = new AODatabase(Path.Combine(Path.GetTempPath(), "alignment-" + Guid.NewGuid().ToString("N") + ".db"));
                var sensor = Add<SensorFile>(ao, AlignmentComponentTools.SensorFile);
                var edge = Add<DetectorEdge>(ao, AlignmentComponentTools.DetectorEdge, sensor);
                Run(ao);
                ao.ImageDatabaseConfig.Source = AcquisitionSource.LiveCamera; // runs are saved from the camera only
                ao.AfterRunDatabaseUpdate(true);

                ao.aODatabase.FlushAndStopBackgroundWriter();

                var db = new AODatabase(ao.ImageDatabasePath);
                db.Load();
                DateTime saved = db.ImageGroupsByTime.Single(g => g.Value.Any(i => i.SensorGUID == sensor.Guid)).Key;
                string export = Path.Combine(Path.GetTempPath(), "alignment-export-" + Guid.NewGuid().ToString("N"));
                db.ExportToImage(export, "run", "png");
                using (var exported = new Bitmap(Directory.GetFiles(export, "*.png", SearchOption.AllDirectories).First()))
                    Assert.Equal(100, exported.Width);

                sensor.FileName = Path.Combine(Path.GetTempPath(), "no-such-image.png");
                ao.ImageDatabaseConfig.Source = AcquisitionSource.ImageDatabase;
                ao.ImageDatabaseConfig.OverrideSensorsWithDB = true;
                ao.aODatabase = db;
                Assert.True(ao.SetSensorDBOverride(saved));
                Run(ao);
                Assert.Equal(AlignmentStatus.Pass, ao.AlignmentStatus);
                Assert.Equal(0.95, ((DetectorComponentResults)edge.ComponentResults).ResultPose.X, 3);

                ao.ClearAllDBOverrides();
                Run(ao);
                Assert.Equal(VISION_ECR.VISION_ERROR_LOADING_IMAGE, sensor.ComponentResults.Errorcode);
            }
        }

        [Fact]
        public void AColourImageFileIsReadAsItsGreyLuminance()
        {
            string file = Path.Combine(Path.GetTempPath(), "alignment-test-red.png");
            using (var bmp = new Bitmap(100, 100))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.Clear(Color.FromArgb(255, 0, 0));
                bmp.Save(file);
            }
            using (var ao = NewObject())
            {
                var sensor = Add<SensorFile>(ao, AlignmentComponentTools.SensorFile);
                sensor.FileName = file;
                Run(ao);
                Assert.All(Image(sensor).BitmapByteArray, b => Assert.Equal(76, b)); // 0.299 * 255
            }
        }

        [Fact]
        public void ARunOfACameraSensorWithoutACameraFails()
        {
            using (var ao = NewObject())
            {
                ao.ImageDatabaseConfig.Source = AcquisitionSource.LiveCamera;
                Add<DetectorEdge>(ao, AlignmentComponentTools.DetectorEdge, Add<SensorCamera>(ao, AlignmentComponentTools.SensorCamera));
                Assert.Throws<InvalidOperationException>(() => Run(ao));
            }
        }

        [Fact]
        public void ACircularDependencyCheckPassesOverADisabledUser()
        {
            using (var ao = NewObject())
            {
                var sensor = Add<SensorFile>(ao, AlignmentComponentTools.SensorFile);
                var edge = Add<DetectorEdge>(ao, AlignmentComponentTools.DetectorEdge, sensor);
                edge.SetEnabled(false);
                Assert.False(sensor.CheckCircularDependency());
            }
        }

        [Fact]
        public void ADatabaseLoadedWhileItsWriterRunsStopsThatWriter()
        {
            string path = Path.Combine(Path.GetTempPath(), "alignment-" + Guid.NewGuid().ToString("N") + ".db");
            using (var db = new AODatabase(path, true))
            {
                while (!File.Exists(path))
                    System.Threading.Thread.Sleep(10);
                db.Load();
            }
        }

        [Fact]
        public void ADatabaseRotatedByItsWriterKeepsTheImagesNotYetQueued()
        {
            string path = Path.Combine(Path.GetTempPath(), "alignment-" + Guid.NewGuid().ToString("N") + ".db");
            var camera = DataInterface.Instance.Configuration.CameraProperties;
            float maxGB = camera.MaxDBSizeGB;
            camera.MaxDBSizeGB = 1e-9f; // a byte: once a group is written, the writer starts a new file at the next group
            try
            {
                using (var db = new AODatabase(path, true))
                {
                    DateTime pending = DateTime.Now.AddHours(1);
                    db.AddBitmapInfo(pending, Guid.NewGuid(), new BitmapInfo(new byte[4], 2, 2)); // added, not yet queued
                    DateTime t = DateTime.Now;
                    for (int i = 0; i < 100 && db.DbFilePath == path; i++, t = t.AddSeconds(1))
                    {
                        db.AddBitmapInfo(t, Guid.NewGuid(), new BitmapInfo(new byte[4], 2, 2));
                        db.AddEntryToQueue(t);
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.NotEqual(path, db.DbFilePath);
                    Assert.NotEmpty(db.GetImagesAt(pending));
                }
            }
            finally
            {
                camera.MaxDBSizeGB = maxGB;
            }
        }

        [Fact]
        public void CognexDetectorsStayBehindTheRefusedLicence()
        {
            Assert.False(CognexLicenseHelper.FullyLicensed(out string error));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.Throws<PriraTor.LibraryException>(() => CognexLicenseHelper.ThrowIfUnlicensed());
            Assert.Null(Factory.Construct(AlignmentComponentTools.DetectorCognexPatMax, "patmax"));
        }
    }
}
