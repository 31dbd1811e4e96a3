/*
 * Declares a COM-created group I/O signal class that implements the analog signal interface. Its
 * four extern members are forwarded to the external object by DispId, and StartMonitor passes its
 * Latency integer through. Handlers for the signal event interface attach via the _Event
 * interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [ClassInterface((short) 0)]
    [ComSourceInterfaces("QuaneMex.IIOSignalEvents\0\0")]
    [TypeLibType((short) 2)]
    [Guid("714CC923-B4E5-11D0-A073-00A02436CF7E")]
    [ComImport]
    public class FRCGroupIOSignalClass : IAnalogIOSignal, FRCGroupIOSignal, IIOSignalEvents_Event
	{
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
