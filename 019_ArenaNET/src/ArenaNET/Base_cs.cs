/*
 * Wraps a native GenApi node pointer and exposes its access mode, along with the available,
 * readable and writable checks derived from that mode; the pointer is stored as given and this
 * class never frees it.
 */
using System;
using System.Drawing.Imaging;
using GenApi_3_3_BELRIREL;
using GenICam_3_3_BELRIREL;

namespace ArenaNET
{
	internal partial class Base : IBase, IDisposable
	{
		protected unsafe GenApi_3_3_BELRIREL.IBase* m_pBase;

		public unsafe Base(GenApi_3_3_BELRIREL.IBase* pBase)
		{
			m_pBase = pBase;
		}

		~Base()
		{
			Dispose(false);
		}

		public unsafe EAccessMode AccessMode
		{
			// The native mode is read afresh on every access and mapped through
			// Trans.FromNativeAccessMode.
			get { return Trans.FromNativeAccessMode(NativeMethods.NodeAccessMode(m_pBase)); }
		}

		/// <summary>
		/// Each comparison re-reads AccessMode from the native node; EAccessMode.Unknown counts as
		/// available yet neither readable nor writable.
		/// </summary>
		public bool IsAvailable
		{
			get { return AccessMode != EAccessMode.NI && AccessMode != EAccessMode.NA; }
		}

		public bool IsReadable
		{
			get { return AccessMode == EAccessMode.RO || AccessMode == EAccessMode.RW; }
		}

		public bool IsWritable
		{
			get { return AccessMode == EAccessMode.WO || AccessMode == EAccessMode.RW; }
		}

		// The node belongs to its node map; nothing to release here.
		private void DisposeManagedResources()
		{
		}

		private void DisposeUnmanagedResources()
		{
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
}
