/*
 * Declares enumerations for count scopes, file formats, JPEG subsampling modes, TIFF compression
 * schemes and pixel formats, and holds no logic.
 */
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace SaveNET
{
	public enum ECountScope
	{
		Local,
		Path,
		Global
	};
}

namespace SaveNET
{
	public enum EFileFormat
	{
		/// <summary>
		/// Unknown is the first member and so has value zero, which makes an unset EFileFormat read
		/// as Unknown.
		/// </summary>
		Unknown,
		Raw,
		Jpeg,
		Png,
		Bmp,
		Tiff,
		Avi,
		Mov,
		Mp4,
		Ply
	};
}

namespace SaveNET
{
	public enum EJpegSubsampling
	{
		NoSubsampling,
		Subsampling411,
		Subsampling420,
		Subsampling422
	};
}

namespace SaveNET
{
	public enum ETiffCompression
	{
		NoCompression,
		Packbits,
		Deflate,
		AdobeDeflate,
		Ccittfax3,
		Ccittfax4,
		Lzw,
		JpegTiff,
		Logluv
	};
}

namespace SaveNET
{
	public enum PfncFormat
	{
		RGB8 = 35127316,
		BGR8 = 35127317,
		/// <summary>
		/// With value zero, default(PfncFormat) equals InvalidPixelFormat.
		/// </summary>
		InvalidPixelFormat = 0
	};
}
