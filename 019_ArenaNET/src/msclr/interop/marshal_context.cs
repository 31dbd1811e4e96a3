/*
 * Tracks native allocations made while passing data to native code and frees them on disposal.
 * marshal_context disposes every IDisposable held in its clean-up list. NativeStringHandle copies
 * a managed string into unmanaged UTF-16 memory, writes that address to the caller's pointer and
 * frees it with FreeHGlobal. NativePointerHandle frees its pointer through
 * NativeMethods.FreeMemory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class context_node_base
	{
		public static bool _Needs_Context = true;
	}

	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		private void CleanUp()
		{
			// Entries that are not IDisposable are skipped silently.
			foreach (object node in _clean_up_list)
			{
				IDisposable disposable = node as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// The class has no finalizer, so cleanup happens only when Dispose is called.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				CleanUp();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class NativePointerHandle : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		~NativePointerHandle()
		{
			Dispose(false);
		}

		private unsafe void DisposeManagedResources()
		{
			NativeMethods.FreeMemory((void*)_ptr);
		}

		private unsafe void DisposeUnmanagedResources()
		{
			NativeMethods.FreeMemory((void*)_ptr);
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

	internal class NativeStringHandle : context_node_base, IDisposable
	{
		private IntPtr _ip;

		public unsafe NativeStringHandle(char** _to_object, string _from_object)
		{
			// A null string yields IntPtr.Zero, so the caller's pointer becomes null and the check
			// below skips FreeHGlobal; otherwise that pointer stays valid only until this handle
			// is disposed or finalized.
			_ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)_ip.ToPointer();
		}

		~NativeStringHandle()
		{
			Dispose(false);
		}

		private void DisposeManagedResources()
		{
			DisposeUnmanagedResources();
		}

		private void DisposeUnmanagedResources()
		{
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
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
}
