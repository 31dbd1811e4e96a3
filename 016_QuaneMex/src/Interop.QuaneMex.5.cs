/*
 * Declares the .NET view of COM objects for I/O configurations, I/O signals, user I/O types and
 * individual or grouped positions, along with the callback interfaces and delegates that carry
 * their notifications. Each command interface is a ComImport type whose members the runtime
 * forwards to the COM object by DispId, so a call goes from .NET into the server with only runtime
 * marshaling in between. Collection interfaces surface the COM enumerator as an IEnumerator, which
 * lets C# foreach walk them. Event interfaces are pure dispatch interfaces the COM object calls
 * back into, each method paired with a delegate of the same parameters. These declarations hold no
 * state of their own; all state lives in the COM objects.
 */
namespace QuaneMex
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Collection of I/O configuration objects. Besides the members inherited from IRobotObject, it
    /// adds enumeration, creation and removal, each dispatched by the DispId on the member.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("59DC1700-AF91-11D0-A072-00A02436CF7E")]
    [ComImport()]
    public interface IIOConfigs : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {

        /// <summary>
        /// DispId -4 is the COM standard dispatch number for a collection's enumerator. The custom
        /// marshaler wraps the returned COM enumerator as a .NET IEnumerator, which is what makes
        /// foreach over this collection work.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        IEnumerator GetEnumerator();
        
        /// <summary>
        /// Creates an entry and returns it as an FRCIOConfig interface. FirstLogicalNum is an
        /// optional VARIANT, so a C# caller may omit it; how a missing value is handled is decided
        /// by the COM object.
        /// </summary>
        [DispId(151)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        QuaneMex.FRCIOConfig Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object FirstLogicalNum);
        
        /// <summary>
        /// Both arguments are optional VARIANTs, so a caller may pass either, both or neither.
        /// Which one identifies the entry to drop is resolved by the COM object, not here.
        /// </summary>
        [DispId(152)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Remove([In, Optional, MarshalAs(UnmanagedType.Struct)] object FirstLogicalNum, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Index);
    }
    
    /// <summary>
    /// Callback interface raised by the I/O configuration collection. Because it is IDispatch-only,
    /// calls arrive through Invoke with the DispIds below, and a sink must keep those numbers to
    /// receive them.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(4112)))]
    [Guid("021408E1-F879-11D0-A093-00A02436CF7E")]
    [ComImport()]
    public interface IIOConfigsEvents
    {
        /// <summary>
        /// PreserveSig keeps the callback's raw COM signature. The created configuration arrives as
        /// an interface pointer to the new entry.
        /// </summary>
        [DispId(1)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Create([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOConfig IOConfig);
        
        /// <summary>
        /// Same shape as Create, with DispId 2, passing the configuration being deleted.
        /// </summary>
        [DispId(2)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Delete([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOConfig IOConfig);
    }
    
    /// <summary>
    /// .NET-only delegate (ComVisible false) mirroring Create, so managed handlers can subscribe
    /// with the same single FRCIOConfig argument.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOConfigsEvents_CreateEventHandler([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOConfig IOConfig);
    
    /// <summary>
    /// Delegate mirroring Delete with the same parameter list. Changing either side's parameters
    /// would break the pairing with the callback.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOConfigsEvents_DeleteEventHandler([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOConfig IOConfig);
    
    /// <summary>
    /// Single I/O signal object. It adds monitoring control on top of IRobotObject.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("59DC16FB-AF91-11D0-A072-00A02436CF7E")]
    [ComImport()]
    public interface IIOSignal : QuaneMex.IRobotObject
    {
        
        /// <summary>
        /// Latency is passed as a plain int. Its unit and allowed range are defined by the COM
        /// object.
        /// </summary>
        [DispId(150)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartMonitor(int Latency);
        
        /// <summary>
        /// Counterpart to StartMonitor. It takes no arguments, so it applies to whatever monitoring
        /// this object has running.
        /// </summary>
        [DispId(151)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StopMonitor();
    }
    
    /// <summary>
    /// Second signal interface with its own GUID. It repeats StartMonitor and StopMonitor under the
    /// same DispIds 150 and 151 and adds Refresh and Update.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("D3EE1B91-8BB6-11D3-877C-00C04F81118D")]
    [ComImport()]
    public interface IIOSignal2 : QuaneMex.IRobotObject
    {
        
        /// <summary>
        /// Same dispatch number and signature as IIOSignal.StartMonitor, so late-bound callers see
        /// identical behaviour through either interface.
        /// </summary>
        [DispId(150)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartMonitor(int Latency);
        
        [DispId(151)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StopMonitor();
        
        /// <summary>
        /// DispId 252 belongs to this interface only. Dispatch numbers are scoped per interface, so
        /// it does not need to match Refresh on IIOSignals (152).
        /// </summary>
        [DispId(252)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Refresh();
        
        /// <summary>
        /// Update takes no arguments, so whatever it pushes or pulls depends only on the object's
        /// current COM-side state.
        /// </summary>
        [DispId(253)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();
    }
    
    /// <summary>
    /// Per-signal callback interface. All four notifications take no arguments, so a handler learns
    /// which signal fired only from the object it subscribed to.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(4112)))]
    [Guid("0DBE3EF1-F870-11D0-A093-00A02436CF7E")]
    [ComImport()]
    public interface IIOSignalEvents
    {
        /// <summary>
        /// Each callback below is PreserveSig and parameterless. The DispIds 1 through 4 are what
        /// the COM object uses to pick the method.
        /// </summary>
        [DispId(1)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Delete();
        
        /// <summary>
        /// Change notification for this signal, with DispId 2.
        /// </summary>
        [DispId(2)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change();
        
        /// <summary>
        /// Paired with Unsimulate. Both are separate callbacks, so a handler must subscribe to each
        /// to track the simulated state.
        /// </summary>
        [DispId(3)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Simulate();
        
        /// <summary>
        /// DispId 4 ends the per-signal callback set.
        /// </summary>
        [DispId(4)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Unsimulate();
    }
    
    /// <summary>
    /// Parameterless delegates mirroring the four per-signal callbacks one to one.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalEvents_ChangeEventHandler();
    
    /// <summary>
    /// Matches Delete in IIOSignalEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalEvents_DeleteEventHandler();
    
    /// <summary>
    /// Matches Simulate in IIOSignalEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalEvents_SimulateEventHandler();
    
    /// <summary>
    /// Matches Unsimulate in IIOSignalEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalEvents_UnsimulateEventHandler();
    
    /// <summary>
    /// Collection of I/O signals. Unlike the configuration and type collections it has no Add or
    /// Remove, only enumeration, monitoring and Refresh.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("59DC16F7-AF91-11D0-A072-00A02436CF7E")]
    [ComImport()]
    public interface IIOSignals : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {

        /// <summary>
        /// Standard enumerator hook, as on IIOConfigs, converted to IEnumerator for foreach.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        IEnumerator GetEnumerator();
        
        /// <summary>
        /// Collection-level monitoring with the same DispIds as the single-signal interfaces.
        /// Whether it covers every member is decided by the COM object.
        /// </summary>
        [DispId(150)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartMonitor(int Latency);
        
        [DispId(151)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StopMonitor();
        
        /// <summary>
        /// Refresh here is DispId 152, not 252 as on IIOSignal2. Each value must match its own
        /// interface's dispatch table.
        /// </summary>
        [DispId(152)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Refresh();
    }
    
    /// <summary>
    /// Collection callback interface. Create and Delete pass a typed FRCIOSignal, while Change,
    /// Simulate and Unsimulate pass an untyped VARIANT.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(4112)))]
    [Guid("39A374D1-F86E-11D0-A093-00A02436CF7E")]
    [ComImport()]
    public interface IIOSignalsEvents
    {
        /// <summary>
        /// Receives the new signal as an interface pointer.
        /// </summary>
        [DispId(1)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Create([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOSignal IOSignal);
        
        /// <summary>
        /// Receives the removed signal as an interface pointer.
        /// </summary>
        [DispId(2)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Delete([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOSignal IOSignal);
        
        /// <summary>
        /// The signal arrives as a VARIANT (object), not as FRCIOSignal. A handler has to cast or
        /// inspect it before use.
        /// </summary>
        [DispId(3)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change([MarshalAs(UnmanagedType.Struct)]  object IOSignal);
        
        /// <summary>
        /// VARIANT argument, like Change.
        /// </summary>
        [DispId(4)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Simulate([MarshalAs(UnmanagedType.Struct)]  object IOSignal);

        /// <summary>
        /// VARIANT argument. It completes the Simulate and Unsimulate pair for the collection.
        /// </summary>
        [DispId(5)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Unsimulate([MarshalAs(UnmanagedType.Struct)]  object IOSignal);
    }
    
    /// <summary>
    /// Delegates mirroring IIOSignalsEvents. Each keeps the same object-versus-FRCIOSignal
    /// parameter type as its callback.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalsEvents_ChangeEventHandler([MarshalAs(UnmanagedType.Struct)]  object IOSignal);
    
    /// <summary>
    /// Typed delegate for Create.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalsEvents_CreateEventHandler([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOSignal IOSignal);
    
    /// <summary>
    /// Typed delegate for Delete.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalsEvents_DeleteEventHandler([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCIOSignal IOSignal);
    
    /// <summary>
    /// Untyped delegate for Simulate.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalsEvents_SimulateEventHandler([MarshalAs(UnmanagedType.Struct)]  object IOSignal);
    
    /// <summary>
    /// Untyped delegate for Unsimulate.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOSignalsEvents_UnsimulateEventHandler([MarshalAs(UnmanagedType.Struct)]  object IOSignal);
    
    /// <summary>
    /// Collection of user I/O types. It supports enumeration, Add and Remove, and adds Save and
    /// Unsimulate.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("59DC16EB-AF91-11D0-A072-00A02436CF7E")]
    [ComImport()]
    public interface IIOTypes : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {

        /// <summary>
        /// Standard enumerator hook converted to IEnumerator, as on the other collections.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        IEnumerator GetEnumerator();

        /// <summary>
        /// Type is an optional VARIANT. The result comes back as an FRCUserIOType interface for the
        /// created entry.
        /// </summary>
        [DispId(151)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        QuaneMex.FRCUserIOType Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Type);
        
        /// <summary>
        /// Same optional two-VARIANT pattern as IIOConfigs.Remove.
        /// </summary>
        [DispId(152)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Remove([In, Optional, MarshalAs(UnmanagedType.Struct)] object Type, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// FileName is marshaled as a BSTR. Path interpretation and any failure are handled by the
        /// COM object and surface as a COM exception, since this member is not PreserveSig.
        /// </summary>
        [DispId(153)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Save([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Collection-wide Unsimulate with no arguments. It is a command here, not a callback.
        /// </summary>
        [DispId(154)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Unsimulate();
    }
    
    /// <summary>
    /// Callback interface for the user I/O type collection. Create and Delete carry the affected
    /// type, and Refresh carries nothing.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(4112)))]
    [Guid("B23F3D71-F86A-11D0-A093-00A02436CF7E")]
    [ComImport()]
    public interface IIOTypesEvents
    {
        /// <summary>
        /// Receives the created user I/O type.
        /// </summary>
        [DispId(1)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Create([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCUserIOType UserIOType);
        
        /// <summary>
        /// Receives the deleted user I/O type.
        /// </summary>
        [DispId(2)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Delete([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCUserIOType UserIOType);
        
        /// <summary>
        /// Parameterless, so a handler must re-read the collection to learn what changed.
        /// </summary>
        [DispId(3)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Refresh();
    }
    
    /// <summary>
    /// Delegates mirroring IIOTypesEvents one to one.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOTypesEvents_CreateEventHandler([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCUserIOType UserIOType);
    
    /// <summary>
    /// Delegate for Delete.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOTypesEvents_DeleteEventHandler([MarshalAs(UnmanagedType.Interface)]  QuaneMex.FRCUserIOType UserIOType);
    
    /// <summary>
    /// Delegate for Refresh.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIOTypesEvents_RefreshEventHandler();
    
    /// <summary>
    /// Group position interface derived from IPosition. It adds motion, monitoring, matrix and
    /// reachability members.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("1F6F314A-F81F-4B6D-AEDE-5AFD558256E8")]
    [ComImport()]
    public interface IIndGroupPosition : QuaneMex.IPosition
    {

        /// <summary>
        /// Update and Refresh take no arguments and return nothing. Their effect can only be seen
        /// through this object's state afterwards.
        /// </summary>
        [DispId(251)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();
        
        [DispId(252)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Refresh();
        
        /// <summary>
        /// Moveto and Record are parameterless commands acting on this position.
        /// </summary>
        [DispId(253)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Moveto();
        
        [DispId(254)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Record();
        
        /// <summary>
        /// Latency is marked In only. Its unit is defined by the COM object.
        /// </summary>
        [DispId(255)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartMonitor([In()]  int Latency);
        
        [DispId(256)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StopMonitor();
        
        /// <summary>
        /// Uninitialize takes no arguments and is dispatched as DispId 257.
        /// </summary>
        [DispId(257)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Uninitialize();
        
        /// <summary>
        /// Both operands are passed as IDispatch, so any dispatchable object can go in. The call
        /// returns nothing, so any result shows only through object state afterwards.
        /// </summary>
        [DispId(258)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void MatMul([In, MarshalAs(UnmanagedType.IDispatch)]  object LeftPos, [In, MarshalAs(UnmanagedType.IDispatch)]  object RightPos);
        
        /// <summary>
        /// InputPos goes in as IDispatch. The call returns nothing, as with MatMul.
        /// </summary>
        [DispId(259)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void MatInv([In, MarshalAs(UnmanagedType.IDispatch)]  object InputPos);
        
        /// <summary>
        /// Property getter exposed as a method because it takes an argument. TargetPos is the
        /// position to compare against.
        /// </summary>
        [DispId(302)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_IsEqualTo([In, MarshalAs(UnmanagedType.IDispatch)]  object TargetPos);
        
        /// <summary>
        /// Every input is optional. MoType defaults to frJointMotionType and OrientType to
        /// frAESWorldOrientType when omitted. MotionErrorInfo is an out interface that can carry
        /// detail about why the reach check failed.
        /// </summary>
        [DispId(303)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_IsReachable([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [In, Optional, DefaultParameterValue(QuaneMex.FREMotionTypeConstants.frJointMotionType)]  QuaneMex.FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(QuaneMex.FREOrientTypeConstants.frAESWorldOrientType)]  QuaneMex.FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [Optional, DefaultParameterValue(null)]  [MarshalAs(UnmanagedType.Interface)]  out QuaneMex.FRCMotionErrorInfo MotionErrorInfo);
        
        /// <summary>
        /// Position is taken as IDispatch, so the source does not need to be the same interface
        /// type.
        /// </summary>
        [DispId(304)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Copy([In, MarshalAs(UnmanagedType.IDispatch)]  object Position);
        
        /// <summary>
        /// Same parameters and defaults as get_IsReachable, but called as a method under DispId 305
        /// instead of a parameterized property.
        /// </summary>
        [DispId(305)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool CheckReach([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [In, Optional, DefaultParameterValue(QuaneMex.FREMotionTypeConstants.frJointMotionType)]  QuaneMex.FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(QuaneMex.FREOrientTypeConstants.frAESWorldOrientType)]  QuaneMex.FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [Optional, DefaultParameterValue(null)]  [MarshalAs(UnmanagedType.Interface)]  out QuaneMex.FRCMotionErrorInfo MotionErrorInfo);
    }
    
    /// <summary>
    /// Callback interface for group positions, with a single Change notification.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(4112)))]
    [Guid("82DDCEA2-3608-404D-90B2-E636F7E7DDD8")]
    [ComImport()]
    public interface IIndGroupPositionEvents
    {
        /// <summary>
        /// Parameterless, so the handler must re-read the position to see the new values.
        /// </summary>
        [DispId(1)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change();
    }
    
    /// <summary>
    /// Delegate mirroring IIndGroupPositionEvents.Change.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIndGroupPositionEvents_ChangeEventHandler();
    
    /// <summary>
    /// Individual position built on IRobotObject, not IPosition. It works per motion group, as
    /// get_GroupMask shows.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("D21DF523-8D4A-4A7C-B367-5725E53A21A1")]
    [ComImport()]
    public interface IIndPosition : QuaneMex.IRobotObject
    {

        /// <summary>
        /// Parameterized property returning a bool for the given group number. GroupNum is a short,
        /// matching the Change callback's argument.
        /// </summary>
        [DispId(203)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_GroupMask([In()]  short GroupNum);
        
        /// <summary>
        /// Same optional arguments and defaults as the group position's reach checks, under this
        /// interface's own DispId 207.
        /// </summary>
        [DispId(207)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_IsReachable([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [In, Optional, DefaultParameterValue(QuaneMex.FREMotionTypeConstants.frJointMotionType)]  QuaneMex.FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(QuaneMex.FREOrientTypeConstants.frAESWorldOrientType)]  QuaneMex.FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [Optional, DefaultParameterValue(null)]  [MarshalAs(UnmanagedType.Interface)]  out QuaneMex.FRCMotionErrorInfo MotionErrorInfo);
        
        /// <summary>
        /// Position is taken as IDispatch, as in IIndGroupPosition.Copy.
        /// </summary>
        [DispId(250)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Copy([In, MarshalAs(UnmanagedType.IDispatch)]  object Position);
        
        /// <summary>
        /// Moveto takes no arguments, unlike the DispIds it shares nothing with on
        /// IIndGroupPosition.
        /// </summary>
        [DispId(251)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Moveto();
        
        /// <summary>
        /// Record is dispatched as DispId 253 on this interface.
        /// </summary>
        [DispId(253)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Record();
        
        /// <summary>
        /// Uninitialize is dispatched as DispId 254 here, not 257 as on IIndGroupPosition.
        /// </summary>
        [DispId(254)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Uninitialize();
        
        /// <summary>
        /// Method form of get_IsReachable with the same parameters and defaults.
        /// </summary>
        [DispId(256)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool CheckReach([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [In, Optional, DefaultParameterValue(QuaneMex.FREMotionTypeConstants.frJointMotionType)]  QuaneMex.FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(QuaneMex.FREOrientTypeConstants.frAESWorldOrientType)]  QuaneMex.FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [Optional, DefaultParameterValue(null)]  [MarshalAs(UnmanagedType.Interface)]  out QuaneMex.FRCMotionErrorInfo MotionErrorInfo);
    }
    
    /// <summary>
    /// Callback interface for individual positions. Unlike the group version, Change reports which
    /// group changed.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(4112)))]
    [Guid("0872A5E4-398C-46A3-989D-1E9B1BCA72DC")]
    [ComImport()]
    public interface IIndPositionEvents
    {
        /// <summary>
        /// GroupNum identifies the changed group and can be fed to get_GroupMask.
        /// </summary>
        [DispId(1)]
        [PreserveSig()]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change(short GroupNum);
    }
    
    /// <summary>
    /// Delegate keeps the short GroupNum parameter of the callback.
    /// </summary>
    [ComVisible(false)]
    public delegate void IIndPositionEvents_ChangeEventHandler(short GroupNum);
    
    /// <summary>
    /// Joint object exposed as a collection through IEnumerable, with no members beyond enumeration
    /// and IRobotObject.
    /// </summary>
    [TypeLibType(((short)(4176)))]
    [Guid("A47A5886-056D-11D0-8901-0020AF68F0A3")]
    [ComImport()]
    public interface IJoint : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {

        /// <summary>
        /// Standard enumerator hook, converted to IEnumerator so the items can be walked with
        /// foreach.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        IEnumerator GetEnumerator();
    }
}
