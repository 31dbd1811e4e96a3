using PriraTor;
using ScanPackHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PriraTor
{
    class RastersFromBitmap: Support
    {

        public string ImageFileName;
        public Bitmap OrigBMP;

        public float  Rotation; // Rotation of rendered bitmap in radians
        public List<Raster> rasters = new List<Raster>();
        public bool    InvertColor;

        public RastersFromBitmap()
        {
            Rotation = (float)0.0;
        }
        public void SetBitmap(string imageFileName)
        {
            ImageFileName = imageFileName;
            OrigBMP = (Bitmap)Image.FromFile(ImageFileName);
            OrigBMP.SetResolution(96, 96);
        }


        public class FastBitmap
        {
            private Bitmap workingBitmap = null;
            private int width = 0;
            BitmapData bitmapData = null;
            private unsafe byte* pBase = null;

            struct PixelData
            {
                public byte blue;
                public byte green;
                public byte red;
                public byte alpha;
                public override string ToString() { return "(" + alpha.ToString() + ", " + red.ToString() + ", " + green.ToString() + ", " + blue.ToString() + ")"; }
            }
            private unsafe PixelData* pixelData = null;

            public unsafe FastBitmap(Bitmap inputBitmap)
            {
                workingBitmap = inputBitmap;
            }

            public unsafe void LockImage()
            {
                Rectangle bounds = new Rectangle(System.Drawing.Point.Empty, workingBitmap.Size);

                width = (int)(bounds.Width * sizeof(PixelData));
                if (width % 4 != 0) width = 4 * (width / 4 + 1);

                bitmapData = workingBitmap.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                pBase = (byte*)bitmapData.Scan0.ToPointer();
            }

            public unsafe Color GetPixel(int x, int y)
            {
                pixelData = (PixelData*)(pBase + y * width + x * sizeof(PixelData));
                return (Color.FromArgb(pixelData->alpha, pixelData->red, pixelData->green, pixelData->blue));
            }
            public float GetBrightness(int x, int y, out Color c)
            {
                c = GetPixel(x, y);
                return c.GetBrightness();
            }
            public unsafe Color GetPixelNext()
            {
                pixelData++;
                return (Color.FromArgb(pixelData->alpha, pixelData->red, pixelData->green, pixelData->blue));
            }

            public unsafe void SetPixel(int x, int y, Color color)
            {
                PixelData* data = (PixelData*)(pBase + y * width + x * sizeof(PixelData));
                data->alpha = color.A;
                data->red = color.R;
                data->green = color.G;
                data->blue = color.B;
            }

            public unsafe void UnlockImage()
            {
                workingBitmap.UnlockBits(bitmapData);
                bitmapData = null;
                pBase = null;
            }
        }

        // Rotate, scale and dither the loaded bitmap and convert it into a
        // list of rasters, one per pixel row.

        public List<Raster> ConvertBmp2Rasters(int max_width, int max_height,
             bool invertColor, float rotationRadians, float pitch)
        {
            Bitmap tileBitmap = (Bitmap)Image.FromFile (System.IO.Path.Combine (SupportFilesPath (), "tile.bmp"));
            int tileWidth = tileBitmap.Width;
            int tileHeight = tileBitmap.Height;

            double rotatedWidth = Math.Abs (Math.Cos (rotationRadians));
            double rotatedHeight = Math.Abs (Math.Sin (rotationRadians));
            int newWidth = (int)(OrigBMP.Width * rotatedWidth + OrigBMP.Height * rotatedHeight);
            int newHeight = (int)(OrigBMP.Width * rotatedHeight + OrigBMP.Height * rotatedWidth);

            Bitmap rotatedSuppliedBmp = new Bitmap (newWidth, newHeight);

            using (Graphics gr = Graphics.FromImage (rotatedSuppliedBmp))
            {
                // flip vertically, then rotate about the center
                gr.TranslateTransform (0, newHeight);
                gr.ScaleTransform (1.0f, -1.0f);
                gr.TranslateTransform (newWidth / 2f, newHeight / 2f); //move pivot to center
                gr.RotateTransform ((float)(rotationRadians * -180f / Math.PI)); //rotate
                gr.TranslateTransform (-(float)OrigBMP.Width / 2f, -(float)OrigBMP.Height / 2f); //move pivot back;
                gr.DrawImage (OrigBMP, new System.Drawing.Point (0, 0));
            }

            // Scale source bitmap to fit the output bitmap
            float ImageAspect = (float)rotatedSuppliedBmp.Height / (float)rotatedSuppliedBmp.Width;
            int width, height;
            if (ImageAspect > (float)max_height / (float)max_width)
            {
                height = max_height;
                width = (int)((float)max_height * (float)rotatedSuppliedBmp.Width / (float)rotatedSuppliedBmp.Height);
            }
            else
            {
                width = (int)(max_width * 0.9);  // keep a margin so the text doesn't run off the edge
                height = (int)(ImageAspect * width);
            }
            Bitmap ScaledBmp = ResizeImage (rotatedSuppliedBmp, width, height);
            Bitmap finalBmp = new Bitmap (ScaledBmp.Width, ScaledBmp.Height);

            for (int i =0; i < ScaledBmp.Width; i++)
            {
                for (int j = 0; j < ScaledBmp.Height; j++)
                {
                    Color pixelColor = ScaledBmp.GetPixel (i, j);
                    double PixelValue = 0.299 * pixelColor.R + 0.587 * pixelColor.G + 0.114 * pixelColor.B;
                    Color tilePixColor = tileBitmap.GetPixel (i % tileWidth, j % tileHeight);
                    double tilePixelValue = 0.299 * tilePixColor.R + 0.587 * tilePixColor.G + 0.114 * tilePixColor.B;

                    if (PixelValue > tilePixelValue)
                    {
                        finalBmp.SetPixel (i,j, Color.White);
                    }
                }
            }



            Point start = new Point(0, -pitch * finalBmp.Height / 2);
            Raster raster = new Raster(start, (uint)finalBmp.Width, pitch, 0);
            Rectangle newRect = new Rectangle(0, 0, finalBmp.Width, finalBmp.Height);
            BitmapData bitmapInBits = finalBmp.LockBits(newRect, ImageLockMode.ReadOnly, finalBmp.PixelFormat);
            IntPtr scan0pixelPointer = bitmapInBits.Scan0;
            int bytes = Math.Abs(bitmapInBits.Stride) * finalBmp.Height;
            byte[] argbValues = new byte[bytes];
            Marshal.Copy(scan0pixelPointer, argbValues, 0, bytes);

            int wordsPerLine = (int)(0.9999 + finalBmp.Width / 32f);
            uint[] binaryword = new uint[wordsPerLine];
            char[] binaryImage = new char[ScaledBmp.Width];

            for (int j = 0; j < finalBmp.Height; j++)
            {
                for (int i = 0; i < wordsPerLine; i++)
                {
                    binaryword[i] = 0;
                }
                for (int i = 0; i < finalBmp.Width; i++)
                {
                    binaryImage[i] = (argbValues[j * finalBmp.Width * 4 + i * 4] > 0) ? '1' : '0';
                }

                for (int i = 0; i < binaryImage.Length; i++)
                {
                    if (((binaryImage[i] == '1') & !invertColor) | ((binaryImage[i] == '0') & invertColor))
                    {
                        binaryword[i / 32] |= ((uint)1) << (i % 32);
                    }
                }
                start.Y += pitch;
                raster.Center.Set (start);
                raster.Fill(binaryword, (uint)finalBmp.Width);
                rasters.Add((Raster)raster.Clone());
            }

            return rasters;
        }

        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            var NewBitmap = new Bitmap(width, height);
            using (var Gfx = Graphics.FromImage((System.Drawing.Image)NewBitmap))
            {
                Gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Gfx.DrawImage(image, 0, 0, width, height);
            }
            return NewBitmap;
        }
    }
}


namespace PriraTor
{
    /// <summary>
    /// Exception to be thrown in case of inserting a
    /// check digit to a GTIN is not possible. This can be
    /// the case if there are non-digit characters contained in
    /// the string to insert the check digit into.
    /// </summary>
    public class GTINCheckDigitInsertionException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message to show</param>
        /// <param name="inner">The inner exception originally thrown</param>
        public GTINCheckDigitInsertionException(string message, Exception inner = null) : base(message, inner) { }

        /// <summary>
        /// Get the error message.
        /// </summary>
        /// <param name="formatProvider">Use to make region specific number formats.
        /// You may use CultureInfo.CurrentCulture.</param>
        /// <param name="formatString">Use to create a special format string. Must supply
        /// these paramters: {0} - Message, {1} inner exception message string.
        /// One example would be: "First message was: {0}. Inner message was: {1}"</param>
        /// <returns></returns>
        public virtual string ToFormattedString(IFormatProvider formatProvider, string formatString)
        {
            return String.Format(formatProvider, formatString, Message, InnerExceptionAsString);
        }

        /// <summary>
        /// Return the inner exception as a string.
        /// </summary>
        public string InnerExceptionAsString
        {
            get
            {
                if (InnerException == null)
                    return String.Empty;
                else
                    return InnerException.ToString();
            }
        }
    }

    /// <summary>
    /// Exception to be thrown in case inserting a check digit
    /// in a GTIN is not possible because the input string
    /// is too small.
    /// </summary>
    public class GTINCheckDigitInsertionExceptionLengthTooSmall : GTINCheckDigitInsertionException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message to show</param>
        /// <param name="inner">The inner exception originally thrown</param>
        public GTINCheckDigitInsertionExceptionLengthTooSmall(string message, Exception inner = null) : base(message, inner) { }

        /// <summary>
        /// Get the error message.
        /// </summary>
        /// <param name="formatProvider">Use to make region specific number formats.
        /// You may use CultureInfo.CurrentCulture.</param>
        /// <param name="formatString">Use to create a special format string. Must supply
        /// these paramters: {0} - Message, {1} inner exception message string.
        /// One example would be: "First message was: {0}. Inner message was: {1}"</param>
        /// <returns></returns>
        public override string ToFormattedString(IFormatProvider formatProvider, string formatString)
        {
            return String.Format(formatProvider, formatString, Message, InnerExceptionAsString);
        }
    }

    /// <summary>
    /// Exception to be thrown in case inserting a check digit
    /// in a GTIN is not possible because there are characters
    /// contained that have an ASCII value above 128.
    /// </summary>
    public class GTINCheckDigitInsertionExceptionCharacterOutOfRange : GTINCheckDigitInsertionException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message to show</param>
        /// <param name="gtin">The GTIN that generated the exception</param>
        /// <param name="outOfRangeCharacter">The character with a value
        /// above 128 that was detected.</param>
        /// <param name="index">The index at which the out of range character
        /// was detected.</param>
        public GTINCheckDigitInsertionExceptionCharacterOutOfRange(string message, string gtin, char outOfRangeCharacter, int index) : this(message, null, gtin, outOfRangeCharacter, index) { }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message to show</param>
        /// <param name="inner">The inner exception originally thrown</param>
        /// <param name="gtin">The GTIN that generated the exception</param>
        /// <param name="outOfRangeCharacter">The character with a value
        /// above 128 that was detected.</param>
        /// <param name="index">The index at which the out of range character
        /// was detected.</param>
        public GTINCheckDigitInsertionExceptionCharacterOutOfRange(string message, Exception inner, string gtin, char outOfRangeCharacter, int index) : base(message, inner)
        {
            OutOfRangeCharacter = outOfRangeCharacter;
            Gtin = gtin ?? String.Empty;
            Index = index;
        }

        /// <summary>
        /// Gets the GTIN.
        /// </summary>
        public string Gtin { get; private set; }
        /// <summary>
        /// Gets the out of range character.
        /// </summary>
        public char OutOfRangeCharacter { get; private set; }
        /// <summary>
        /// Gets the index of the out of range character
        /// that was detected.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Get the error message.
        /// </summary>
        /// <param name="formatProvider">Use to make region specific number formats.
        /// You may use CultureInfo.CurrentCulture.</param>
        /// <param name="formatString">Use to create a special format string. Must supply
        /// these paramters: {0} - Message, {1} - GTIN that generated the exception,
        /// {2} - out of rnage character that was detected, {3} - index of the character +1,
        /// {4} inner exception message string.
        /// One example would be: "First message was: {0}. The attempted wrongly converted GTIN is: {1}.
        /// The character out of range character is: {2}. {3} Inner message was: {4}".</param>
        /// <returns></returns>
        public override string ToFormattedString(IFormatProvider formatProvider, string formatString)
        {
            return String.Format(formatProvider, formatString, new object[] { Message, Gtin, OutOfRangeCharacter, Index + 1, InnerExceptionAsString });
        }
    }

}
