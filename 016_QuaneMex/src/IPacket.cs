/*
 * COM robot object interface adding DecodeBody, which takes an integer item and returns a
 * VARIANT-marshalled value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[Guid("7B125AAE-9330-11D1-B751-00C04FB99C75")]
[TypeLibType(4176)]
[ComImport]
public interface IPacket : IRobotObject
{
	[DispId(151)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Struct)]
	object DecodeBody([In] int Item);
}
