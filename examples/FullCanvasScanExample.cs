using System;
using System.Drawing;
using System.Threading;
using PriraTor;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;

namespace Examples
{
    /// <summary>
    /// 006 full canvas scan: the host configures the camera (the stand-in's) and a ScanPack stand-in head,
    /// initializes the DataCaptureController and scans a 200 x 120 mm canvas as a grid of captures,
    /// printing the progress, the grid and the stitched canvas size.
    /// </summary>
    public static class FullCanvasScanExample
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
                    Binning = 4,
                    FOV = new SizeF(60f, 50f),
                    Pixels = new SizeF(612f, 512f),
                    ExposureTime = 2000d
                },
                ScannerProperties = new ScannerProperties { ScannerHandle = sdh }
            });
            Console.WriteLine("camera: {0}", Singleton<DataCaptureController>.Instance.Initialize());
            using (var scan = new FullCanvasScan())
            {
                scan.ProgressChanged += (s, e) => Console.WriteLine("  {0}/{1}", e.CompletedCaptures, e.TotalCaptures);
                var request = new FullCanvasScanRequest
                {
                    InitialCorner = new Point3d(-100f, -60f, 0f),
                    FinalCorner = new Point3d(100f, 60f, 0f),
                    CaptureWidth = 60,
                    CaptureHeight = 50,
                    Name = "canvas"
                };
                FullCanvasScanResult result = scan.ExecuteAsync(request, CancellationToken.None).Result;
                Console.WriteLine("{0} x {1} grid, {2} captures, {3} failed, canvas {4} x {5}", result.Columns, result.Rows, result.CaptureCount, result.FailedCaptureCount, result.Bitmap.Width, result.Bitmap.Height);
            }
            Singleton<DataCaptureController>.Instance.DestroyCamera();
        }
    }
}
