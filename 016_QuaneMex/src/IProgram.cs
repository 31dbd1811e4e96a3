/*
 * COM robot object interface for a program, with IgnoreAbort and IgnorePause as properties indexed
 * by an ignore constant, each a get and set pair sharing a dispatch id, plus ReOpen and Save.
 * IKARELProgram derives from it and redeclares these members with matching ids.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[TypeLibType(4176)]
[Guid("8C8ACC99-4F57-11D0-BC32-444553540000")]
[ComImport]
public interface IProgram : IRobotObject
{
	[SpecialName]
	[DispId(117)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);

	[SpecialName]
	[DispId(117)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnoreAbort);

	[SpecialName]
	[DispId(118)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);

	[SpecialName]
	[DispId(118)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnorePause);

	/// <summary>
	/// Both the access mode and the reject mode are required.
	/// </summary>
	[DispId(150)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ReOpen(
		[In] FREAccessModeConstants AccessMode,
		[In] FRERejectModeConstants RejectMode);

	/// <summary>
	/// Only FileName is required; Option and SaveClass are optional and marshalled as VARIANTs.
	/// </summary>
	[DispId(151)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Save([In][MarshalAs(UnmanagedType.BStr)] string FileName,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object Option,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object SaveClass);
}
