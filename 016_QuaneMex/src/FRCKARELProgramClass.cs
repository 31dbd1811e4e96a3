/*
 * Wraps a creatable COM program object and forwards every call by dispatch ID. Two indexed boolean
 * properties, keyed by a task-ignore constant, set how the program treats abort and pause. ReOpen,
 * Save and Run act on the program itself, and events arrive through IKARELProgramEvents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("QuaneMex.IKARELProgramEvents")]
	[Guid("DA462B71-DD0D-11D0-A083-00A02436CF7E")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCKARELProgramClass : IKARELProgram, FRCKARELProgram, IKARELProgramEvents_Event
	{
		/// <summary>
		/// The getter and setter share dispatch ID 117, which makes them one property indexed by
		/// the ignore constant. IgnorePause pairs the same way under ID 118.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(117)]
		public virtual extern bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(117)]
		public virtual extern void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnoreAbort);

		[DispId(118)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public virtual extern bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);

		[DispId(118)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public virtual extern void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnorePause);

		[DispId(150)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ReOpen([In] FREAccessModeConstants AccessMode, [In] FRERejectModeConstants RejectMode);

		/// <summary>
		/// FileName is sent as a BSTR, while Option and SaveClass are VARIANTs that may be omitted.
		/// </summary>
		[DispId(151)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Save([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Option, [In][Optional][MarshalAs(UnmanagedType.Struct)] object SaveClass);

		/// <summary>
		/// All three arguments are optional VARIANTs, so Run can be called with none of them.
		/// </summary>
		[DispId(250)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Run([In][MarshalAs(UnmanagedType.Struct)][Optional] object StepType, [In][MarshalAs(UnmanagedType.Struct)][Optional] object LineNum, [MarshalAs(UnmanagedType.Struct)][Optional][In] object Direction);
	}
}
