/*
 * Declares the creatable COM class for a marker signal, exposed through IRobotIOSignal, with
 * events delivered through IIOSignalEvents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("A5F1E1FE-F2B7-40AB-9D33-6932112978BD")]
	[ComSourceInterfaces("QuaneMex.IIOSignalEvents")]
	public class FRCMarkerSignalClass : IRobotIOSignal, FRCMarkerSignal, IIOSignalEvents_Event
	{
		/// <summary>
		/// Starts monitoring with the given latency, and is meant to be matched by StopMonitor.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(150)]
		public virtual extern void StartMonitor(int Latency);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(151)]
		public virtual extern void StopMonitor();
		/// <summary>
		/// Refresh and Update are separate argument-free dispatch members, and what each does is
		/// decided by the COM object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(252)]
		public virtual extern void Refresh();
		[DispId(253)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Update();
	}
}
