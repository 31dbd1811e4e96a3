/*
 * Declares the creatable COM class for a PLC I/O signal, exposed through IUOPIOSignal, with events
 * delivered through IIOSignalEvents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("QuaneMex.IIOSignalEvents")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("714CC92B-B4E5-11D0-A073-00A02436CF7E")]
	public class FRCPLCIOSignalClass : IUOPIOSignal, FRCPLCIOSignal, IIOSignalEvents_Event
	{
		/// <summary>
		/// Begins monitoring with the given latency, and StopMonitor under dispatch ID 151 ends it.
		/// </summary>
		[DispId(150)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartMonitor(int Latency);

		[DispId(151)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StopMonitor();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(252)]
		public virtual extern void Refresh();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(253)]
		public virtual extern void Update();
	}
}
