using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using PriraTor;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon.Events;
using PriraTor.EVRARIACommon.Factories;
using Xunit;

namespace Tests.PriraTorTests
{
    /// <summary>Camera captures through the DataCaptureController and the full canvas scan, on the camera stand-in.</summary>
    [Collection("Camera")]
    public class CameraCaptureTests : IDisposable
    {
        static DataCaptureController Controller => Singleton<DataCaptureController>.Instance;

        public CameraCaptureTests()
        {
            Singleton<DataInterface>.Instance.Initialize(new AOConfiguration
            {
                CameraProperties = new CameraProperties
                {
                    CameraType = CameraTypes.BelrirelVision,
                    IPAddress = Environment.GetEnvironmentVariable("ARENA_STUB_CAMERA_IP") ?? "127.0.0.1",
                    Binning = 4,
                    FOV = new SizeF(60f, 50f),
                    Pixels = new SizeF(608f, 512f),
                    ExposureTime = 1000d
                },
                ScannerProperties = new ScannerProperties(),
                Transforms = new[] { new BindableTransform() }
            });
            Assert.True(Controller.Initialize());
        }

        public void Dispose()
        {
            Controller.DestroyCamera();
        }

        static string CaptureAt(Point3d location, out BitmapInfo image)
        {
            BitmapInfo captured = null;
            string error = null;
            var done = new ManualResetEventSlim();
            Controller.QueueSingleCameraCapture(location, (bitmap, message) => { captured = bitmap; error = message; done.Set(); });
            Assert.True(done.Wait(10000));
            image = captured;
            return error;
        }

        static FullCanvasScanRequest Request(float halfWidth, float halfHeight)
        {
            return new FullCanvasScanRequest
            {
                InitialCorner = new Point3d(-halfWidth, -halfHeight, 0f),
                FinalCorner = new Point3d(halfWidth, halfHeight, 0f),
                CaptureWidth = 60,
                CaptureHeight = 50,
                Name = "test"
            };
        }

        [Fact]
        public void QueuedAndLiveCapturesHaveTheCameraSize()
        {
            Assert.Equal(new Size(608, 512), Controller.CameraPixelSize);
            Assert.Null(CaptureAt(new Point3d(5f, 5f, 0f), out BitmapInfo image));
            Assert.Equal(608, image.Width);
            Assert.Equal(512, image.Height);

            int frames = 0;
            GenericDelegate<BitmapInfo> count = bitmap => Interlocked.Increment(ref frames);
            Controller.ImageCapturedEvent += count;
            Assert.True(Controller.Start());
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref frames) >= 3, 5000));
            Assert.True(Controller.Stop());
            Controller.ImageCapturedEvent -= count;

            Assert.Null(CaptureAt(new Point3d(-5f, 0f, 0f), out image));
            Assert.Equal(608, image.Width);
        }

        [Fact]
        public void CaptureWithoutACameraFails()
        {
            Controller.DestroyCamera();
            Assert.NotNull(CaptureAt(new Point3d(0f, 0f, 0f), out BitmapInfo image));
            Assert.Null(image);
        }

        [Fact]
        public void AlignmentObjectRunsOnACameraCapture()
        {
            using (var ao = new AlignmentObject("camera test"))
            {
                var sensor = (SensorCamera)Factory.Construct(AlignmentComponentTools.SensorCamera, "camera");
                var detector = (DetectorEdge)Factory.Construct(AlignmentComponentTools.DetectorEdge, "edge");
                ao.AddComponent(sensor);
                ao.AddComponent(detector);
                detector.RegisterInputComponent(sensor);
                ao.DestinationTransform = 0;
                ao.ImageDatabaseConfig.Source = AcquisitionSource.LiveCamera;

                ao.ExecutePrimaryAsync(true).GetAwaiter().GetResult();

                Assert.Equal(AlignmentComponentStatus.Pass, sensor.AlignmentComponentStatus);
                BitmapInfo image = ((ProcessingComponentResults2D)sensor.ComponentResults).BitmapInfo;
                Assert.Equal(608, image.Width);
                Assert.Equal(512, image.Height);
                Assert.NotEqual(AlignmentComponentStatus.None, detector.AlignmentComponentStatus);
            }
        }

        [Fact]
        public void FullCanvasScanCapturesTheGridAndStitchesIt()
        {
            var progress = new List<int>();
            using (var scan = new FullCanvasScan())
            {
                scan.ProgressChanged += (sender, e) => { lock (progress) progress.Add(e.TotalCaptures); };
                FullCanvasScanResult result = scan.ExecuteAsync(Request(100f, 60f), CancellationToken.None).Result;

                // 200 x 120 mm in captures of 60 x 50 mm overlapping by a tenth
                Assert.Equal(4, result.Columns);
                Assert.Equal(3, result.Rows);
                Assert.Equal(12, result.CaptureCount);
                Assert.Equal(0, result.FailedCaptureCount);
                Assert.Equal(12, progress.Count);
                Assert.Equal((int)Math.Round(200.0 * 608 / 60), result.Bitmap.Width);
                Assert.Equal((int)Math.Round(120.0 * 512 / 50), result.Bitmap.Height);
            }
        }

        [Fact]
        public void FullCanvasScanFillsFailedCapturesAndWaitsForABusyCamera()
        {
            using (var scan = new FullCanvasScan())
            {
                Assert.True(Controller.TryReserveCameraOperation(CameraOperationKind.CameraFovCalibration, out CameraOperationReservation busy));
                using (busy)
                {
                    var refused = Assert.Throws<AggregateException>(() => scan.ExecuteAsync(Request(20f, 20f), CancellationToken.None).Wait());
                    Assert.IsType<InvalidOperationException>(refused.InnerException);
                }

                Controller.DestroyCamera();
                FullCanvasScanResult result = scan.ExecuteAsync(Request(20f, 20f), CancellationToken.None).Result;
                Assert.Equal(1, result.CaptureCount);
                Assert.Equal(1, result.FailedCaptureCount);
                Assert.Equal(FullCanvasScan.DefaultFailedCaptureGrayValue, result.Bitmap.BitmapByteArray[result.Bitmap.BitmapByteArray.Length / 2]);
            }
        }
    }
}
