/*
 * Wraps a COM class so .NET code can create it with new, using the CLSID in the Guid attribute,
 * and call its members. Every member is extern and marked as a runtime internal call, so each call
 * goes through COM interop to the native object and has no managed body. The Group indexer hands
 * out per-group position objects. Moveto, Record, Refresh, Update, Copy and the two reach checks
 * are called on this object itself. Events come from the ISysPositionEvents source interface, and
 * handlers attached through ISysPositionEvents_Event are wired to the COM object's events.
 */
namespace QuaneMex
{
    /// <summary>
	/// Class FRCSysPositionClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ISysPositionEvents\0\0")]
    [global::System.Runtime.InteropServices.Guid("6055D699-FFAE-11D0-B6F4-00C04FB9C401")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCSysPositionClass : ISysPosition, FRCSysPosition, ISysPositionEvents_Event
    {
        /// <summary>
        /// C# callers index this as position[groupNum], while COM sees a property named Group with
        /// DispId 203. The short group number goes to the COM object unchanged, so which numbers
        /// are accepted is decided there.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(203)]
		/// <summary>
        /// Gets value of the Group property
		/// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Group")]
		public virtual extern FRCSysGroupPosition this[short GroupNum]
		{
			// The result is marshaled as a COM interface pointer, so the FRCSysGroupPosition
			// returned is a runtime-callable wrapper over the native group object.
			[global::System.Runtime.InteropServices.DispId(203)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            get;
		}
        /// <summary>
        /// These DispIds identify each member for late-bound IDispatch callers and must stay as the
        /// type library defines them. The numbering is separate from FRCSysGroupPositionClass,
        /// where Moveto is 253 rather than 251.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(251)]
		/// <summary>
        /// Calls Moveto method of ISysPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Moveto();
        /// <summary>
        /// A failure reported by the COM object comes back as an HRESULT, which the interop layer
        /// raises as an exception at this call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(252)]
		/// <summary>
        /// Calls Record method of ISysPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Record();
        /// <summary>
        /// This is an ordinary COM call and does not release the runtime-callable wrapper;
        /// releasing the native reference is a separate step.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(253)]
		/// <summary>
        /// Calls Uninitialize method of ISysPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Uninitialize();
        /// <summary>
        /// Refresh and Update pass no arguments, and the class declares no fields, so any data they
        /// act on is held by the COM object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(254)]
		/// <summary>
        /// Calls Refresh method of ISysPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Refresh();
        [global::System.Runtime.InteropServices.DispId(255)]
		/// <summary>
        /// Calls Update method of ISysPosition interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Update();
        /// <summary>
        /// It is declared as a get_ method because the COM property takes arguments. From and
        /// Destination are optional VARIANTs. MoType and OrientType default to frJointMotionType
        /// and frAESWorldOrientType when omitted. The result is converted from a VARIANT_BOOL, and
        /// the COM object fills MotionErrorInfo through an interface wrapper.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(256)]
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
        /// <summary>
        /// The managed side does not check Position's type; it is passed as an IDispatch pointer,
        /// and any rejection comes back as an exception from this call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(257)]
		/// <summary>
        /// Calls Copy method of ISysPosition interface
		/// </summary>
		/// <param name="Position">parameter of IDispatch type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Copy([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Position);
        /// <summary>
        /// Takes the same arguments and defaults as get_IsReachable, but as a plain method at
        /// DispId 259. Its bool result uses the COM interop default for bool, VARIANT_BOOL, because
        /// it has no MarshalAs.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(259)]
		/// <summary>
        /// Calls CheckReach method of ISysPosition interface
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
