using System;
using System.Drawing.Imaging;
using GenApi_3_3_BELRIREL;

namespace ArenaNET
{
	internal partial class System : ISystem, IDisposable
	{
		private unsafe global::Arena.ISystem* m_pSystem;

		public unsafe System(global::Arena.ISystem* pSystem)
		{
			m_pSystem = pSystem;
		}

		~System()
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
} /* namespace ArenaNET */
