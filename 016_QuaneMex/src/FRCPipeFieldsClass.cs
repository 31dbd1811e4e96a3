/*
 * Declares a creatable COM collection of pipe fields that .NET code can enumerate with foreach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("B475BC97-3AF1-11D4-9F66-00105AE428C3")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class FRCPipeFieldsClass : IPipeFields, FRCPipeFields, IEnumerable
	{
		/// <summary>
		/// Dispatch ID -4 is the COM new-enum member, and the custom marshaler wraps the returned
		/// IEnumVARIANT as an IEnumerator.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();
	}
}
