/*
 * Declares a COM-created flag signal class that implements the robot I/O signal interface. Its
 * extern methods forward to the external object by DispId, and StartMonitor takes a Latency
 * integer. Handlers for the signal event interface attach through the _Event interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [TypeLibType((short) 2)]
    [ComSourceInterfaces("QuaneMex.IIOSignalEvents\0\0")]
    [ClassInterface((short) 0)]
    [Guid("1A191D0B-ECA1-42E1-A200-1FC17400A54E")]
    [ComImport]
    public class FRCFlagSignalClass : IRobotIOSignal, FRCFlagSignal, IIOSignalEvents_Event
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

        [DispId(253)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();
	}
}
