using System;
using System.Drawing;
using System.IO;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.EVRARIACommon.Factories;

namespace Examples
{
    /// <summary>
    /// 006 alignment engine: an alignment object built in code from an image file (a dark/bright edge
    /// 1 mm right of the centre), run to its status, the detector pose and the destination transform.
    /// </summary>
    public static class AlignmentObjectsExample
    {
        public static void Run(string[] args)
        {
            // The host's configuration: a 100 x 100 px camera seeing 10 x 10 mm, one transform slot.
            var configuration = new AOConfiguration
            {
                CameraProperties = new CameraProperties { Pixels = new SizeF(100, 100), FOV = new SizeF(10, 10) },
                ScannerProperties = new ScannerProperties(),
                Transforms = new[] { new BindableTransform() }
            };
            DataInterface.Instance.Initialize(configuration, "ExampleCompany", "ExampleProduct");

            string file = Path.Combine(Path.GetTempPath(), "alignment-edge.png");
            using (var bmp = new Bitmap(100, 100))
            {
                for (int y = 0; y < 100; y++)
                    for (int x = 0; x < 100; x++)
                        bmp.SetPixel(x, y, x < 60 ? Color.Black : Color.White);
                bmp.Save(file);
            }

            using (var ao = new AlignmentObject("example"))
            {
                var sensor = (SensorFile)Factory.Construct(AlignmentComponentTools.SensorFile, "file");
                sensor.FileName = file;
                var detector = (DetectorEdge)Factory.Construct(AlignmentComponentTools.DetectorEdge, "edge");
                ao.AddComponent(sensor);
                ao.AddComponent(detector);
                detector.RegisterInputComponent(sensor);
                ao.DestinationTransform = 0;
                ao.ImageDatabaseConfig.Source = AcquisitionSource.ImageDatabase;

                ao.ExecutePrimaryAsync(true).GetAwaiter().GetResult();

                var result = (DetectorComponentResults)detector.ComponentResults;
                var xform = configuration.Transforms[0].Value;
                Console.WriteLine("status: {0}", ao.AlignmentStatus);
                Console.WriteLine("pose: x {0:0.###} y {1:0.###} rz {2:0.###} (metric {3:0.###})", result.ResultPose.X, result.ResultPose.Y, result.ResultPose.RZ, result.CalculatedMetric);
                Console.WriteLine("transform ({0}): [{1} {2} {3}; {4} {5} {6}]", configuration.Transforms[0].State,
                    xform.Xx, xform.Yx, xform.Dx, xform.Xy, xform.Yy, xform.Dy);
            }
        }
    }
}
