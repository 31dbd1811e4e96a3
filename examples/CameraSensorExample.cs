using System;
using System.Drawing;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.EVRARIACommon.Factories;

namespace Examples
{
    /// <summary>
    /// 006 alignment engine with a camera sensor: the host configures the camera (the stand-in's,
    /// ARENA_STUB_CAMERA_IP, default 127.0.0.1), initializes the DataCaptureController and runs an
    /// alignment object whose camera sensor feeds an edge detector; prints the capture, status and pose.
    /// </summary>
    public static class CameraSensorExample
    {
        public static void Run(string[] args)
        {
            var configuration = new AOConfiguration
            {
                CameraProperties = new CameraProperties
                {
                    CameraType = CameraTypes.BelrirelVision,
                    IPAddress = Environment.GetEnvironmentVariable("ARENA_STUB_CAMERA_IP") ?? "127.0.0.1",
                    Binning = 4,
                    FOV = new SizeF(60f, 50f),
                    Pixels = new SizeF(608f, 512f),
                    ExposureTime = 2000d
                },
                ScannerProperties = new ScannerProperties(),
                Transforms = new[] { new BindableTransform() }
            };
            DataInterface.Instance.Initialize(configuration, "ExampleCompany", "ExampleProduct");
            Console.WriteLine("camera connected: {0}", Singleton<DataCaptureController>.Instance.Initialize());

            using (var ao = new AlignmentObject("camera example"))
            {
                var sensor = (SensorCamera)Factory.Construct(AlignmentComponentTools.SensorCamera, "camera");
                var detector = (DetectorEdge)Factory.Construct(AlignmentComponentTools.DetectorEdge, "edge");
                ao.AddComponent(sensor);
                ao.AddComponent(detector);
                detector.RegisterInputComponent(sensor);
                ao.DestinationTransform = 0;
                ao.ImageDatabaseConfig.Source = AcquisitionSource.LiveCamera;

                ao.ExecutePrimaryAsync(true).GetAwaiter().GetResult();

                BitmapInfo image = ((ProcessingComponentResults2D)sensor.ComponentResults).BitmapInfo;
                Console.WriteLine("camera sensor: {0}, captured {1} x {2}", sensor.AlignmentComponentStatus, image.Width, image.Height);
                var result = (DetectorComponentResults)detector.ComponentResults;
                Console.WriteLine("status: {0}", ao.AlignmentStatus);
                Console.WriteLine("pose: x {0:0.###} y {1:0.###} rz {2:0.###}", result.ResultPose.X, result.ResultPose.Y, result.ResultPose.RZ);
            }
            Singleton<DataCaptureController>.Instance.DestroyCamera();
        }
    }
}
