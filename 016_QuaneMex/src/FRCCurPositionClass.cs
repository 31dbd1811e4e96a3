/*
 * Wraps a COM class whose extern members forward to an external object. get_Group is the getter of
 * an indexed property that takes a short group number and a display type and returns a group
 * position interface. StartMonitor and StopMonitor pass straight through by DispId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [ClassInterface((short) 0)]
    [ComSourceInterfaces("QuaneMex.ICurPositionEvents\0\0")]
    [TypeLibType((short) 2)]
    [Guid("E2686FA9-1E42-11D1-B6FF-00C04FB9C401")]
    [ComImport]
    public class FRCCurPositionClass : ICurPosition, FRCCurPosition, ICurPositionEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(202)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern FRCCurGroupPosition get_Group([In] short GroupNum, [In] FRECurPositionConstants DisplayType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(250)]
		public virtual extern void StartMonitor(int Latency);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(251)]
		public virtual extern void StopMonitor();
	}
}
