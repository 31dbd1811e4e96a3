/*
 * Declares the dispatch event interface of a KAREL program object: the same four events as
 * IProgramEvents under the same ids, plus SubTypeChange. PreserveSig keeps each handler signature
 * exactly as written, without HRESULT translation.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComImport]
[Guid("44E3D090-7178-11D1-B762-00C04FBBE42A")]
[TypeLibType(4112)]
[InterfaceType(2)]
public interface IKARELProgramEvents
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

	[DispId(5)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void SubTypeChange();
}
