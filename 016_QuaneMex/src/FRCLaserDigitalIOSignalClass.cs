/*
 * Declares the creatable COM class for a digital laser I/O signal, which forwards calls by
 * dispatch ID and raises events through IIOSignalEvents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[Guid("714CC92D-B4E5-11D0-A073-00A02436CF7E")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("QuaneMex.IIOSignalEvents")]
	public class FRCLaserDigitalIOSignalClass : IDigitalIOSignal, FRCLaserDigitalIOSignal, IIOSignalEvents_Event
	{
		/// <summary>
		/// Latency is passed by value without an [In] marker, which changes nothing in how an int
		/// is marshaled.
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
		[DispId(253)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();
	}
}
