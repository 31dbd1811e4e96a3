/*
 * Converts between GDI+ bitmaps and raw pixel byte arrays, draws detector overlays and graphics
 * paths onto bitmaps, saves images to disk, and builds camera pixel-to-work and pixel-to-draw
 * transforms. Three of the four byte-array converters share one static lock, so only one of them
 * runs at a time. The transform builders read camera scale, offset, rotation, field of view and
 * flip flags, plus the scanner handle, from the DataInterface singleton, and ask ScanPack for the
 * local Jacobian at the image center. DrawDetectorResults passes a grayscale bitmap and the
 * detector's pixel-to-work transform to DrawAOIAndEdgeOnBitmap, which orients the image through
 * PixelToDrawTransform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using devDept.Geometry;
using DSize = System.Drawing.Size;
using System.Runtime.InteropServices;
using Point3d = devDept.Geometry.Point3D;
using Point3d_EVRARIA = PriraTor.AlignmentObjects.HelperClasses.Point.Point3d;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Cognex.VisionPro;
using Cognex.VisionPro.CalibFix;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.UIControls.Visualizations;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using System.Drawing.Drawing2D;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    /// <summary>
    /// This class contains several helper functions for manipulating images and data related to them
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// Grey luminance of the blue-green-red pixel at offset (weights 0.299, 0.587, 0.114, rounded).
        /// </summary>
        internal static byte Luminance(byte[] bgr, int offset)
        {
            // Integer fixed point: the weights are scaled by 1000 and the added 500 rounds to
            // nearest. Pure red (B 0, G 0, R 255) gives 76245 + 500 = 76745, and 76745 / 1000 =
            // 76. White gives 255. For 4-byte pixels the byte at offset + 3 is not read.
            return (byte)(((bgr[offset + 2] * 299) + (bgr[offset + 1] * 587) + (bgr[offset] * 114) + 500) / 1000);
        }

        internal static void SaveImage(System.Drawing.Bitmap bitmap)
        {
            // The filter text comes from resources, RestoreDirectory puts the process's current
            // directory back after the dialog closes, and the using block disposes the dialog.
            using (System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = @"C:\",
                Filter = Properties.Resources.ImageFiles + " (*.bmp;*.jpg;*.jpeg;*.png)|*.bmp;*.jpg;*.jpeg;*.png|All files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true
            })
            {

            // On cancel nothing is written and the clone is never made.
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Clone the bitmap to ensure the original remains unchanged and accessible after saving.
                System.Drawing.Bitmap savedBitmap = (System.Drawing.Bitmap)bitmap.Clone();

                // Append the current date and time to the file name
                string filePath = sfd.FileName;
                string directory = Path.GetDirectoryName(filePath);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
                // Lowercasing lets names such as "part.PNG" match the valid-extension list and the
                // format checks below.
                string extension = Path.GetExtension(filePath).ToLower();
                // The suffix is an underscore plus year, month, day, an underscore, and hour,
                // minute, second, so repeated saves under one chosen name do not overwrite each
                // other.
                string datePart = DateTime.Now.ToString("_yyyyMMdd_HHmmss");

                // Check if the file extension is valid; if not, default to .bmp
                string[] validExtensions = { ".bmp", ".jpg", ".jpeg", ".png" };
                // An unknown or missing extension falls back to BMP, e.g. "part.tif" is saved as
                // "part" plus the timestamp plus ".bmp", in BMP format.
                if (!validExtensions.Contains(extension))
                {
                    extension = ".bmp";
                }

                string newFileName = fileNameWithoutExtension + datePart + extension;
                string newFilePath = Path.Combine(directory, newFileName);

                // The format follows the final extension, so the file contents always match its
                // name.
                System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Bmp;
                // Determine the file format based on the new file extension and save the cloned bitmap
                if (extension == ".jpg" || extension == ".jpeg")
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                else if (extension == ".png")
                    format = System.Drawing.Imaging.ImageFormat.Png;

                // Disposing in finally frees the clone even when Save throws. The exception still
                // reaches the caller.
                try
                {
                    savedBitmap.Save(newFilePath, format);
                }
                finally
                {
                    // Dispose of the cloned bitmap after saving
                    savedBitmap.Dispose();
                }
            }
            }
        }

        /// <summary>
        /// The bitmap is drawn on in place and is never reassigned, so ref does not change the
        /// caller's reference here.
        /// </summary>
        internal static void DrawGraphicsCollectionOnBitmap(List<GraphicsCollectionItem> graphicsCollection, ref System.Drawing.Bitmap bitmap)
        {
            // An empty collection skips creating a Graphics, and the bitmap is left untouched.
            if (graphicsCollection.Count > 0)
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphicsCollection.ForEach(
                        (gc) =>
                            {
                                // Change settings of the graphics object on a per-object basis
                                // as the color and pen thickness may differ
                                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                // Each item gets its own pen, disposed after its path is drawn,
                                // because color and thickness vary per item.
                                using (Pen pen = new Pen(gc.PenColor, gc.PenThickness))
                                {
                                    graphics.DrawPath(pen, gc.Path);
                                }
                            }
                        );
                }
            }
        }

        /// <summary>
        /// Inserts the suffix between the base name and the extension, e.g. "img\a.bmp" becomes
        /// "img\a_gr.bmp". A bare name "a.bmp" has an empty directory and becomes "a_gr.bmp".
        /// </summary>
        internal static String GetGraphicsBitmapFileName(String bitmapFileName)
        {
            // Construct graphics bitmap file path
            string directoryPath = Path.GetDirectoryName(bitmapFileName);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(bitmapFileName);
            string originalExtension = Path.GetExtension(bitmapFileName);

            return Path.Combine(directoryPath, fileNameWithoutExtension + GRAPHICS_BITMAP_FILENAME_SUFFIX + originalExtension);
        }

        /// <summary>
        /// With the delay below, the wait for a pixel format is capped at about 1000 × 10 ms = 10
        /// seconds.
        /// </summary>
        private static readonly int BitmapToByteArrayRetryDontCareMaxTryCount = 1000;
        private static readonly int BitmapToByteArrayRetryDontCareMaxTryDelay_ms = 10;

        /// <summary>
        /// Appended by GetGraphicsBitmapFileName to name the companion graphics bitmap.
        /// </summary>
        private static string GRAPHICS_BITMAP_FILENAME_SUFFIX = "_gr";

        // Object for locking critical section
        private static readonly object _bitmapLock = new object();

        /// <summary>
        /// Waits until the bitmap reports a defined pixel format, retrying for a limited number of cycles.
        /// </summary>
        /// <param name="bmp"></param>
        public static void WaitForPixelFormatToSettle(Bitmap bmp)
        {
            // Post-increment in the loop test means the count passes the maximum only when every
            // check saw Undefined. If the format settles on the first check, the count ends at 1.
            // If it never settles, the last test increments the count to 1001 and the method
            // throws. A format that settles on the thousandth check leaves the count at 1000, so
            // no exception is thrown.
            int dontCareTryCount = 0;
            // Needed because frame grabs that are more than 8bpp seem to take longer to get the correct
            // pixel format
            while (dontCareTryCount++ < BitmapToByteArrayRetryDontCareMaxTryCount && bmp.PixelFormat == PixelFormat.Undefined)
            {
                System.Threading.Thread.Sleep(BitmapToByteArrayRetryDontCareMaxTryDelay_ms);
            }
            if (dontCareTryCount > BitmapToByteArrayRetryDontCareMaxTryCount)
            {
                throw new Exception(string.Format("WaitForPixelFormatToSettle did not complete in {0} cycles of {1} each.", BitmapToByteArrayRetryDontCareMaxTryCount, BitmapToByteArrayRetryDontCareMaxTryDelay_ms));
            }
        }

        /// <summary>
        /// Converts a 32 bits per pixel ARGB bitmap into a raw 'scan0' byte array.
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] BitmapToByteArrayPixelFormat32(Bitmap bmp)
        {
            // The shared lock serializes this method with the grayscale conversions in both
            // directions.
            lock (_bitmapLock)
            {
                // Waiting first keeps an Undefined format that is still settling from failing the
                // Format32bppArgb check below.
                WaitForPixelFormatToSettle(bmp);

                if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
                    throw new InvalidOperationException("Only Format32bppArgb is supported.");

                Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, bmp.PixelFormat);

                // 4 bytes per pixel (ARGB)
                int byteCount = Math.Abs(bmpData.Stride) * bmp.Height;
                // The array keeps rows as they sit in memory, stride bytes each. A 100×50 image
                // has a 400-byte stride, so 20,000 bytes.
                byte[] pixels = new byte[byteCount];

                try
                {
                    Marshal.Copy(bmpData.Scan0, pixels, 0, byteCount);
                }
                finally
                {
                    // Unlocking in finally keeps the bitmap usable even if the copy throws.
                    bmp.UnlockBits(bmpData);
                }

                return pixels;
            }
        }

        /// <summary>
        /// Converts an 8/24/32 bits per pixel bitmap into a raw 8-bit grayscale 'scan0' byte array
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] BitmapToGrayscaleByteArray(Bitmap bmp)
        {
            lock (_bitmapLock)
            {
                // Bytes per source pixel select the read path below: 1 copies the byte directly, 3
                // or 4 go through Luminance on the blue, green and red bytes.
                int bytesPerPixel = 1;
                switch (bmp.PixelFormat)
                {
                    case PixelFormat.Format24bppRgb:
                        bytesPerPixel = 3;
                        break;
                    case PixelFormat.Format32bppRgb:
                    case PixelFormat.Format32bppArgb:
                        bytesPerPixel = 4;
                        break;
                    case PixelFormat.Format8bppIndexed:
                        break;
                    default:
                        throw new InvalidOperationException(string.Format("BitmapToByteArray can not convert {0} format bitmaps.", bmp.PixelFormat));
                }

                // Lock the bitmap's bits.
                Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                // The whole image is locked read-only in its native format, so no GDI+ conversion
                // happens and the switch above decides the pixel layout.
                System.Drawing.Imaging.BitmapData bmpData =
                    bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly,
                    bmp.PixelFormat);

                // Create byte arra to copy pixel values
                byte[] pixels = new byte[bmp.Width * bmp.Height];

                try
                {
                    // Dereference the IntPtr to an actual byte array
                    IntPtr bmpDataPtr = bmpData.Scan0;
                    // When the stride is not positive, row r of the output is read from buffer row
                    // height − 1 − r, reversing the row order.
                    bool stride_gt0 = bmpData.Stride > 0;
                    int numBytes = Math.Abs(bmpData.Stride) * bmp.Height;
                    byte[] bmpPixels = new byte[numBytes];
                    // The full padded buffer is copied once so the loops below can index it as a
                    // plain managed array.
                    Marshal.Copy(bmpDataPtr, bmpPixels, 0, numBytes);
                    {
                        int numHeight = bmp.Height;
                        int numWidth = bmp.Width;
                        for (int row = 0; row < numHeight; row++)
                        {
                            // Output rows are tightly packed, width bytes each, so the result has
                            // no padding.
                            int numRowZoffset = row * bmpData.Width;
                            int numBmpDataRowOffset = Math.Abs(bmpData.Stride) * (stride_gt0 ? row : (numHeight - row - 1));
                            for (int col = 0; col < numWidth; col++)
                            {
                                int numSnapshotOffset = col + numRowZoffset;
                                // Example: a 24bpp image 5 pixels wide has a 16-byte stride (15
                                // rounded up to a multiple of 4). Pixel row 2, column 3 is read at
                                // 16 × 2 + 3 × 3 = 41 and written at 2 × 5 + 3 = 13.
                                Int32 numBmpDataPixelOffset = numBmpDataRowOffset + bytesPerPixel * col;

                                byte value = bytesPerPixel == 1 ? bmpPixels[numBmpDataPixelOffset] : Luminance(bmpPixels, numBmpDataPixelOffset);
                                pixels[numSnapshotOffset] = value;
                            }
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    // The bitmap is unlocked whether or not the conversion finished.
                    bmp.UnlockBits(bmpData);
                }

                return pixels;
            }
        }

        /// <summary>
        /// Converts a raw 8-bit grayscale 'scan0' byte array into an 8 bits per pixel indexed grayscale bitmap
        /// </summary>
        /// <param name="pixels"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static unsafe Bitmap ByteArrayToGrayscaleBitmap(byte[] pixels, int width, int height)
        {
            lock (_bitmapLock)
            {
                // Expects pixels to hold at least width × height bytes, row by row with no
                // padding, as BitmapToGrayscaleByteArray produces.
                Bitmap outBitmap = new Bitmap(width: width, height: height, format: PixelFormat.Format8bppIndexed);
                // An 8bpp indexed bitmap shows its bytes through the palette, so entry i is set to
                // the gray (i, i, i) to make each byte value appear as that brightness. The
                // palette is read as a copy and must be assigned back to take effect.
                ColorPalette ncp = outBitmap.Palette;
                for (int i = 0; i < 256; i++)
                    ncp.Entries[i] = Color.FromArgb(i, i, i);
                outBitmap.Palette = ncp;

                var data = outBitmap.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
                var scan0 = data.Scan0;
                // This value is the padding at the end of each destination row, not the full
                // stride. With width 10 and a stride of 12 it is 2, and the pointer skips those 2
                // bytes after each row.
                var stride = data.Stride - width;

                byte* ptr = (byte*)scan0.ToPointer();
                int c = 0;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        (*ptr) = pixels[c];
                        c++;
                        ptr++;
                    }

                    ptr += stride;
                }
                // The bits must be unlocked before the bitmap is used or returned.
                outBitmap.UnlockBits(data);
                // A fixed 96 DPI keeps the bitmap's physical size independent of any source
                // resolution.
                outBitmap.SetResolution(96, 96);
                return outBitmap;
            }
        }

        /// <summary>
        /// Converts a raw 32 bits per pixel 'scan0' pixel byte array into a 32 bits per pixel (ARGB) Bitmap
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static Bitmap ByteArrayToBitmapPixelFormat32(byte[] bytes, Int32 width, Int32 height)
        {
            // This gives 4 bytes per pixel, so the stride is width × 4 with no padding. A 640×480
            // image must supply exactly 1,228,800 bytes, otherwise the method throws.
            int strideBytes = Image.GetPixelFormatSize(PixelFormat.Format32bppArgb) / 8;
            int stride = width * strideBytes;

            if (bytes.Length != stride * height)
                throw new ArgumentException("Byte array size does not match dimensions and pixel format.");

            // Pinning stops the garbage collector from moving the array while the wrapping Bitmap
            // reads from its address.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                IntPtr scan0 = handle.AddrOfPinnedObject();
                // Copy the pixels so the bitmap does not depend on the pinned array after it is released
                using (Bitmap pinnedBitmap = new Bitmap(width, height, stride, PixelFormat.Format32bppArgb, scan0))
                {
                    // The Bitmap(Image) constructor draws into new memory owned by the returned
                    // bitmap, so freeing the handle afterwards does not affect it.
                    return new Bitmap(pinnedBitmap);
                }
            }
            finally
            {
                handle.Free();
            }
        }

        public static void DrawDetectorResults(DetectorComponentDrawingResults results,ref System.Drawing.Bitmap resultBitmap)
        {
            // The caller's reference is replaced by a new blank bitmap the size of the source
            // image, not drawn on.
            resultBitmap = new System.Drawing.Bitmap(results.BitmapObject.Width, results.BitmapObject.Height);
            System.Drawing.Bitmap bmp = results.BitmapObject.GetGrayscaleBitmap();

            DrawAOIAndEdgeOnBitmap(results.Pass, results.DetectorResult, results.AOICornersPix, bmp, results.Pix2WorkXform, ref resultBitmap, results.PointVsEdge);
        }

        internal static void DrawAOIAndEdgeOnBitmap(bool bPass, PriraTor.EVRARIACommon.DLLImports.DetectorResult result, Point2d[] aoiCorners, Bitmap inputBitmap, Transformation inXform, ref Bitmap resultBitmap, bool pointVsEdge = false)
        {
            using (Graphics graphics = Graphics.FromImage(resultBitmap))
            {
                // Drawing the image through this transform mirrors and rotates it about its center
                // to match the pixel-to-work orientation.
                graphics.Transform = PixelToDrawTransform(inputBitmap.Width, inputBitmap.Height, inXform);

                graphics.DrawImage(inputBitmap, 0, 0);

                using (SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(100, Color.Black)))
                {
                    // Manually create a GraphicsPath for the rectangle
                    using (GraphicsPath overlayPath = new GraphicsPath())
                    {
                    // The path holds the full bitmap rectangle plus the AOI polygon. With the
                    // path's default alternate fill mode, the overlapping AOI interior is left
                    // out, so the region is everything outside the AOI.
                    overlayPath.AddPolygon(new PointF[] {
                                        new PointF(0, 0), // Top-left
                                        new PointF(resultBitmap.Width, 0), // Top-right
                                        new PointF(resultBitmap.Width, resultBitmap.Height), // Bottom-right
                                        new PointF(0, resultBitmap.Height) // Bottom-left
                                    });

                    overlayPath.AddPolygon(new PointF[] {
                                new PointF((float)aoiCorners[0].X, (float)aoiCorners[0].Y),
                                new PointF((float)aoiCorners[1].X, (float)aoiCorners[1].Y),
                                new PointF((float)aoiCorners[2].X, (float)aoiCorners[2].Y),
                                new PointF((float)aoiCorners[3].X, (float)aoiCorners[3].Y)
                            });

                    // The region is shaded with the 100-alpha black brush, darkening everything
                    // outside the AOI while the AOI stays at full brightness.
                    using (System.Drawing.Region overlayRegion = new System.Drawing.Region(overlayPath))
                    {
                        // Clearing the transform before the fill means the AOI corners and every
                        // later overlay are placed in result bitmap coordinates, not through the
                        // image's mirror and rotation.
                        graphics.Transform = new Matrix(); // Reset transform for overlay
                        graphics.FillRegion(shadowBrush, overlayRegion);
                    }
                    }
                }
                // Aqua marks a pass and red a failure. A copy of this pen is used for the dotted
                // lines.
                using (Pen pen = new Pen(bPass ? Color.Aqua : Color.Red, 2))
                {
                    // Midpoints of edges 0–1 and 2–3 give the AOI center line. Corners (0,0),
                    // (10,0), (10,4), (0,4) yield (5,0) and (5,4), a vertical line at x = 5.
                    Point2d center1 = HelperMethods.ScalePoint(HelperMethods.AddPoints(aoiCorners[0], aoiCorners[1]), 0.5);
                    Point2d center2 = HelperMethods.ScalePoint(HelperMethods.AddPoints(aoiCorners[2], aoiCorners[3]), 0.5);
                    PointF[] pt = new PointF[2] { new PointF((float)center1.X, (float)center1.Y), new PointF((float)center2.X, (float)center2.Y) };
                    using (Pen dotPen = new Pen(pen.Color, pen.Width))
                    {
                    dotPen.DashStyle = DashStyle.Dot; // dots
                    graphics.DrawLine(dotPen, pt[0], pt[1]);

                    // In point mode a second line joins the midpoints of edges 1–2 and 3–0. With
                    // the same corners these are (10,2) and (0,2), forming a cross with the first
                    // line.
                    if (pointVsEdge)
                    {
                        center1 = HelperMethods.ScalePoint(HelperMethods.AddPoints(aoiCorners[1], aoiCorners[2]), 0.5);
                        center2 = HelperMethods.ScalePoint(HelperMethods.AddPoints(aoiCorners[3], aoiCorners[0]), 0.5);
                        pt[0] = new PointF((float)center1.X, (float)center1.Y);
                        pt[1] = new PointF((float)center2.X, (float)center2.Y);
                        graphics.DrawLine(dotPen, pt[0], pt[1]);
                    }
                    }
                }

                // Point mode marks only p1, with a circle. Otherwise a dashed line from p1 to p2
                // marks the detected edge.
                if (pointVsEdge)
                {
                    using (Pen pen = new Pen(Color.Magenta, 2))
                    {
                        float radius = 3;
                        // The circle's bounding box starts at p1 minus the radius on each axis and
                        // is 6 × 6, so the circle is centered on p1.
                        graphics.DrawEllipse(pen, (float)result.p1.x - radius, (float)result.p1.y - radius, radius + radius, Convert.ToSingle(radius + radius));
                    }
                }
                else
                {
                    using (Pen pen = new Pen(Color.Magenta, 2))
                    {
                        pen.DashStyle = DashStyle.Dash;
                        graphics.DrawLine(pen, (float)result.p1.x, (float)result.p1.y, (float)result.p2.x, (float)result.p2.y);
                    }
                }
            }
        }

        public static Point3d PictureLocation(Point3d desiredPos)
        {
            // Only X and Y are carried over, so any Z in the input is dropped.
            Point3d pixelPos = new Point3d(desiredPos.X, desiredPos.Y);

            double ScaleX = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Scale.Width;
            double ScaleY = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Scale.Height;
            double OffsetX = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Offset.Width;
            double OffsetY = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Offset.Height;

            // Maps a world position to pixels as (position + offset) / scale, e.g. X 10, offset 2,
            // scale 0.5 gives 24.
            pixelPos.X = pixelPos.X + OffsetX;
            pixelPos.Y = pixelPos.Y + OffsetY;
            pixelPos.X = pixelPos.X / ScaleX;
            pixelPos.Y = pixelPos.Y / ScaleY;

            return pixelPos;
        }

        public static Point3d_EVRARIA PictureLocation(Point3d_EVRARIA desiredPos)
        {
            // Same mapping as the Point3d overload, done in float, with Z set to 0.
            Point3d_EVRARIA pixelPos = new Point3d_EVRARIA(desiredPos.X, desiredPos.Y, 0);

            double ScaleX = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Scale.Width;
            double ScaleY = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Scale.Height;
            double OffsetX = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Offset.Width;
            double OffsetY = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Offset.Height;

            pixelPos.X = pixelPos.X + (float)OffsetX;
            pixelPos.Y = pixelPos.Y + (float)OffsetY;
            pixelPos.X = pixelPos.X / (float)ScaleX;
            pixelPos.Y = pixelPos.Y / (float)ScaleY;

            return pixelPos;
        }

        public static Transformation CalcPixelToWorkTransform(Point3d_EVRARIA centerPos, SizeF sizeInPixels)
        {
            Transformation result = new Transformation(1);

            double ScaleX = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Scale.Width;
            double ScaleY = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Scale.Height;
            double OffsetX = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Offset.Width;
            double OffsetY = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Offset.Height;

            // Inverts the PictureLocation mapping: center × scale − offset. Pixel X 24 with scale
            // 0.5 and offset 2 gives back 10.
            Point3d_EVRARIA scart = new Point3d_EVRARIA(
                (float)(centerPos.X * ScaleX - OffsetX),
                (float)(centerPos.Y * ScaleY - OffsetY),
                0);

            // Local scan field XY transform at scart
            Transformation jxform = new Transformation(1);
            uint Handle = Singleton<DataInterface.DataInterface>.Instance.Configuration.ScannerProperties.ScannerHandle;
            // The scanner library fills jxform with its local transform at scart. The next steps
            // keep only the XY part: the entries coupling Z with X and Y are cleared, Z scale is
            // set to 1 and Z offset to 0, and then it is inverted.
            ScanPack.Instance.GetJacobianXform(Handle, ref scart, ref jxform);
            jxform.Matrix[0, 2] = 0;
            jxform.Matrix[1, 2] = 0;
            jxform.Matrix[2, 0] = 0;
            jxform.Matrix[2, 1] = 0;
            jxform.Matrix[2, 2] = 1;
            jxform.Matrix[2, 3] = 0;
            jxform.Invert();

            Transformation rot2d = new Transformation(1);
            double radians = AngleConverter.DegreesToRadians(Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.CameraRotation);
            rot2d.Rotation(radians, Vector3D.AxisZ);

            Transformation scalemirror = new Transformation(1);
            // Work units per pixel. sy is negative so that image Y, which grows downward, maps to
            // work Y growing upward. A 20 × 15 field of view over 640×480 pixels gives sx 0.03125
            // and sy −0.03125.
            float sx = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.FOV.Width / sizeInPixels.Width;
            float sy = -Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.FOV.Height / sizeInPixels.Height;
            scalemirror.Scale(sx, sy, 1);

            Transformation trans = new Transformation();
            trans.Translation(scart.X, scart.Y, 0);

            // Each step is multiplied on the left, so a pixel vector is scaled and mirrored first,
            // then rotated by the camera angle, then passed through the inverted Jacobian, and
            // finally translated. Pixel (0,0) therefore lands on scart.
            result = scalemirror * result;
            result = rot2d * result;
            result = jxform * result;
            result = trans * result;

            return result;
        }

        public static Matrix PixelToDrawTransform(float w, float h, Transformation PixelToWorkTransform)
        {
            // Only the signs of the diagonal are kept, so the draw transform mirrors but never
            // scales. Y is negated because image Y grows downward.
            float sx = Math.Sign(PixelToWorkTransform.Matrix[0, 0]);
            float hx = 0, hy = 0;
            float sy = -(float)Math.Sign(PixelToWorkTransform.Matrix[1, 1]);
            float dx = 0, dy = 0;

            Matrix rot = new Matrix();
            Matrix mir = new Matrix(sx, hx, hy, sy, dx, dy);

            // Angle in degrees of the transform's X axis after removing the mirror. For a pure
            // scale-mirror transform (m00 0.03, m11 −0.03, m10 0), both signs are 1 and the angle
            // is 0, so the result is identity.
            float ang = -(float)(180 / Math.PI * Math.Atan2(PixelToWorkTransform.Matrix[1, 0] * sy, PixelToWorkTransform.Matrix[0, 0] * sx));

            // GDI+ Matrix operations prepend by default, so a point goes through these steps in
            // reverse: shifted so the image center is at the origin, rotated, mirrored, then
            // shifted back. The image stays centered in its w × h frame.
            rot.Translate(w * 0.5f, h * 0.5f);//translate to center
            rot.Multiply(mir);//mirrors if need be
            rot.Rotate(ang);//rotates by pixel to work angle
            rot.Translate(-w * 0.5f, -h * 0.5f);//translate back

            return rot;
        }

        public static Matrix PixelToDrawTransform(float w, float h)
        {
            float sx = 1;
            float hx = 0, hy = 0;
            float sy = 1;
            float dx = 0, dy = 0;

            // This overload takes its mirror from the configured flip flags instead of a
            // pixel-to-work transform.
            if (Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.FlipHorizontal)
                sx = -sx;
            if (Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.FlipVertical)
                sy = -sy;

            Matrix rot = new Matrix();
            Matrix mir = new Matrix(sx, hx, hy, sy, dx, dy);

            // The camera rotation is used directly in degrees, negated, because Matrix.Rotate
            // takes degrees.
            float ang = -(float)Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.CameraRotation;

            rot.Translate(w * 0.5f, h * 0.5f);//translate to center
            rot.Multiply(mir);//mirrors if need be
            rot.Rotate(ang);//rotates by pixel to work angle
            rot.Translate(-w * 0.5f, -h * 0.5f);//translate back

            return rot;
        }

        internal static ScanPackHelper.Xform_3d_type GetCameraImageTransform(Int32 width, Int32 height, Point3d_EVRARIA galvoPosition)
        {
            // The position is passed as the image center, so it goes through the scale-and-offset
            // mapping in CalcPixelToWorkTransform before the Jacobian lookup.
            return HelperMethods.Transformation_To_Xform_3d_type(CalcPixelToWorkTransform(new Point3d_EVRARIA(galvoPosition.X, galvoPosition.Y, 0), new SizeF(width, height)));
        }

        internal static ScanPackHelper.Xform_3d_type GetCameraImageTransformWithPhysicalSize(Int32 width, Int32 height, double physicalWidth, double physicalHeight, Point3d_EVRARIA worldPosition)
        {
            // Unlike CalcPixelToWorkTransform, the position is used as scart directly, with no
            // scale or offset applied.
            Point3d_EVRARIA scart = new Point3d_EVRARIA(worldPosition.X, worldPosition.Y, 0);

            // Local scan field XY transform at scart
            Transformation jxform = new Transformation(1);
            uint Handle = Singleton<DataInterface.DataInterface>.Instance.Configuration.ScannerProperties.ScannerHandle;
            ScanPack.Instance.GetJacobianXform(Handle, ref scart, ref jxform);
            jxform.Matrix[0, 2] = 0;
            jxform.Matrix[1, 2] = 0;
            jxform.Matrix[2, 0] = 0;
            jxform.Matrix[2, 1] = 0;
            jxform.Matrix[2, 2] = 1;
            jxform.Matrix[2, 3] = 0;
            jxform.Invert();

            Transformation rot2d = new Transformation(1);
            double radians = AngleConverter.DegreesToRadians(Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.CameraRotation);
            rot2d.Rotation(radians, Vector3D.AxisZ);

            Transformation scalemirror = new Transformation(1);
            // The per-pixel size comes from the supplied physical size, not the configured field
            // of view. A physical width of 20 over 640 pixels gives 0.03125. sy is negated to flip
            // image Y, as in CalcPixelToWorkTransform.
            float sx = (float)(physicalWidth / width);
            float sy = -(float)(physicalHeight / height);

            scalemirror.Scale(sx, sy, 1);

            Transformation trans = new Transformation();
            trans.Translation(scart.X, scart.Y, 0);
            Transformation result = new Transformation(1);

            // Same composition order as CalcPixelToWorkTransform: scale and mirror, then rotate,
            // then the inverted Jacobian, then translate.
            result = scalemirror * result;
            result = rot2d * result;
            result = jxform * result;
            result = trans * result;

            return HelperMethods.Transformation_To_Xform_3d_type(result);
        }

        /// <summary>
        /// Saves the bitmap to a temporary BMP file and returns its path
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        internal static string SaveBitmapToTempFile(System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException(nameof(bitmap));

            // A new GUID name in the temp directory avoids collisions between calls. The file is
            // always BMP whatever the source format, and it is left for the caller to delete.
            string tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".bmp");
            bitmap.Save(tempPath, System.Drawing.Imaging.ImageFormat.Bmp);
            return tempPath;
        }
    }
}
