/*
 * Dispatch event interface with one Receive event, whose packet travels by reference so a handler
 * can replace it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComImport]
[Guid("298DEBD5-9976-11D1-B753-00C04FB99C75")]
[TypeLibType(4112)]
[InterfaceType(2)]
public interface IPacketEventEvents
{
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void Receive([In][Out][MarshalAs(UnmanagedType.Interface)] ref FRCPacket Packet);
}
