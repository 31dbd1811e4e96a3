using System.Runtime.InteropServices;

namespace PriraTor.EVRARIACommon.DLLImports
{
	/// <summary>
	/// Entry points of the native vision library: image arithmetic, generated shapes, detection and stitching.
	/// Images are 8-bit grey, row major, width * height bytes. The return value is a VISION_ECR code.
	/// </summary>
	public static class VisionDLLImports
	{
		private const string VisionDll = "EVRARIAScanVision_x64.dll";

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int op_add(int width, int height, byte[] image1, byte[] image2, byte[] output);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int op_sub(int width, int height, byte[] image1, byte[] image2, byte[] output);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int op_shift(int width, int height, byte[] image, int horizontalShift, int verticalShift,
			[MarshalAs(UnmanagedType.I1)] bool circular, byte fillValue, byte[] output);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int op_crop(int width, int height, byte[] image, int left, int bottom, int right, int top, byte[] output);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int op_rotate(int width, int height, byte[] image, float angleDegrees, byte fillValue, byte[] output);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int generate_filled_rectangle(int width, int height, int rectangleWidth, int rectangleHeight,
			[MarshalAs(UnmanagedType.I1)] bool blackOnWhite, byte[] output);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int generate_filled_circle(int width, int height, int radius,
			[MarshalAs(UnmanagedType.I1)] bool blackOnWhite, byte[] output);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int det_seam_standalone(int width, int height, byte[] image, EdgeParameters parameters, ref DetectorResult result);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int det_correlation_FFT_standalone(int width, int height, byte[] image, byte[] trainingImage,
			CorrelationParameters parameters, ref DetectorResult result);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int StitchMultiCameraImages(TileInfo[] tiles, int tileCount, byte[] output, int outputWidth, int outputHeight,
			int normalOverlapX, int normalOverlapY, int effectiveOverlapX, int effectiveOverlapY);

		[DllImport(VisionDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int StitchFullCanvasScan(FullCanvasTileInfo[] tiles, int tileCount, byte[] output, int outputWidth, int outputHeight,
			int overlapPixelsX, int overlapPixelsY);
	}
}
