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
