using System;
using System.Drawing;
using System.Threading;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;

namespace Examples
{
    /// <summary>
    /// 006 camera capture: the host configures the camera and the scan head, initializes the
    /// DataCaptureController, queues a capture at a location, runs the live view for a moment and
    /// queues a capture again. The camera is the stand-in's (ARENA_STUB_CAMERA_IP, default 127.0.0.1),
    /// the head the ScanPack stand-in's (SPK_STUB_CONTROLLERS, e.g. head1=127.0.0.1).
    /// </summary>
    public static class DataCaptureExample
    {
        public static void Run(string[] args)
        {
            uint sdh = 0;
            if (Environment.GetEnvironmentVariable("SPK_STUB_CONTROLLERS") == null)
                Environment.SetEnvironmentVariable("SPK_STUB_CONTROLLERS", "head1=127.0.0.1");
            ScanPackLib.spk_get_sync_domain("head1", ref sdh);

            Singleton<DataInterface>.Instance.Initialize(new AOConfiguration
            {
                CameraProperties = new CameraProperties
                {
                    CameraType = CameraTypes.BelrirelVision,
                    IPAddress = Environment.GetEnvironmentVariable("ARENA_STUB_CAMERA_IP") ?? "127.0.0.1",
                    Binning = 2,
                    FOV = new SizeF(60f, 50f),
                    Pixels = new SizeF(1224f, 1024f),
                    ExposureTime = 2000d
                },
                ScannerProperties = new ScannerProperties { ScannerHandle = sdh }
            });

            DataCaptureController controller = Singleton<DataCaptureController>.Instance;
            Console.WriteLine("camera initialized: {0}, firmware {1}, {2} px", controller.Initialize(), controller.GetCameraFirmwareVersion(), controller.CameraPixelSize);

            Capture(controller, new Point3d(10f, 5f, 0f));

            int frames = 0;
            controller.ImageCapturedEvent += bitmap => Interlocked.Increment(ref frames);
            controller.Start();
            Thread.Sleep(500);
            controller.Stop();
            Console.WriteLine("live view: {0} frames", frames);

            Capture(controller, new Point3d(-10f, 0f, 0f));
            controller.DestroyCamera();
        }

        private static void Capture(DataCaptureController controller, Point3d location)
        {
            var done = new ManualResetEventSlim();
            controller.PrepareForScan();
            controller.QueueSingleCameraCapture(location, (bitmap, error) =>
            {
                Console.WriteLine("capture at {0},{1}: {2}", location.X, location.Y, bitmap != null ? bitmap.Width + " x " + bitmap.Height : error);
                done.Set();
            });
            done.Wait(10000);
        }
    }
}
