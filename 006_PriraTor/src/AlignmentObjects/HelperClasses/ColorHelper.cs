/*
 * Provides a gray-level value type for property editing and a comparison that orders images by
 * their mean colour. SortByColor fits Comparison<Image>: it averages each image's pixels and
 * compares the two averages by red, then green, then blue.
 */
using System;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.UIControls;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    public class ColorHelper
    {
        /// <summary>
        /// Gray level shown through its own converter and editor. Color sets red, green and blue to
        /// the same byte, so the default 128 gives a mid gray, and ToString gives "Gray
        /// Scale(128)".
        /// </summary>
        [TypeConverter(typeof(GrayScaleColorConverter))]
        [Editor(typeof(GrayScaleColorEditor), typeof(UITypeEditor)), Serializable]
        public class GrayScaleColor
        {
            private byte gray = 128;

            public byte Value
            {
                get { return gray; }
                set { gray = value; }
            }
            public Color Color
            {
                get { return Color.FromArgb(gray, gray, gray); }
            }

            public override string ToString()
            {
                return $"{grayScale}({gray})";
            }
        }
        private const string grayScale = "Gray Scale";

        /// <summary>
        /// Example: averages (10,200,0) and (20,0,0) give a negative result, because red is
        /// compared first and 10 is below 20; green only matters when red is equal. Each call
        /// recomputes both averages.
        /// </summary>
        public static int SortByColor(Image img1, Image img2)
        {
            Color color1 = GetAverageColor(img1);
            Color color2 = GetAverageColor(img2);

            return CompareColors(color1, color2);
        }

        /// <summary>
        /// Image has no GetPixel, so a Bitmap copy is scanned and disposed afterwards. Each channel
        /// is summed over every pixel and divided by the pixel count with integer division, so
        /// fractions are dropped: red values 100 and 101 average to 100. Alpha is ignored and the
        /// result is opaque.
        /// </summary>
        private static Color GetAverageColor(Image image)
        {
            Bitmap bmp = new Bitmap(image);
            int width = bmp.Width;
            int height = bmp.Height;
            long redPartial = 0;
            long greenPartial = 0;
            long bluePartial = 0;
            long totalPixels = 0;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Color pixelColor = bmp.GetPixel(x, y);
                    redPartial += pixelColor.R;
                    greenPartial += pixelColor.G;
                    bluePartial += pixelColor.B;
                }
            }

            bmp.Dispose();
            totalPixels = width * height;
            redPartial /= totalPixels;
            greenPartial /= totalPixels;
            bluePartial /= totalPixels;

            return Color.FromArgb((int)redPartial, (int)greenPartial, (int)bluePartial);
        }

        private static int CompareColors(Color color1, Color color2)
        {
            // Compare by R first
            if (color1.R != color2.R)
            {
                return color1.R.CompareTo(color2.R);
            }

            // If R is the same, compare by G
            if (color1.G != color2.G)
            {
                return color1.G.CompareTo(color2.G);
            }

            // If both R and G are the same, compare by B
            return color1.B.CompareTo(color2.B);
        }
    }
}
