namespace QuaneMex
{
    /// <summary>
	/// Class FRCSysGroupPositionClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ISysGroupPositionEvents\0\0")]
    [global::System.Runtime.InteropServices.Guid("DC2FA0C8-FFAB-11D0-B6F4-00C04FB9C401")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCSysGroupPositionClass : ISysGroupPosition, FRCSysGroupPosition, ISysGroupPositionEvents_Event
    {
        [global::System.Runtime.InteropServices.DispId(251)]
		/// <summary>
        /// Calls Update method of ISysGroupPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Update();
        [global::System.Runtime.InteropServices.DispId(252)]
		/// <summary>
        /// Calls Refresh method of ISysGroupPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Refresh();
        [global::System.Runtime.InteropServices.DispId(253)]
		/// <summary>
        /// Calls Moveto method of ISysGroupPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Moveto();
        [global::System.Runtime.InteropServices.DispId(254)]
		/// <summary>
        /// Calls Record method of ISysGroupPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Record();
        [global::System.Runtime.InteropServices.DispId(255)]
		/// <summary>
        /// Calls StartMonitor method of ISysGroupPosition interface
		/// </summary>
		/// <param name="Latency">parameter of type System.Int32</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void StartMonitor([global::System.Runtime.InteropServices.In] int Latency);
        [global::System.Runtime.InteropServices.DispId(256)]
		/// <summary>
        /// Calls StopMonitor method of ISysGroupPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void StopMonitor();
        [global::System.Runtime.InteropServices.DispId(257)]
		/// <summary>
        /// Calls Uninitialize method of ISysGroupPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Uninitialize();
        [global::System.Runtime.InteropServices.DispId(258)]
		/// <summary>
        /// Calls MatMul method of ISysGroupPosition interface
		/// </summary>
		/// <param name="LeftPos">parameter of IDispatch type</param>
		/// <param name="RightPos">parameter of IDispatch type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void MatMul([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object LeftPos, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object RightPos);
        [global::System.Runtime.InteropServices.DispId(259)]
		/// <summary>
        /// Calls MatInv method of ISysGroupPosition interface
		/// </summary>
		/// <param name="InputPos">parameter of IDispatch type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void MatInv([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object InputPos);
        [global::System.Runtime.InteropServices.DispId(303)]
		/// <summary>
        /// Gets value of the IsEqualTo property
		/// </summary>
		/// <param name="TargetPos">parameter of IDispatch type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)]
		public virtual extern bool get_IsEqualTo([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object TargetPos);
        [global::System.Runtime.InteropServices.DispId(304)]
		/// <summary>
        /// Gets value of the IsReachable property
		/// </summary>
		/// <param name="From">optional parameter of Struct type</param>
		/// <param name="MoType">optional parameter of type FREMotionTypeConstants</param>
		/// <param name="OrientType">optional parameter of type FREOrientTypeConstants</param>
		/// <param name="Destination">optional parameter of Struct type</param>
		/// <param name="MotionErrorInfo">optional output parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)]
		public virtual extern bool get_IsReachable([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object From, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Destination, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValue(null), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
        [global::System.Runtime.InteropServices.DispId(305)]
		/// <summary>
        /// Calls Copy method of ISysGroupPosition interface
		/// </summary>
		/// <param name="Position">parameter of IDispatch type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Copy([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Position);
        [global::System.Runtime.InteropServices.DispId(306)]
		/// <summary>
        /// Calls CheckReach method of ISysGroupPosition interface
		/// </summary>
		/// <param name="From">optional parameter of Struct type</param>
		/// <param name="MoType">optional parameter of type FREMotionTypeConstants</param>
		/// <param name="OrientType">optional parameter of type FREOrientTypeConstants</param>
		/// <param name="Destination">optional parameter of Struct type</param>
		/// <param name="MotionErrorInfo">optional output parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern bool CheckReach([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object From, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Destination, [global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.DefaultParameterValue(null), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
    }
}
