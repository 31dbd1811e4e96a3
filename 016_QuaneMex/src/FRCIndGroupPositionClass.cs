/*
 * Declares a creatable COM class for a group position, with every member an extern stub that is
 * forwarded to the COM object by dispatch ID. Besides moving, recording and copying, it offers
 * matrix product and inverse, an equality check and reach checks. These take other positions as
 * IDispatch arguments. Monitoring reports through the IIndGroupPositionEvents source interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[ComSourceInterfaces("QuaneMex.IIndGroupPositionEvents")]
	[Guid("DBE7F3B9-01E5-4935-A211-B5CC9D3A1048")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCIndGroupPositionClass : IIndGroupPosition, FRCIndGroupPosition, IIndGroupPositionEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(251)]
		public virtual extern void Update();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(252)]
		public virtual extern void Refresh();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(253)]
		public virtual extern void Moveto();

		[DispId(254)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Record();

		/// <summary>
		/// Monitoring started here is paired with StopMonitor. Latency is passed through unchanged
		/// as a 32-bit int.
		/// </summary>
		[DispId(255)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartMonitor([In] int Latency);

		[DispId(256)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StopMonitor();

		[DispId(257)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Uninitialize();

		/// <summary>
		/// Both operands cross as IDispatch pointers, so they must be COM objects rather than plain
		/// .NET values.
		/// </summary>
		[DispId(258)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void MatMul([In][MarshalAs(UnmanagedType.IDispatch)] object LeftPos, [In][MarshalAs(UnmanagedType.IDispatch)] object RightPos);

		/// <summary>
		/// The input position is also passed as an IDispatch pointer. The result is not returned to
		/// the caller.
		/// </summary>
		[DispId(259)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void MatInv([In][MarshalAs(UnmanagedType.IDispatch)] object InputPos);

		/// <summary>
		/// This is a property getter indexed by the comparison target, and it returns the bool that
		/// the COM object computes.
		/// </summary>
		[DispId(302)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public virtual extern bool get_IsEqualTo([In][MarshalAs(UnmanagedType.IDispatch)] object TargetPos);

		/// <summary>
		/// If MoType and OrientType are omitted, they default to joint motion and AES world
		/// orientation. MotionErrorInfo comes back as an interface pointer.
		/// </summary>
		[DispId(303)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public virtual extern bool get_IsReachable([Optional][MarshalAs(UnmanagedType.Struct)] [In] object From, [Optional][In][DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [In][Optional][DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [In][MarshalAs(UnmanagedType.Struct)][Optional] object Destination, [Out][Optional][MarshalAs(UnmanagedType.Interface)][DefaultParameterValue(null)] out FRCMotionErrorInfo MotionErrorInfo);

		[DispId(304)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Copy([In][MarshalAs(UnmanagedType.IDispatch)] object Position);

		/// <summary>
		/// Mirrors the parameters and defaults of IsReachable, but is called as a method under
		/// dispatch ID 305.
		/// </summary>
		[DispId(305)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool CheckReach([Optional][MarshalAs(UnmanagedType.Struct)] [In] object From, [Optional][In][DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [In][Optional][DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [In][MarshalAs(UnmanagedType.Struct)][Optional] object Destination, [MarshalAs(UnmanagedType.Interface)][Optional][Out][DefaultParameterValue(null)] out FRCMotionErrorInfo MotionErrorInfo);
	}
}
