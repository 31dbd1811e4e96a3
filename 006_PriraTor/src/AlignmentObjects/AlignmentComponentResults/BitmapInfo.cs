using System;
using System.Drawing;
using System.Drawing.Imaging;
using PriraTor.AlignmentObjects.HelperClasses;
using ScanPackHelper;
using System.Resources;
using PriraTor.EVRARIACommon.Localization;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    [Serializable]
    public class BitmapInfo : IDisposable
    {
        #region Private Variables

        private bool _disposed = false;
        private string _fileName = null;
        private int _width;
        private int _height;
        private byte[] _bitmapInBytes;
        private Xform_3d_type _transform;
        private string _graphicsPath = null;

        // Optional pool release hook (NOT serialized)
        // When set, the byte array is handed back to the pool
        // when the byte array is cleared, e.g. on Dispose().
        [NonSerialized]
        private Action<byte[]> _returnToPool = null;

        private double _physicalWidthMm = 0;
        private double _physicalHeightMm = 0;

        #endregion Private Variables

        #region Constructors and Destructors

        /// <summary>
        /// Waits for the pixel format of the bitmap to settle and returns it
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        private static PixelFormat FetchBitmapFormatRetryIfNecessary(Bitmap bitmap)
        {
            ////need to wait for the pixelformat and the bitmap color depth to match
            ImageHelper.WaitForPixelFormatToSettle(bitmap);
            return bitmap.PixelFormat;
        }

        /// <summary>
        /// Constructor to create the bitmapInfo from a bitmap.
        /// </summary>
        internal BitmapInfo(Bitmap bitmap, string fileName = null)
            : this(bitmap, FetchBitmapFormatRetryIfNecessary(bitmap), fileName)
        { }

        internal BitmapInfo(Bitmap bitmap, PixelFormat pixelFormat, string fileName = null)
            : this(bitmap, pixelFormat, BindableTransform.IDENTITY_TRANSFORM, fileName)
        { }

        internal BitmapInfo(Bitmap bitmap, PixelFormat pixelFormat, Xform_3d_type transform, string fileName = null)
        {
            if (bitmap != null)
            {
                _fileName = fileName;
                _width = bitmap.Width;
                _height = bitmap.Height;
                UpdateBitmapBytes(bitmap, pixelFormat);
                _transform = transform;
            }
        }

        internal BitmapInfo(byte[] byteArray, int width, int height)
            : this(byteArray, width, height, BindableTransform.IDENTITY_TRANSFORM)
        { }

        internal BitmapInfo(byte[] byteArray, int width, int height, Xform_3d_type transform)
        {
            if (byteArray != null)
            {
                ClearByteArray();
                _bitmapInBytes = new byte[byteArray.Length];
                Buffer.BlockCopy(byteArray, 0, _bitmapInBytes, 0, byteArray.Length);
                _width = width;
                _height = height;
                _transform = transform;
            }
        }

        /// <summary>
        /// Takes ownership of the provided pooled buffer (when takeOwnership == true)
        /// and will release it back to pool on Dispose when a pool return callback is supplied.
        /// </summary>
        internal BitmapInfo(byte[] byteArray, int width, int height, ScanPackHelper.Xform_3d_type transform, bool takeOwnership, Action<byte[]> returnToPool = null)
        {
            if (byteArray != null)
            {
                ClearByteArray();

                // Take ownership if requested; otherwise clone the provided array
                _bitmapInBytes = takeOwnership ? byteArray : (byte[])byteArray.Clone();
                _width = width;
                _height = height;
                _transform = transform;
                _returnToPool = takeOwnership ? returnToPool : null;
            }
        }

        /// <summary>
        /// Constructor used for deserialization/ cloning where the bitmap data isn't known at instance creation
        /// </summary>
        internal BitmapInfo()
        {
            ClearByteArray();
        }

        #endregion Constructors and Destructors

        #region IDisposable Support

        /// <summary>
        /// Disposes the object and all child objects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the object and all child objects.
        /// </summary>
        /// <param name="disposing">
        /// Flag for if the Dispose() method has been called.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // If we're already disposed, exit early
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ClearByteArray();
            }

            _disposed = true;
        }

        #endregion IDisposable Support

        #region Public Properties & Methods

        /// <summary>
        /// The grayscale bitmap in a byte array.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public byte[] BitmapByteArray { get { return _bitmapInBytes; } }
        /// <summary>
        /// The width of the bitmap.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Width { get { return _width; } }
        /// <summary>
        /// The height of the bitmap.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Height { get { return _height; } }
        /// <summary>
        /// The bitmap transform.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Xform_3d_type Transform { get { return _transform; } }

        [System.ComponentModel.Browsable(false)]
        public String GraphicsPath { get { return _graphicsPath; } }

        [System.ComponentModel.Browsable(false)]
        public bool IsValid { get { return BitmapByteArray != null && BitmapByteArray.Length != 0; } }

        [System.ComponentModel.Browsable(false)]
        public string FileName { get { return _fileName; } }

        [System.ComponentModel.Browsable(false)]
        public double PhysicalWidthMm { get { return _physicalWidthMm; } set { _physicalWidthMm = value; } }

        [System.ComponentModel.Browsable(false)]
        public double PhysicalHeightMm { get { return _physicalHeightMm; } set { _physicalHeightMm = value; } }

        public Bitmap GetTransformedGrayscaleBitmap()
        {
            Bitmap transformedTargetBitmap;
            Bitmap originalTargetBitmap = ImageHelper.ByteArrayToGrayscaleBitmap(BitmapByteArray, Width, Height);

            transformedTargetBitmap = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
            try
            {
                using (Graphics g = Graphics.FromImage(transformedTargetBitmap))
                {
                    g.Transform = ImageHelper.PixelToDrawTransform(originalTargetBitmap.Width, originalTargetBitmap.Height, HelperMethods.Xform_3d_type_To_Transformation(_transform));
                    g.DrawImage(originalTargetBitmap, 0, 0);
                }

                return transformedTargetBitmap;
            }
            catch
            {
                // Dispose the returned bitmap if anything inside the try throws before returning
                transformedTargetBitmap.Dispose();
                throw;
            }
            finally
            {
                // Always dispose the original grayscale bitmap to avoid leaks
                originalTargetBitmap.Dispose();
            }
        }

        public Bitmap GetGrayscaleBitmap()
        {
            return ImageHelper.ByteArrayToGrayscaleBitmap(BitmapByteArray, Width, Height);
        }

        public Bitmap GetBitmapPixelFormat32()
        {
            return ImageHelper.ByteArrayToBitmapPixelFormat32(BitmapByteArray, Width, Height);
        }

        public void SetTransform(Xform_3d_type transform)
        {
                _transform = transform;
        }

        public void SetCameraTransform(int width,
                                                     int height,
                                                     HelperClasses.Point.Point3d point)
        {
            _transform = ImageHelper.GetCameraImageTransform(width, height, point);
        }

        /// <summary>
        /// Sets the camera transform using the physical size of the image.
        /// </summary>
        /// <param name="width">Bitmap width in pixels</param>
        /// <param name="height">Bitmap height in pixels</param>
        /// <param name="physicalWidth">Physical width of the image</param>
        /// <param name="physicalHeight">Physical height of the image</param>
        /// <param name="point">Offset point</param>
        public void SetCameraTransformWithPhysicalSize(int width,
                                                       int height,
                                                       double physicalWidth,
                                                       double physicalHeight,
                                                       HelperClasses.Point.Point3d point)
        {
            _transform = ImageHelper.GetCameraImageTransformWithPhysicalSize(width, height, physicalWidth, physicalHeight, point);
        }

        /// <summary>
        /// Updates the byte array of the bitmapInfo using the specified bitmap and the pixelformat.
        /// Converts the bitmap into gray-scale unless the pixel format is 32bpp ARGB.
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="pixelFormat"></param>
        private void UpdateBitmapBytes(Bitmap bitmap, PixelFormat pixelFormat)
        {
            ClearByteArray();
            if (pixelFormat == PixelFormat.Format32bppArgb)
            {
                _bitmapInBytes = ImageHelper.BitmapToByteArrayPixelFormat32(bitmap);
            }
            else
            {
                _bitmapInBytes = ImageHelper.BitmapToGrayscaleByteArray(bitmap);
            }
        }

        private void ClearByteArray()
        {
            if (_bitmapInBytes != null)
            {
                // Scrub this array opportunistically before attempting to release it back to pool
                Array.Clear(_bitmapInBytes, 0, _bitmapInBytes.Length);

                // Release byte array back to pool if the release callback is present
                // This only happens when ownership was taken (takeOwnership = true) and a pool release callback is supplied
                _returnToPool?.Invoke(_bitmapInBytes);

                // Mark as released so we don't attempt to return it twice
                _returnToPool = null;

            // Finally, nullify so subsequent accesses to _bitmapInBytes capture that the array is no longer valid/owned
            _bitmapInBytes = null;
            }
        }


        public BitmapInfo Clone()
        {
            if (_bitmapInBytes == null)
                return null;

            byte[] newBytes = null;
            newBytes = (byte[])BitmapByteArray?.Clone();

            Xform_3d_type clonedTransform = Transform;

            var clone = new BitmapInfo(newBytes, Width, Height, clonedTransform)
            {
                _graphicsPath = _graphicsPath,
                _fileName = FileName,
                _physicalWidthMm = _physicalWidthMm,
                _physicalHeightMm = _physicalHeightMm
            };

            return clone;
        }

        #endregion Public Messages
    }
}
