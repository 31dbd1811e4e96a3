/*
 * Static entry points that open and close a system object by delegating to the internal System
 * class; Arena itself cannot be constructed, and its dispose chain releases nothing.
 */
using System;
using System.Drawing.Imaging;

namespace ArenaNET
{
	public partial class Arena : IDisposable
	{
		private Arena()
		{
		}

		~Arena()
		{
			Dispose(false);
		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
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

		public static ISystem OpenSystem()
		{
			ISystem system;

			// Inside namespace ArenaNET the name System binds to the ArenaNET.System class, not
			// the .NET namespace.
			system = System.OpenSystem();

			return system;
		}

		public static void CloseSystem(ISystem system)
		{
			System.CloseSystem(system);
		}
	}
} /* namespace ArenaNET */
