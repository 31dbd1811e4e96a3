/*
 * Declares a creatable COM class for a position object whose methods are extern stubs: the runtime
 * forwards each call to the COM object by its dispatch ID, and no logic runs in .NET. Other
 * positions are passed in as IDispatch objects. The reach checks return a bool and hand back a
 * motion error object. Events arrive through the IIndPositionEvents source interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	/// <summary>
	/// ClassInterface None means .NET builds no class interface, so callers go through the
	/// implemented interfaces. ComImport means COM creates the instance from this GUID.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("QuaneMex.IIndPositionEvents")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("B4819F73-FC65-4475-97D3-974ACF6EE03E")]
	[ComImport]
	public class FRCIndPositionClass : IIndPosition, FRCIndPosition, IIndPositionEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(250)]
		public virtual extern void Copy([In][MarshalAs(UnmanagedType.IDispatch)] object Position);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(251)]
		public virtual extern void Moveto();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(253)]
		public virtual extern void Record();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(254)]
		public virtual extern void Uninitialize();

		/// <summary>
		/// SpecialName with the get_ prefix makes this the getter of a property indexed by the
		/// group number.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(203)]
		public virtual extern bool get_GroupMask([In] short GroupNum);

		/// <summary>
		/// From and Destination are marshaled as VARIANTs. If MoType and OrientType are omitted,
		/// they default to joint motion and AES world orientation.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(207)]
		public virtual extern bool get_IsReachable([In][MarshalAs(UnmanagedType.Struct)][Optional] object From, [In][Optional][DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [In][Optional][DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [In][MarshalAs(UnmanagedType.Struct)][Optional] object Destination, [MarshalAs(UnmanagedType.Interface)][DefaultParameterValue(null)][Optional][Out] out FRCMotionErrorInfo MotionErrorInfo);

		/// <summary>
		/// Takes the same parameters and defaults as IsReachable, but is called as a method under
		/// dispatch ID 256.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(256)]
		public virtual extern bool CheckReach([In][MarshalAs(UnmanagedType.Struct)][Optional] object From, [In][Optional][DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [In][Optional][DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [In][MarshalAs(UnmanagedType.Struct)][Optional] object Destination, [MarshalAs(UnmanagedType.Interface)][DefaultParameterValue(null)][Optional][Out] out FRCMotionErrorInfo MotionErrorInfo);
	}
}
