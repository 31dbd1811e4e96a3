/*
 * Dispatch event interface with a single argument-free Change event, whose signature PreserveSig
 * keeps unchanged.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComImport]
[Guid("D6219FE0-87A0-11D1-B765-00C04FBBE42A")]
[TypeLibType(4112)]
[InterfaceType(2)]
public interface IPositionEvents
{
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void Change();
}
