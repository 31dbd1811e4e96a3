/*
 * Declares a COM-created position class whose members are all extern and forward to an external
 * object. The runtime matches each call to that object by DispId through the interfaces the class
 * lists. Position arguments cross as IDispatch pointers, and the two reach checks return a bool
 * with error detail through an out interface. Event handlers attach through the _Event interface
 * the class implements.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    /// <summary>
    /// ComImport with this Guid makes `new` ask COM to create the object by class id instead of
    /// running managed code. TypeLibType 2 marks the class as creatable, and ClassInterface 0 means
    /// no class interface is generated. The source-interface string is a list ended by two null
    /// characters.
    /// </summary>
    [TypeLibType((short) 2)]
    [ClassInterface((short) 0)]
    [ComSourceInterfaces("QuaneMex.ICurGroupPositionEvents\0\0")]
    [Guid("75CEF1D7-1E43-11D1-B6FF-00C04FB9C401")]
    [ComImport]
    public class FRCCurGroupPositionClass : ICurGroupPosition, FRCCurGroupPosition, ICurGroupPositionEvents_Event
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

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(254)]
		public virtual extern void Record();

		/// <summary>
		/// Latency is passed to the COM object as a plain 32-bit integer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(255)]
		public virtual extern void StartMonitor([In] int Latency);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(256)]
		public virtual extern void StopMonitor();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(257)]
		public virtual extern void Uninitialize();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(258)]
		public virtual extern void MatMul([MarshalAs(UnmanagedType.IDispatch)] [In] object LeftPos, [MarshalAs(UnmanagedType.IDispatch)] [In] object RightPos);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(259)]
		public virtual extern void MatInv([MarshalAs(UnmanagedType.IDispatch)] [In] object InputPos);

		/// <summary>
		/// SpecialName with the get_ prefix makes this the getter of a property that takes an
		/// argument, here the position to compare against.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(302)]
		public virtual extern bool get_IsEqualTo([MarshalAs(UnmanagedType.IDispatch)] [In] object TargetPos);

		/// <summary>
		/// When the caller leaves From or Destination out, they go as VARIANT missing values.
		/// MoType falls back to joint motion and OrientType to world orientation.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(303)]
		public virtual extern bool get_IsReachable([MarshalAs(UnmanagedType.Struct)] [Optional] [In] object From, [Optional] [DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] [In] FREMotionTypeConstants MoType, [Optional] [In] [DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Destination, [MarshalAs(UnmanagedType.Interface)] [Optional] [DefaultParameterValue(null)] out FRCMotionErrorInfo MotionErrorInfo);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(304)]
		public virtual extern void Copy([MarshalAs(UnmanagedType.IDispatch)] [In] object Position);

		/// <summary>
		/// Takes the same parameters and defaults as get_IsReachable but is exposed as an ordinary
		/// method under its own DispId. MotionErrorInfo is filled by the COM side and defaults to
		/// null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(305)]
		public virtual extern bool CheckReach([MarshalAs(UnmanagedType.Struct)] [Optional] [In] object From, [Optional] [DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] [In] FREMotionTypeConstants MoType, [Optional] [In] [DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [MarshalAs(UnmanagedType.Struct)] [Optional] [In] object Destination, [MarshalAs(UnmanagedType.Interface)] [Optional] [DefaultParameterValue(null)] out FRCMotionErrorInfo MotionErrorInfo);
	}
}
