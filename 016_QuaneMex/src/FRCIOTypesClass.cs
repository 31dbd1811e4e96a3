/*
 * Declares an enumerable COM collection of user I/O types whose members forward by DispId to the
 * external object. Add returns the new type as an interface, Remove takes optional VARIANT keys,
 * and Save takes a file name. Enumeration goes through the DispId -4 enumerator wrapped by the
 * custom marshaler.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [TypeLibType((short) 2)]
    [ClassInterface((short) 0)]
    [ComSourceInterfaces("QuaneMex.IIOTypesEvents\0\0")]
    [Guid("59DC16ED-AF91-11D0-A072-00A02436CF7E")]
    [ComImport]
    public class FRCIOTypesClass : IIOTypes, FRCIOTypes, IIOTypesEvents_Event, IEnumerable
	{
        [MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();

		/// <summary>
		/// Type crosses as a VARIANT and is sent as a missing value when omitted.
		/// </summary>
		[DispId(151)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern FRCUserIOType Add([MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Type);

		/// <summary>
		/// Type and Index are both optional VARIANTs, and an omitted one arrives at the COM object
		/// as a missing value.
		/// </summary>
		[DispId(152)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Type, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Index);

		/// <summary>
		/// FileName is marshalled as a BSTR. Since the method returns void, a failing HRESULT from
		/// the COM side surfaces as a managed exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(153)]
		public virtual extern void Save([MarshalAs(UnmanagedType.BStr)] [In] string FileName);

		/// <summary>
		/// Takes no arguments and forwards by DispId to the COM object.
		/// </summary>
		[DispId(154)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Unsimulate();
	}
}
