/*
 * Declares a creatable COM joint class whose only .NET member is an enumerator, so that foreach
 * can walk it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[Guid("A47A5887-056D-11D0-8901-0020AF68F0A3")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCJointClass : IJoint, FRCJoint, IEnumerable
	{
		/// <summary>
		/// Dispatch ID -4 is the standard COM new-enum member, and the custom marshaler turns the
		/// returned IEnumVARIANT into an IEnumerator.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern IEnumerator GetEnumerator();
	}
}
