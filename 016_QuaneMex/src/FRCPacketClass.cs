/*
 * Declares a creatable COM packet class whose only .NET member decodes part of its body.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("64AF4546-9331-11D1-B751-00C04FB99C75")]
	[ComImport]
	public class FRCPacketClass : IPacket, FRCPacket
	{
		/// <summary>
		/// The result returns as a VARIANT, so callers must cast the object to the type they
		/// expect.
		/// </summary>
		[DispId(151)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern object DecodeBody([In] int Item);
	}
}
