/*
 * Declares a creatable COM pipe position class whose only .NET member compares it with another
 * position.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	[Guid("B475BC9B-3AF1-11D4-9F66-00105AE428C3")]
	[ClassInterface(ClassInterfaceType.None)]
	public class FRCPipePositionClass : IPipePosition, FRCPipePosition
	{
		/// <summary>
		/// This is a property getter indexed by an IDispatch target, and it returns the bool that
		/// the COM object computes.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(204)]
		public virtual extern bool get_IsEqualTo([MarshalAs(UnmanagedType.IDispatch)][In] object TargetPos);
	}
}
