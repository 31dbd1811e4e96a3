/*
 * Declares an enumerable COM collection of I/O signals. foreach works through the DispId -4
 * enumerator, and StartMonitor, StopMonitor and Refresh forward by DispId. Event handlers for the
 * collection attach via the _Event interface.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [TypeLibType((short) 2)]
    [ComSourceInterfaces("QuaneMex.IIOSignalsEvents\0\0")]
    [ClassInterface((short) 0)]
    [Guid("59DC16F8-AF91-11D0-A072-00A02436CF7E")]
    [ComImport]
    public class FRCIOSignalsClass : IIOSignals, FRCIOSignals, IIOSignalsEvents_Event, IEnumerable
	{
		/// <summary>
		/// The custom marshaler turns the IEnumVARIANT returned for the standard new-enumerator id
		/// into an IEnumerator.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(150)]
		public virtual extern void StartMonitor(int Latency);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(151)]
		public virtual extern void StopMonitor();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(152)]
		public virtual extern void Refresh();
	}
}
