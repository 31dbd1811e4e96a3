/*
 * Declares the COM interface for a KAREL program object, whose calls the runtime supplies rather
 * than managed code. It repeats every IProgram member under the same dispatch ids and adds Run.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComImport]
[Guid("73FF06C4-7178-11D1-B762-00C04FBBE42A")]
[TypeLibType(4176)]
public interface IKARELProgram : IProgram
{
	/// <summary>
	/// Getter and setter share dispatch id 117 because together they form one property indexed by
	/// an ignore constant, so callers invoke get_IgnoreAbort and set_IgnoreAbort as methods.
	/// </summary>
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

	[DispId(150)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ReOpen(
		[In] FREAccessModeConstants AccessMode,
		[In] FRERejectModeConstants RejectMode);

	[DispId(151)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Save([In][MarshalAs(UnmanagedType.BStr)] string FileName,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object Option,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object SaveClass);

	/// <summary>
	/// All three arguments are optional and marshalled as VARIANTs.
	/// </summary>
	[DispId(250)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Run(
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object StepType,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object LineNum,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object Direction);
}
