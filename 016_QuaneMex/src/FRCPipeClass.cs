/*
 * Declares a creatable COM pipe class with flushing and monitoring, and raises events through
 * IPipeEvents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[Guid("B475BC95-3AF1-11D4-9F66-00105AE428C3")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("QuaneMex.IPipeEvents")]
	[ComImport]
	public class FRCPipeClass : IPipe, FRCPipe, IPipeEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(201)]
		public virtual extern void Flush();

		/// <summary>
		/// FlushTime is passed unchanged as a 32-bit int, and Flush can also be called on its own.
		/// </summary>
		[DispId(206)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartMonitor([In] int FlushTime);

		[DispId(207)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StopMonitor();
	}
}
