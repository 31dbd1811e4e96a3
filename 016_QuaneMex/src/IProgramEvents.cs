/*
 * Dispatch event interface of a program object with four events: Delete, AttrChange carrying an
 * attribute constant, Refresh and RefreshVars. IKARELProgramEvents repeats these under the same
 * ids and adds SubTypeChange.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComImport]
[Guid("18254511-DC4C-11D0-A083-00A02436CF7E")]
[TypeLibType(4112)]
[InterfaceType(2)]
public interface IProgramEvents
{
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void Delete();

	[DispId(2)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void AttrChange(FREAttributeConstants Attr);

	[DispId(3)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void Refresh();

	[DispId(4)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void RefreshVars();
}
