/*
 * Uses an image file from disk as the sensor output. Primary execution runs the base sensor logic
 * and stops under a database override. Otherwise it reuses a cached grayscale image while the path
 * matches case-insensitively and the file's last write time is unchanged. A missing or empty path
 * yields the shared invalid checkerboard with an image-loading error code; any other path is read,
 * converted to one byte per pixel and cached. Setting FileName clears the cache, and cold start
 * points FileName at a temporary copy of a bundled logo image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.UITypeEditors;
using DPoint = devDept.Geometry.Point;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    /// <summary>
    /// Loads an image from disk and uses it as a sensor/input component.
    /// </summary>
    [Serializable]
    public class SensorFile : SensorComponent
    {
        private string _fileName;

        /// <summary>
        /// The cache fields are neither binary- nor XML-serialized, so a loaded component rereads
        /// its file on first execution.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private BitmapInfo _cachedImage;

        [NonSerialized]
        [XmlIgnore]
        private string _cachedFilePath;

        /// <summary>
        /// Reset to DateTime.MinValue when the cache is invalidated.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        private DateTime _cachedFileLastWriteUtc;

        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorFileFileName))]
        [DescriptionLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SensorFileFileNameDescription))]
        [Editor(typeof(ImageFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string FileName
        {
            get { return _fileName; }
            set
            {
                // Plain string inequality is case-sensitive, so a change only in letter case still
                // clears the cache.
                if (_fileName != value)
                {
                    _fileName = value;
                    InvalidateCache();
                }
            }
        }

        /// <summary>
        /// Implicitly calls the base parameterless constructor; only the name-and-guid constructor
        /// sets the Image category.
        /// </summary>
        public SensorFile() { }

        public SensorFile(string name) : base(name) { }

        public SensorFile(string name, Guid guid) : base(name, guid)
        {
            this.SensorCategory = SensorCategories.Image;
        }

        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, System.Threading.CancellationToken cancellationToken)
        {
            // The base call handles the database override; the early return keeps a file image
            // from replacing that result.
            base.PrimaryExecutionVarientSpecific(inputResults, cancellationToken);

            if (DatabaseOverrideEnabled)
            {
                return;
            }

            VISION_ECR result = VISION_ECR.VISION_OK;
            BitmapInfo bitmap;

            // A cache hit needs all three conditions. File.GetLastWriteTimeUtc returns a fixed
            // placeholder time for a missing file rather than throwing, so a deleted file fails
            // the comparison and reaches the existence check below.
            if (_cachedImage != null &&
                string.Equals(_cachedFilePath, FileName, StringComparison.OrdinalIgnoreCase) &&
                System.IO.File.GetLastWriteTimeUtc(FileName) == _cachedFileLastWriteUtc)
            {
                bitmap = _cachedImage;
            }
            else if (string.IsNullOrEmpty(FileName) || !System.IO.File.Exists(FileName))
            {
                // The error code goes into the results with no message, and the shared
                // checkerboard image is passed on without setting a camera transform on it.
                result = VISION_ECR.VISION_ERROR_LOADING_IMAGE;
                bitmap = SensorComponent.InvalidBitmapInfo;
            }
            else
            {
                bitmap = GetOrLoadImage(FileName);
                // The transform is set on the cached object itself, so later cache hits reuse it
                // without setting it again.
                bitmap.SetCameraTransform(bitmap.Width, bitmap.Height, new Point3d(0, 0, 0));
            }

            ProcessingComponentResults2DParameters parameters = new ProcessingComponentResults2DParameters(
                this,
                inputResults.ToList(),
                new Pose(0, 0, 0, 0, 0, 0),
                bitmap,
                result,
                errorMessage: null);

            ComponentResults = new ProcessingComponentResults2D(parameters);
        }

        /// <summary>
        /// Loads unconditionally and records the path and write time; the cache check lives in the
        /// caller. A load failure throws before any cache field changes.
        /// </summary>
        private BitmapInfo GetOrLoadImage(string filePath)
        {
            _cachedImage = LoadImageToGrayscaleBitmapInfo(filePath);
            _cachedFilePath = filePath;
            _cachedFileLastWriteUtc = System.IO.File.GetLastWriteTimeUtc(filePath);

            return _cachedImage;
        }

        /// <summary>
        /// Clearing _cachedImage alone is enough to force a reload, because the cache check tests
        /// it first.
        /// </summary>
        private void InvalidateCache()
        {
            _cachedImage = null;
            _cachedFilePath = null;
            _cachedFileLastWriteUtc = DateTime.MinValue;
        }

        /// <summary>
        /// Reading the file into memory first means the Bitmap holds no handle on the file on disk.
        /// The pixels are converted to grayscale before the stream and bitmap are disposed, and the
        /// new byte array is handed to BitmapInfo with takeOwnership.
        /// </summary>
        private static BitmapInfo LoadImageToGrayscaleBitmapInfo(string filePath)
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filePath)))
            {
                using (System.Drawing.Bitmap sourceBitmap = new System.Drawing.Bitmap(memoryStream))
                {
                    int width = sourceBitmap.Width;
                    int height = sourceBitmap.Height;

                    return new BitmapInfo(
                        ConvertBitmapToGrayscaleBytes(sourceBitmap),
                        width,
                        height,
                        BindableTransform.IDENTITY_TRANSFORM,
                        takeOwnership: true);
                }
            }
        }

        /// <summary>
        /// Accepts 8-bit indexed, 24-bit RGB and both 32-bit formats; any other pixel format throws
        /// InvalidOperationException. The output is packed width times height, one byte per pixel.
        /// </summary>
        private static byte[] ConvertBitmapToGrayscaleBytes(System.Drawing.Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            System.Drawing.Imaging.PixelFormat pixelFormat = bitmap.PixelFormat;
            int bytesPerPixel;

            switch (pixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                    bytesPerPixel = 1;
                    break;
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                    bytesPerPixel = 3;
                    break;
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                    bytesPerPixel = 4;
                    break;
                default:
                    throw new InvalidOperationException(
                        $"ConvertBitmapToGrayscaleBytes does not support {pixelFormat} format bitmaps.");
            }

            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, width, height);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(
                rectangle,
                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                pixelFormat);

            try
            {
                // When the stride is negative, the start pointer moves back to the lowest row
                // address, Scan0 plus (height-1) times Stride, so one contiguous copy covers every
                // row. Rows are then taken in reverse order: with height 3, output row 0 comes
                // from source row 2.
                int srcStride = Math.Abs(bitmapData.Stride);
                bool isBottomUp = bitmapData.Stride > 0;
                // Source rows keep their padding: a 10-pixel 24-bit row has stride 32, but only 30
                // bytes are pixels.
                byte[] srcBytes = new byte[srcStride * height];
                IntPtr firstSourceRowPtr = isBottomUp
                    ? bitmapData.Scan0
                    : bitmapData.Scan0 + ((height - 1) * bitmapData.Stride);

                System.Runtime.InteropServices.Marshal.Copy(firstSourceRowPtr, srcBytes, 0, srcBytes.Length);

                byte[] grayscaleBytes = new byte[width * height];

                // For the indexed format, the raw index bytes are copied row by row without
                // consulting the palette, dropping the stride padding.
                if (bytesPerPixel == 1)
                {
                    for (int y = 0; y < height; y++)
                    {
                        int sourceRow = isBottomUp ? y : height - 1 - y;
                        Buffer.BlockCopy(srcBytes, sourceRow * srcStride, grayscaleBytes, y * width, width);
                    }

                    return grayscaleBytes;
                }

                for (int y = 0; y < height; y++)
                {
                    int sourceRow = isBottomUp ? y : height - 1 - y;
                    int sourceRowOffset = sourceRow * srcStride;
                    int targetRowOffset = y * width;

                    for (int x = 0; x < width; x++)
                    {
                        // Points at the first byte of the pixel; ImageHelper.Luminance computes
                        // the gray value from there.
                        int sourceIndex = sourceRowOffset + (x * bytesPerPixel);
                        grayscaleBytes[targetRowOffset + x] = ImageHelper.Luminance(srcBytes, sourceIndex);
                    }
                }

                return grayscaleBytes;
            }
            finally
            {
                // Runs even if the copy or conversion throws, so the bitmap is never left locked.
                bitmap.UnlockBits(bitmapData);
            }
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.SensorFile;
        }

        /// <summary>
        /// Saving the logo to a temp file and assigning FileName also clears the image cache
        /// through the setter. Any exception is swallowed, leaving FileName unchanged, and the
        /// method always returns false.
        /// </summary>
        internal override bool PrepareColdStart()
        {
            bool wasReset = false;

            try
            {
                FileName = ImageHelper.SaveBitmapToTempFile(Properties.Resources.ZalmetoLogo);
            }
            catch { }

            return wasReset;
        }
    }
}
