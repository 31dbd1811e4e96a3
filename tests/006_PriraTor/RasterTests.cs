using System;
using System.Drawing;
using System.IO;
using System.Linq;
using PriraTor;
using Xunit;
using Point = PriraTor.Point;

namespace Tests.PriraTorTests
{
    public class RasterTests
    {
        static bool Bit(Raster r, int i)
        {
            return (r.PixelArray[i / 32] & (1u << (i % 32))) != 0;
        }

        [Fact]
        public void ImageBecomesOneDitheredRasterPerRow()
        {
            var file = Path.Combine(Path.GetTempPath(), "priratorimg" + Guid.NewGuid().ToString("N") + ".png");
            using (var bmp = new Bitmap(40, 20))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Black);
                    g.FillRectangle(Brushes.White, 20, 0, 20, 20);
                }
                bmp.Save(file);
            }

            var rasters = new RasterList(file, 100, 100, false, 0, 0.1f);

            Assert.Equal(45, rasters.Count);
            Raster first = rasters.m_rasters[0];
            Assert.Equal(90u, first.NPixels);
            Assert.Equal(-0.1f * 45 / 2 + 0.1f, first.Center.Y, 4);
            Assert.True(Bit(first, 80) && !Bit(first, 10));

            var inverted = new RasterList(file, 100, 100, true, 0, 0.1f);
            Assert.True(!Bit(inverted.m_rasters[0], 80) && Bit(inverted.m_rasters[0], 10));
        }

        [Fact]
        public void FillRastersCoverTheClosedShapeOnly()
        {
            var fill = new FillProperties();
            var square = new[] { new Vector(0, 0, 1, 0), new Vector(1, 0, 1, 1), new Vector(1, 1, 0, 1), new Vector(0, 1, 0, 0) };
            fill.OriginalVectorList.vectors.Add(new Vector(5, 5, 9, 5));
            fill.OriginalVectorList.vectors.AddRange(square);

            var rasters = new RasterList(fill, fill.OriginalVectorList, 0, 0.25f);

            Assert.Equal(-0.5f, rasters.m_rasters[0].Center.Y, 4);
            Assert.Equal(5u, rasters.m_rasters[1].NPixels);
            Assert.True(rasters.m_rasters.Skip(1).Take(3).All(r => Enumerable.Range(0, 5).All(i => Bit(r, i))));
        }

        [Fact]
        public void RasterRefusesANullCenterAndPrintsWithoutPixels()
        {
            var r = new Raster(new Point(1, 2), 64, 0.1f);
            Assert.Throws<LibraryException>(() => r.Center = null);
            r.Center = new Point(3, 4);
            Assert.Equal(3f, r.Center.X);
            Assert.StartsWith("Raster @(0,0)", new Raster().ToString());
        }
    }
}
