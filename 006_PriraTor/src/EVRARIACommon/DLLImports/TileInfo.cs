/*
 * Sequentially laid-out interop struct for one grid tile: its grid position and count, crop and
 * used size, destination span, and source bitmap pointer, size and stride.
 */
using System.Runtime.InteropServices;

namespace PriraTor.EVRARIACommon.DLLImports
{
	/// <summary>
	/// Field order sets the memory layout, so reordering or inserting fields changes what the
	/// receiving code reads.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct TileInfo
	{
		public int GridX;
		public int GridY;
		public int GridCountX;
		public int GridCountY;
		public int CropLeft;
		public int CropTop;
		public int UseWidthPixels;
		public int UseHeightPixels;
		public int DestX;
		public int DestY;
		public int DestXEnd;
		public int DestYEnd;

		// Source bitmap.
		public System.IntPtr SourceData;
		public int SourceWidth;
		public int SourceHeight;
		public int SourceStride;
	}
}
