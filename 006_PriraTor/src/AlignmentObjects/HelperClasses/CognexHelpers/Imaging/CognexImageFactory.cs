using PriraTor.AlignmentObjects.AlignmentComponentResults;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Cognex.VisionPro;
using Cognex.VisionPro.ImageProcessing;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Imaging
{
	/// <summary>
	/// Helper class to simplify conversion between different Image wrapper types
	/// This avoids External class overuse, however, where applicable
	/// </summary>
	internal static class CognexImageFactory
	{
		/// <summary>
		/// Creates a Cognex CogImage8Grey (or derivative) object from the specified BitmapInfo wrapper.
		/// </summary>
		/// <param name="inputBitmapInfo">BitmapInfo object representing an Image class.</param>
		/// <returns>A Cognex 8-bit Grayscale image.</returns>
		internal static ICogImage CreateCogImage(BitmapInfo inputBitmapInfo)
		{
			if (inputBitmapInfo == null || !inputBitmapInfo.IsValid)
			{
				return null;
			}

			Bitmap bitmap = inputBitmapInfo.GetGrayscaleBitmap();

			if (bitmap.PixelFormat != PixelFormat.Format8bppIndexed)
			{
				throw new ArgumentException("Bitmap must be in 8bpp grayscale format.");
			}

			var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

			// Lock source bitmap memory
			BitmapData srcData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);

			try
			{
				// Create Cognex image of same size
				var cogImage = new CogImage8Grey(bitmap.Width, bitmap.Height);

				// Lock Cognex image memory for direct write
				using (var pixelMemory = cogImage.Get8GreyPixelMemory(
					CogImageDataModeConstants.ReadWrite, 0, 0, bitmap.Width, bitmap.Height))
				{
					IntPtr destPtr = pixelMemory.Scan0;
					IntPtr srcPtr = srcData.Scan0;

					int width = bitmap.Width;
					int height = bitmap.Height;

					// Copy row by row (handles different strides safely)
					byte[] rowBuffer = new byte[width];
					for (int y = 0; y < height; y++)
					{
						IntPtr srcRow = IntPtr.Add(srcPtr, y * srcData.Stride);
						IntPtr destRow = IntPtr.Add(destPtr, y * pixelMemory.Stride);

						Marshal.Copy(srcRow, rowBuffer, 0, width);
						Marshal.Copy(rowBuffer, 0, destRow, width);
					}
				}

				return cogImage;
			}
			finally
			{
				bitmap.UnlockBits(srcData);
			}
		}

		internal static CogImage8Grey ConvertToGreyscale(ICogImage inputImage)
		{
			using (CogImageConvertTool imageConvert = new CogImageConvertTool())
			{
				imageConvert.InputImage = inputImage;
				imageConvert.RunParams.RunMode = CogImageConvertRunModeConstants.Grey;
				imageConvert.Run();
				ICogImage imageConverted = imageConvert.OutputImage;

				return imageConverted as CogImage8Grey;
			}
		}
	}
}
