#pragma warning disable CS1591

namespace QuaneMex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;


    /// <summary>
    /// ComSourceInterfaces takes a list of event source interface names, each ended by a null
    /// character, with a second null closing the list, so this attribute names one interface. The
    /// runtime uses it to connect handlers added through ITPPositionEvents_Event to the COM
    /// object's events. ClassInterfaceType.None means no class interface is generated, so members
    /// are reached through the implemented interfaces. ComImport with FCanCreate lets new create
    /// the object through CoCreateInstance using the Guid.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.ITPPositionEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("3A49BE61-F5B9-11CF-8901-0020AF68F0A3"), ComImport]
    public class FRCTPPositionClass : ITPPosition, FRCTPPosition, ITPPositionEvents_Event
    {
        /// <summary>
        /// Indexed property getter: GroupNum is passed as a 16-bit integer. The result arrives as a
        /// COM interface pointer, which the runtime wraps as FRCGroupPosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(204)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FRCGroupPosition get_Group([In] short GroupNum);
        /// <summary>
        /// Moveto, Record, Uninitialize, Refresh and Update return nothing at the managed level.
        /// Without PreserveSig, a failing HRESULT from the COM object is raised as an exception
        /// instead of being returned.
        /// </summary>
        [DispId(251), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Moveto();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(252)]
        public virtual extern void Record();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(253)]
        public virtual extern void Uninitialize();
        [DispId(254), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Refresh();
        [DispId(255), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Update();
        /// <summary>
        /// From and Destination are object parameters marshaled as VARIANTs. When they are omitted
        /// on this ComImport type, C# passes Type.Missing, which reaches COM as a missing-argument
        /// VARIANT. If MoType and OrientType are left out, they take frJointMotionType and
        /// frAESWorldOrientType. The bool result is marshaled as a VARIANT_BOOL, and
        /// MotionErrorInfo comes back as an interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(256)]
        public virtual extern bool get_IsReachable([Optional, MarshalAs(UnmanagedType.Struct), In] object From,
            [Optional, DefaultParameterValue(FREMotionTypeConstants.frJointMotionType), In] FREMotionTypeConstants MoType,
            [Optional, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType), In] FREOrientTypeConstants OrientType, 
            [Optional, MarshalAs(UnmanagedType.Struct), In] object Destination,
            [Optional, DefaultParameterValue(null), Out, MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
        /// <summary>
        /// Position is marshaled as an IDispatch pointer, so the object passed must be exposable
        /// through IDispatch.
        /// </summary>
        [DispId(257), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Copy([In, MarshalAs(UnmanagedType.IDispatch)] object Position);
        /// <summary>
        /// Same parameter list, defaults and marshaling as get_IsReachable. This one is an ordinary
        /// method with its own DispId 260, not a property getter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(260)]
        public virtual extern bool CheckReach([Optional, MarshalAs(UnmanagedType.Struct), In] object From, [Optional, DefaultParameterValue(FREMotionTypeConstants.frJointMotionType), In] FREMotionTypeConstants MoType, [Optional, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType), In] FREOrientTypeConstants OrientType, [Optional, MarshalAs(UnmanagedType.Struct), In] object Destination, [Optional, DefaultParameterValue(null), Out, MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
    }

    /// <summary>
    /// Besides the event source, this class implements IEnumerable, so a foreach over it goes
    /// through the COM enumerator declared below.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.ITPPositionsEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("A16AD1C7-F45A-11CF-8901-0020AF68F0A3"), ComImport]
    public class FRCTPPositionsClass : ITPPositions, FRCTPPositions, ITPPositionsEvents_Event, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM. The COM object returns an IEnumVARIANT, and
        /// EnumeratorToEnumVariantMarshaler turns it into an IEnumerator for managed callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(251)]
        public virtual extern void RenumberAll();
        /// <summary>
        /// GroupNum is 16-bit and Index 32-bit. The COM object fills the six out doubles through
        /// by-reference pointers. The bool result is the method's own return value, separate from
        /// an HRESULT failure, which surfaces as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(203)]
        public virtual extern bool GetGroupXyzWprByIndex([In] short GroupNum, [In] int Index, out double X, out double Y, out double Z, out double W, out double P, out double R);
    }

    /// <summary>
    /// Handlers added through ITPProgramEvents_Event are tied to the one source interface named
    /// here.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.ITPProgramEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("F5C31101-46AE-11D0-8901-0020AF68F0A3"), ComImport]
    public class FRCTPProgramClass : ITPProgram, FRCTPProgram, ITPProgramEvents_Event
    {
        /// <summary>
        /// get_IgnoreAbort reads and set_IgnoreAbort writes the value selected by IgnoreConstant.
        /// Both share DispId 117 because COM tells property get from put by invocation kind, not by
        /// ID. The IgnorePause pair shares 118 the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(117)]
        public virtual extern bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);
        [DispId(117), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnoreAbort);
        [DispId(118), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);
        [DispId(118), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnorePause);
        /// <summary>
        /// Both arguments are enum values and are passed as integers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(150)]
        public virtual extern void ReOpen([In] FREAccessModeConstants AccessMode, [In] FRERejectModeConstants RejectMode);
        /// <summary>
        /// FileName is marshaled as a BSTR. Option and SaveClass are optional VARIANTs: leaving
        /// them out sends missing-argument markers, not a managed default.
        /// </summary>
        [DispId(151), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Save([In, MarshalAs(UnmanagedType.BStr)] string FileName, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Option, [Optional, In, MarshalAs(UnmanagedType.Struct)] object SaveClass);
        /// <summary>
        /// All three arguments are optional VARIANTs, so Run() with no arguments is a valid call,
        /// and any subset can be passed by name.
        /// </summary>
        [DispId(250), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Run([Optional, In, MarshalAs(UnmanagedType.Struct)] object StepType, [Optional, In, MarshalAs(UnmanagedType.Struct)] object LineNum, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Direction);
        [DispId(251), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Rename([In, MarshalAs(UnmanagedType.BStr)] string NewProgName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(253)]
        public virtual extern void Close();
        /// <summary>
        /// LineNum is a required 32-bit integer. ColNum is an optional VARIANT.
        /// </summary>
        [DispId(254), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EditLine([In] int LineNum, [Optional, In, MarshalAs(UnmanagedType.Struct)] object ColNum);
    }

    /// <summary>
    /// Screen events are delivered through the ITPScreenEvents source interface.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.ITPScreenEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("660E6870-E286-11D0-8BB6-0020AF39BE5A"), ComImport]
    public class FRCTPScreenClass : ITPScreen, FRCTPScreen, ITPScreenEvents_Event
    {
        /// <summary>
        /// Three values come back through out parameters. Title arrives as a BSTR that the
        /// marshaler converts to a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(101)]
        public virtual extern void GetCurScreen(out int SoftpartID, out int ScreenID, [MarshalAs(UnmanagedType.BStr)] out string Title);
        /// <summary>
        /// Keys is a VARIANT, so it can carry whatever a VARIANT holds, including an array.
        /// </summary>
        [DispId(102), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SimKeys([In, MarshalAs(UnmanagedType.Struct)] object Keys);
        [DispId(103), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ForceMenu([In] int Softpart, [In] int ScreenID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(104)]
        public virtual extern void TPLinkExecUrl([In] int TPConnID, [In, MarshalAs(UnmanagedType.BStr)] string Url);
    }

    /// <summary>
    /// Unlike the other classes here, this one has no ComSourceInterfaces attribute and implements
    /// no event interface, so it exposes no events through interop.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("6C473F20-B5F0-11D2-8781-00C04F98D092"), ComImport]
    public class FRCTPSimpleLineClass : ITPSimpleLine, FRCTPSimpleLine
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(206)]
        public virtual extern void BinUpdate();
        /// <summary>
        /// BinGetFloat and BinSetFloat take a 32-bit integer position, and the value crosses as a
        /// 4-byte single-precision float. BinUpdate and ChangeLine are separate calls; nothing in
        /// these declarations links them to each other.
        /// </summary>
        [DispId(207), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern float BinGetFloat([In] int IndexOfByte);
        [DispId(208), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BinSetFloat([In] int IndexOfByte, [In] float fNewValue);
        [DispId(209), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void ChangeLine([In, MarshalAs(UnmanagedType.BStr)] string Text);
    }

    /// <summary>
    /// Task events come through ITaskEvents.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.ITaskEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("847A8F82-4626-11D1-B745-00C04FBBE42A"), ComImport]
    public class FRCTaskClass : ITask, FRCTask, ITaskEvents_Event
    {
        /// <summary>
        /// This class's IgnoreAbort and IgnorePause pairs use DispIds 206 and 207, not 117 and 118
        /// as on FRCTPProgramClass. DispIds are resolved per interface, so the numbers cannot be
        /// swapped between classes.
        /// </summary>
        [DispId(206), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(206)]
        public virtual extern void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool Ignore);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(207)]
        public virtual extern bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(207)]
        public virtual extern void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool Ignore);
        /// <summary>
        /// Only getters are declared for LockedArm and MotionControl, so through this class they
        /// are read-only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(214)]
        public virtual extern bool get_LockedArm([In] short GroupNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName, DispId(215)]
        public virtual extern bool get_MotionControl([In] short GroupNum);
        /// <summary>
        /// The SuperMotion getter and setter share DispId 225 and are indexed by a 16-bit GroupNum.
        /// </summary>
        [DispId(225), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool get_SuperMotion([In] short GroupNum);
        [DispId(225), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_SuperMotion([In] short GroupNum, [In] bool SuperMotion);
        /// <summary>
        /// Force and Cancel are optional VARIANTs, so Abort() and Pause() are valid calls. Continue
        /// and Skip follow the same pattern with their own optional arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(250)]
        public virtual extern void Abort([Optional, In, MarshalAs(UnmanagedType.Struct)] object Force, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Cancel);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(251)]
        public virtual extern void Pause([Optional, In, MarshalAs(UnmanagedType.Struct)] object Force, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Cancel);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(252)]
        public virtual extern void Continue([Optional, In, MarshalAs(UnmanagedType.Struct)] object LineNum, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Direction);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(253)]
        public virtual extern void Skip([Optional, In, MarshalAs(UnmanagedType.Struct)] object Number);
    }

    /// <summary>
    /// Like the positions collection, this class implements IEnumerable over the COM enumerator at
    /// DispId -4.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.ITasksEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("6B01CFFC-4626-11D1-B745-00C04FBBE42A"), ComImport]
    public class FRCTasksClass : ITasks, FRCTasks, ITasksEvents_Event, IEnumerable
    {
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// AbortAll and PauseAll take only an optional Cancel VARIANT.
        /// </summary>
        [DispId(250), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AbortAll([Optional, In, MarshalAs(UnmanagedType.Struct)] object Cancel);
        [DispId(251), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void PauseAll([Optional, In, MarshalAs(UnmanagedType.Struct)] object Cancel);
        /// <summary>
        /// StartMonitor takes a 32-bit Interval and is paired with StopMonitor. These declarations
        /// do not enforce any order between the two calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(252)]
        public virtual extern void StartMonitor([In] int Interval);
        [DispId(253), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void StopMonitor();
        /// <summary>
        /// Name is sent as a BSTR, and Task comes back as an interface pointer through an out
        /// parameter. The bool result is separate from any HRESULT failure.
        /// </summary>
        [DispId(254), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool TryItem([In, MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out FRCTask Task);
    }

    /// <summary>
    /// Shares the IIOSignalEvents source interface with FRCUserIOSignalClass, so both expose the
    /// same set of events.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.IIOSignalEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("714CC925-B4E5-11D0-A073-00A02436CF7E"), ComImport]
    public class FRCUOPIOSignalClass : IUOPIOSignal, FRCUOPIOSignal, IIOSignalEvents_Event
    {
        /// <summary>
        /// Latency has no In attribute, but an int passed by value only travels into the call
        /// anyway.
        /// </summary>
        [DispId(150), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void StartMonitor(int Latency);
        [DispId(151), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void StopMonitor();
        /// <summary>
        /// Refresh and Update use DispIds 252 and 253 on this class, unlike 254 and 255 on
        /// FRCTPPositionClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(252)]
        public virtual extern void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(253)]
        public virtual extern void Update();
    }

    [ComSourceInterfaces("QuaneMex.IIOSignalEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("59DC16FF-AF91-11D0-A072-00A02436CF7E"), ComImport]
    public class FRCUserIOSignalClass : IUserIOSignal, FRCUserIOSignal, IIOSignalEvents_Event
    {
        /// <summary>
        /// StartMonitor and StopMonitor use the same DispIds, 150 and 151, as on
        /// FRCUOPIOSignalClass.
        /// </summary>
        [DispId(150), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void StartMonitor(int Latency);
        [DispId(151), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void StopMonitor();
    }

    /// <summary>
    /// A collection of user signals, enumerable through foreach and raising events through
    /// IUserIOSignalsEvents.
    /// </summary>
    [ComSourceInterfaces("QuaneMex.IUserIOSignalsEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("59DC16FA-AF91-11D0-A072-00A02436CF7E"), ComImport]
    public class FRCUserIOSignalsClass : IUserIOSignals, FRCUserIOSignals, IUserIOSignalsEvents_Event, IEnumerable
    {
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// LogicalType is 16-bit and LogicalNum 32-bit. Index is an optional VARIANT. The result
        /// comes back as an FRCUserIOSignal interface pointer.
        /// </summary>
        [DispId(151), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FRCUserIOSignal Add([In] short LogicalType, [In] int LogicalNum, [Optional, MarshalAs(UnmanagedType.Struct), In] object Index);
        /// <summary>
        /// All three arguments are optional VARIANTs, so any subset of them can be given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(152)]
        public virtual extern void Remove([Optional, MarshalAs(UnmanagedType.Struct), In] object LogicalType, [Optional, MarshalAs(UnmanagedType.Struct), In] object LogicalNum, [Optional, MarshalAs(UnmanagedType.Struct), In] object Index);
        /// <summary>
        /// On the collection, the monitor pair uses DispIds 153 and 154, not 150 and 151 as on a
        /// single signal.
        /// </summary>
        [DispId(153), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void StartMonitor(int Latency);
        [DispId(154), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void StopMonitor();
    }
}
