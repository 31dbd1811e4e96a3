/*
 * Declares an enumerable COM collection of I/O configurations whose Add and Remove forward by
 * DispId to the external object. Enumeration uses the DispId -4 enumerator, which the custom
 * marshaler wraps as an IEnumerator.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [TypeLibType((short) 2)]
    [ClassInterface((short) 0)]
    [ComSourceInterfaces("QuaneMex.IIOConfigsEvents\0\0")]
    [Guid("59DC1701-AF91-11D0-A072-00A02436CF7E")]
    [ComImport]
    public class FRCIOConfigsClass : IIOConfigs, FRCIOConfigs, IIOConfigsEvents_Event, IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();

		/// <summary>
		/// FirstLogicalNum travels as a VARIANT and goes as a missing value if omitted. The created
		/// configuration comes back as an interface pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(151)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern FRCIOConfig Add([MarshalAs(UnmanagedType.Struct)] [Optional] [In] object FirstLogicalNum);

		/// <summary>
		/// Both arguments are optional VARIANTs, and an omitted one is sent as a missing value
		/// rather than as null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(152)]
		public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] [Optional] [In] object FirstLogicalNum, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Index);
	}
}
