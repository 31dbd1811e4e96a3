/*
 * Dispatch event interface with Register and Unregister events, each of which passes an FRCPipe as
 * a COM interface pointer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComImport]
[Guid("B475BC92-3AF1-11D4-9F66-00105AE428C3")]
[TypeLibType(4112)]
[InterfaceType(2)]
public interface IPipesEvents
{
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void Register([MarshalAs(UnmanagedType.Interface)] FRCPipe Pipe);

	[DispId(2)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void Unregister([MarshalAs(UnmanagedType.Interface)] FRCPipe Pipe);
}
