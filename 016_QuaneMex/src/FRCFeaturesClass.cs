/*
 * Exposes a COM feature collection that can be enumerated with foreach and queried per order
 * number. Refresh forwards to the COM object by DispId.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [ClassInterface((short) 0)]
    [Guid("2AF44184-9273-11D1-B6F9-00C04FA3BD85")]
    [TypeLibType((short) 2)]
    [ComImport]
    public class FRCFeaturesClass : IFeatures, FRCFeatures, IEnumerable
	{
		/// <summary>
		/// DispId -4 is the standard COM new-enumerator id. The custom marshaler wraps the returned
		/// IEnumVARIANT as an IEnumerator, which is what lets foreach run over the collection.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();

		/// <summary>
		/// This is the getter of an indexed property, and OrderNumber crosses as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(102)]
		public virtual extern bool get_IsValid([MarshalAs(UnmanagedType.BStr)] [In] string OrderNumber);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(150)]
		public virtual extern void Refresh();
	}
}
