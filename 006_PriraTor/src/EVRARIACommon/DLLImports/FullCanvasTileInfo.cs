using System.Runtime.InteropServices;

namespace PriraTor.EVRARIACommon.DLLImports
{
    /// <summary>
    /// Mirrors the native fullCanvasTileInfo struct for the full-canvas
    /// template build. Field names and order must match the native struct.
    ///
    /// The 6 floats per matrix are unrolled into named
    /// (M11, M12, Dx, M21, M22, Dy) fields rather than arrays.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FullCanvasTileInfo
    {
        public int GridX;
        public int GridY;

        // Tile source bitmap.
        public System.IntPtr SourceData;
        public int SourceWidth;
        public int SourceHeight;
        public int SourceStride;

        // Placeholder support — when non-zero, PlaceholderGrayValue is
        // used to fill the tile instead of the source bitmap.
        public int IsPlaceholder;
        public byte PlaceholderGrayValue;

        // Forward affine: pixel/mm coords (source-bitmap-local) → AOI coords.
        public float ForwardM11, ForwardM12, ForwardDx;
        public float ForwardM21, ForwardM22, ForwardDy;

        // Inverse affine: AOI coords → pixel/mm coords (source-bitmap-local).
        public float InverseM11, InverseM12, InverseDx;
        public float InverseM21, InverseM22, InverseDy;
    }
}
