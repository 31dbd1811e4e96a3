using System;
using System.Drawing;
using System.IO;
using PriraTor;
using Point = PriraTor.Point;

namespace Examples
{
    /// <summary>
    /// 006 PriraTor Scanner: list the scan heads, open and lock one, record a vector job and a raster job
    /// (from an image file, `[image]`) to files under %SPK_DATA_DIR%, close. The heads come from the
    /// ScanPack stand-in's setting SPK_STUB_CONTROLLERS (e.g. head1=127.0.0.1).
    /// </summary>
    public static class ScannerExample
    {
        public static void Run(string[] args)
        {
            if (Environment.GetEnvironmentVariable("SPK_DATA_DIR") == null)
                Environment.SetEnvironmentVariable("SPK_DATA_DIR", Path.Combine(Path.GetTempPath(), "spk_data"));
            string image = args.Length > 0 ? args[0] : SampleImage();

            var heads = Scanner.Scanners();
            foreach (ScannerInfo info in heads)
                Console.WriteLine("head {0}: {1}", info.name, info.ConnectionStatus);
            if (heads.Count == 0)
                return;

            using (var scanner = new Scanner(heads[0].name, true, Units.Millimeters))
            {
                Console.WriteLine("opened {0}, canvas {1},{2} .. {3},{4}, {5} C", scanner.Name,
                    scanner.CanvasSize.Start.X, scanner.CanvasSize.Start.Y, scanner.CanvasSize.End.X, scanner.CanvasSize.End.Y, scanner.Temperature);

                var square = new VectorList();
                square.vectors.Add(new Vector(-5, -5, 5, -5));
                square.vectors.Add(new Vector(5, -5, 5, 5));
                square.vectors.Add(new Vector(5, 5, -5, 5));
                square.vectors.Add(new Vector(-5, 5, -5, -5));
                scanner.FileOpen("square");
                scanner.Output(square, new OutputVectorsProperties { PulseEnergy = 10, Pitch = 0.05f, Frequency = 20, Opt = Optimization.Quality });
                scanner.FileClose();

                scanner.FileOpen("image");
                scanner.Output(new RasterList(image, 200, 100, false, 0, 0.1f), new RasterProperties { Pitch = 0.1f, Frequency = 20, PixelCount = 180, Replication = 1, Power = 50 });
                scanner.FileClose();

                string dir = Path.Combine(Environment.GetEnvironmentVariable("SPK_DATA_DIR"), scanner.Name);
                foreach (string file in Directory.GetFiles(dir))
                    Console.WriteLine("recorded {0}: {1} lines", file, File.ReadAllLines(file).Length);
                scanner.Close();
            }
        }

        /// <summary>A small black-on-white image standing in for the host program's artwork.</summary>
        static string SampleImage()
        {
            string path = Path.Combine(Path.GetTempPath(), "priratorsample.png");
            using (var bmp = new Bitmap(120, 40))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillEllipse(Brushes.Black, 10, 5, 30, 30);
                g.FillRectangle(Brushes.Black, 60, 10, 50, 20);
                bmp.Save(path);
            }
            return path;
        }
    }
}
