/*
 * Declares the creatable COM class for an analog laser I/O signal, which forwards calls by
 * dispatch ID and raises events through IIOSignalEvents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("QuaneMex.IIOSignalEvents")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("714CC92E-B4E5-11D0-A073-00A02436CF7E")]
	[ComImport]
	public class FRCLaserAnalogIOSignalClass : IAnalogIOSignal, FRCLaserAnalogIOSignal, IIOSignalEvents_Event
	{
		/// <summary>
		/// Pairs with StopMonitor. The digital, marker and PLC signal classes use the same dispatch
		/// IDs, 150, 151, 252 and 253, for these four calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(150)]
		public virtual extern void StartMonitor(int Latency);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(151)]
		public virtual extern void StopMonitor();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(252)]
		public virtual extern void Refresh();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(253)]
		public virtual extern void Update();
	}
}
