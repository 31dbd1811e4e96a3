/*
 * Presents a native image buffer as an image, a chunk-data view and a compressed-image view at
 * once. Size, frame id, timestamp, pixel format and the incomplete flag are read live from the
 * native buffer on each access. The chunk and compression members return fixed answers: no chunk
 * data, no compression, no chunk nodes, and a CRC check that always passes. Pixel bytes are copied
 * into a managed array on first use and reused afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using GenApi_3_3_BELRIREL;

namespace ArenaNET
{
	internal partial class Buffer : IImage, IChunkData, ICompressedImage, IDisposable
	{
		protected unsafe global::Arena.IBuffer* m_pBuffer;
		protected Bitmap m_bitmap;
		private byte[] m_dataArray;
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

		public unsafe global::Arena.IBuffer* GetCore()
		{
			return m_pBuffer;
		}

		public unsafe IntPtr NativePtr { get { return (IntPtr)m_pBuffer; } }
		public unsafe UInt32 SizeFilled { get { return NativeMethods.BufferSize(m_pBuffer); } }
		/// <summary>
		/// PayloadSize and SizeOfBuffer both report the filled size, so neither ever differs from
		/// SizeFilled.
		/// </summary>
		public UInt32 PayloadSize { get { return SizeFilled; } }
		public UInt32 SizeOfBuffer { get { return SizeFilled; } }
		public unsafe UInt64 FrameId { get { return NativeMethods.BufferFrameId(m_pBuffer); } }
		public EBufferPayloadType PayloadType { get { return EBufferPayloadType.Image; } }
		public bool HasImageData { get { return true; } }
		public bool HasChunkData { get { return false; } }
		public bool IsCompressedImage { get { return false; } }
		/// <summary>
		/// Any nonzero native result counts as incomplete.
		/// </summary>
		public unsafe bool IsIncomplete { get { return NativeMethods.BufferIsIncomplete(m_pBuffer) != 0; } }
		public bool DataIsLargerThanBuffer { get { return false; } }
		public IntPtr PrivateUserData { get { return IntPtr.Zero; } }
		/// <summary>
		/// The native format number is cast straight to EPfncFormat with no range check.
		/// </summary>
		public unsafe EPfncFormat PixelFormat { get { return (EPfncFormat)NativeMethods.BufferPixelFormat(m_pBuffer); } }
		public unsafe UInt64 Timestamp { get { return NativeMethods.BufferTimestamp(m_pBuffer); } }
		/// <summary>
		/// Both timestamp variants return the raw Timestamp value unchanged.
		/// </summary>
		public UInt64 TimestampNs { get { return Timestamp; } }
		public UInt64 LeaderReceivedTimestamp { get { return Timestamp; } }

		// Copied out of the native buffer once; the native buffer goes back to the stream on requeue.
		public unsafe byte[] DataArray
		{
			get
			{
				// The array is sized from SizeFilled at the first read, and later reads return
				// that same array, so a change one caller makes to it is seen by every later
				// caller.
				if (m_dataArray == null)
				{
					m_dataArray = new byte[SizeFilled];
					Marshal.Copy((IntPtr)NativeMethods.BufferData(m_pBuffer), m_dataArray, 0, m_dataArray.Length);
				}
				return m_dataArray;
			}
		}

		/// <summary>
		/// The three As views return this same object, so disposing any of them disposes the one
		/// buffer wrapper.
		/// </summary>
		public IImage AsImage() { return this; }
		public IChunkData AsChunkData() { return this; }
		public ICompressedImage AsCompressedImage() { return this; }
		public INode GetChunk(String name) { return null; }
		public bool VerifyCRC() { return true; }

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		/// <summary>
		/// Releases only the bitmap and the converted image; m_pBuffer itself is never released
		/// here.
		/// </summary>
		private unsafe void DisposeUnmanagedResources()
		{
			if (m_bitmap != null)
			{
				m_bitmap.Dispose();
			}

			if (m_pBitmapConvert != null)
			{
				NativeMethods.ReleaseImage(m_pBitmapConvert);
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
