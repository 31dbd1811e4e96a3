using System;
using System.Drawing;
using System.Drawing.Imaging;
using GenApi_3_3_BELRIREL;

namespace ArenaNET
{
	internal partial class Buffer : IImage, IChunkData, ICompressedImage, IDisposable
	{
		protected unsafe global::Arena.IBuffer* m_pBuffer;
		protected Bitmap m_bitmap;
		private unsafe global::Arena.IImage* m_pBitmapConvert;

		public unsafe Buffer(global::Arena.IBuffer* pBuffer)
		{
			m_pBuffer = pBuffer;
			m_bitmap = null;
			m_pBitmapConvert = null;
		}

		~Buffer()
		{
			Dispose(false);
		}

		private unsafe void DisposeUnmanagedResources()
		{
			if (m_bitmap != null)
			{
				m_bitmap.Dispose();
			}

			if (m_pBitmapConvert != null)
			{
				Module1.ReleaseImage(m_pBitmapConvert);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeManagedResources();
			}
			else
			{
				DisposeUnmanagedResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
} /* namespace ArenaNET */
