/*
 * Declares a creatable, enumerable COM collection of pipes that raises events through
 * IPipesEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("B475BC91-3AF1-11D4-9F66-00105AE428C3")]
	[ComImport]
	[ComSourceInterfaces("QuaneMex.IPipesEvents")]
	public class FRCPipesClass : IPipes, FRCPipes, IPipesEvents_Event, IEnumerable
	{
		/// <summary>
		/// Dispatch ID -4 marks the COM new-enum member, and the custom marshaler adapts the
		/// returned IEnumVARIANT so that foreach works over the pipes.
		/// </summary>
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		public virtual extern IEnumerator GetEnumerator();
	}
}
