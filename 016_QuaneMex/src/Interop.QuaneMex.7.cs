/*
 * Declares the COM-imported interfaces through which managed code calls into the robot
 * controller's teach-pendant positions and programs, pendant screen, program lines, tasks and UOP
 * and user I/O signals, plus the outgoing event interfaces the controller calls back on. Command
 * interfaces are dual and lack PreserveSig, so a failing HRESULT from the wrapper becomes a
 * COMException and the declared return type is the COM retval. Event interfaces are pure
 * IDispatch, keep PreserveSig, and each event method has a ComVisible(false) delegate with the
 * same parameter list for attaching managed handlers. Collections expose a DispId -4 enumerator so
 * foreach works. Indexed properties that C# cannot declare appear as SpecialName get_/set_ methods
 * that share one DispId.
 */
namespace QuaneMex
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Security;

    /// <summary>
    /// Outgoing dispinterface for a single position: the controller calls these members by DispId,
    /// so each DispId here must match the id it fires, and a managed sink implementing this
    /// interface is reached only through IDispatch.
    /// </summary>
    [ComImport, Guid("21CB68D1-DCDE-11D0-A083-00A02436CF7E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface ITPPositionEvents
    {
        /// <summary>
        /// PreserveSig keeps the void signature as declared, so nothing a handler does is mapped to
        /// or from an HRESULT; GroupNum arrives as a 16-bit value.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change(short GroupNum);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Delete();
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Renumber();
    }

    /// <summary>
    /// Same single short parameter as ITPPositionEvents.Change; a handler with any other signature
    /// cannot be bound to that notification.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITPPositionEvents_ChangeEventHandler(short GroupNum);

    [ComVisible(false)]
    public delegate void ITPPositionEvents_DeleteEventHandler();

    [ComVisible(false)]
    public delegate void ITPPositionEvents_RenumberEventHandler();

    /// <summary>
    /// Dual interface, callable through its vtable or through IDispatch; for vtable calls the
    /// runtime follows declaration order, so members here must not be reordered, inserted or
    /// removed.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("A16AD1C6-F45A-11CF-8901-0020AF68F0A3"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITPPositions : IRobotObject, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enum id; the custom marshaler wraps the returned COM
        /// IEnumVARIANT as an IEnumerator, which is what lets foreach iterate the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        IEnumerator GetEnumerator();
        /// <summary>
        /// Takes no arguments; any failure comes back as a COMException rather than a return value.
        /// </summary>
        [DispId(0xfb)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RenumberAll();
        /// <summary>
        /// Six doubles come back through out parameters in X, Y, Z, W, P, R order alongside a bool
        /// retval; a failed HRESULT throws before any out value can be read.
        /// </summary>
        [DispId(0xcb)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool GetGroupXyzWprByIndex([In] short GroupNum, [In] int Index, out double X, out double Y, out double Z, out double W, out double P, out double R);
    }

    /// <summary>
    /// Collection-level event dispinterface; unlike ITPPositionEvents, most notifications here hand
    /// over the affected FRCTPPosition as an interface pointer.
    /// </summary>
    [ComImport, Guid("10CB2FD0-DCDC-11D0-A083-00A02436CF7E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface ITPPositionsEvents
    {
        /// <summary>
        /// The Position argument is marshaled as an interface pointer, so the handler receives a
        /// live wrapper over the controller object, not a snapshot.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Create([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position, short GroupNum);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Delete([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void Renumber([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position);
        /// <summary>
        /// DispIds 5 and 6 carry no position at all, unlike DispIds 1 to 4.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void BeginRenumberAll();
        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EndRenumberAll();
    }

    [ComVisible(false)]
    public delegate void ITPPositionsEvents_BeginRenumberAllEventHandler();

    /// <summary>
    /// Parameter order matches ITPPositionsEvents.Change: the position first, then the group
    /// number.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITPPositionsEvents_ChangeEventHandler([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position, short GroupNum);

    [ComVisible(false)]
    public delegate void ITPPositionsEvents_CreateEventHandler([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position);

    [ComVisible(false)]
    public delegate void ITPPositionsEvents_DeleteEventHandler([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position);

    [ComVisible(false)]
    public delegate void ITPPositionsEvents_EndRenumberAllEventHandler();

    [ComVisible(false)]
    public delegate void ITPPositionsEvents_RenumberEventHandler([MarshalAs(UnmanagedType.Interface)] FRCTPPosition Position);

    /// <summary>
    /// Dual interface for a pendant program; declaration order fixes the vtable layout used for
    /// early-bound calls.
    /// </summary>
    [ComImport, Guid("D42AB5D3-8FFB-11D0-94CC-0020AF68F0A3"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITPProgram : IRobotObject
    {
        /// <summary>
        /// IgnoreAbort is an indexed property keyed by IgnoreConstant; the getter and setter share
        /// DispId 0x75, as COM property get and put do, and SpecialName marks them as accessors
        /// that C# callers invoke as ordinary methods.
        /// </summary>
        [DispId(0x75), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);
        [DispId(0x75)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnoreAbort);
        [DispId(0x76), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);
        [DispId(0x76)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnorePause);
        /// <summary>
        /// Both arguments are required enum values; there is no optional overload on this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(150)]
        void ReOpen([In] FREAccessModeConstants AccessMode, [In] FRERejectModeConstants RejectMode);
        /// <summary>
        /// Option and SaveClass are optional and marshaled as VARIANTs, so with C# 4 they may be
        /// omitted and Type.Missing is sent in their place.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x97)]
        void Save([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Option, [In, Optional, MarshalAs(UnmanagedType.Struct)] object SaveClass);
        /// <summary>
        /// All three arguments are optional VARIANTs; passing a boxed value of the wrong type is
        /// only rejected by the controller, surfacing as a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(250)]
        void Run([In, Optional, MarshalAs(UnmanagedType.Struct)] object StepType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object LineNum, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Direction);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfb)]
        void Rename([In, MarshalAs(UnmanagedType.BStr)] string NewProgName);
        [DispId(0xfd)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Close();
        /// <summary>
        /// LineNum is a required int while ColNum is an optional VARIANT that can be left out.
        /// </summary>
        [DispId(0xfe)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EditLine([In] int LineNum, [Optional, In, MarshalAs(UnmanagedType.Struct)] object ColNum);
    }

    /// <summary>
    /// Program-level event dispinterface; only AttrChange carries data, the other notifications are
    /// parameterless.
    /// </summary>
    [ComImport, Guid("F96C81C1-DCD9-11D0-A083-00A02436CF7E"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITPProgramEvents
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Delete();
        /// <summary>
        /// Attr is passed as an FREAttributeConstants value, so a handler can tell which attribute
        /// changed without querying the program.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AttrChange(FREAttributeConstants Attr);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Refresh();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void RefreshVars();
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Rename();
        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SubTypeChange();
    }

    /// <summary>
    /// Mirrors ITPProgramEvents.AttrChange, taking the same single enum argument.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITPProgramEvents_AttrChangeEventHandler(FREAttributeConstants Attr);

    [ComVisible(false)]
    public delegate void ITPProgramEvents_DeleteEventHandler();

    [ComVisible(false)]
    public delegate void ITPProgramEvents_RefreshEventHandler();

    [ComVisible(false)]
    public delegate void ITPProgramEvents_RefreshVarsEventHandler();

    [ComVisible(false)]
    public delegate void ITPProgramEvents_RenameEventHandler();

    [ComVisible(false)]
    public delegate void ITPProgramEvents_SubTypeChangeEventHandler();

    /// <summary>
    /// Dual interface for the pendant screen; methods return data only through out parameters or
    /// not at all.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("DEE5EAE0-E283-11D0-8BB6-0020AF39BE5A"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITPScreen : IRobotObject
    {
        /// <summary>
        /// Returns three values through out parameters; the title comes back as a BSTR converted to
        /// a managed string by the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x65)]
        void GetCurScreen(out int SoftpartID, out int ScreenID, [MarshalAs(UnmanagedType.BStr)] out string Title);
        /// <summary>
        /// Keys is marshaled as a VARIANT, so the call accepts whatever boxed value the
        /// controller's dispatch layer accepts, such as a single code or an array.
        /// </summary>
        [DispId(0x66)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SimKeys([In, MarshalAs(UnmanagedType.Struct)] object Keys);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x67)]
        void ForceMenu([In] int Softpart, [In] int ScreenID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68)]
        void TPLinkExecUrl([In] int TPConnID, [In, MarshalAs(UnmanagedType.BStr)] string Url);
    }

    /// <summary>
    /// Screen event dispinterface; each member carries one int KeyCode.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("797CEA11-DD7B-11D2-8A28-00105AE42A59"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface ITPScreenEvents
    {
        /// <summary>
        /// KeyDown has DispId 1 and KeyUp DispId 2, so a sink dispatches on the id, not on the
        /// method name.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void KeyDown(int KeyCode);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void KeyUp(int KeyCode);
    }

    /// <summary>
    /// Same int KeyCode signature as ITPScreenEvents.KeyDown, and the KeyUp delegate below matches
    /// KeyUp the same way.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITPScreenEvents_KeyDownEventHandler(int KeyCode);

    [ComVisible(false)]
    public delegate void ITPScreenEvents_KeyUpEventHandler(int KeyCode);

    /// <summary>
    /// Dual interface over a single program line, exposing a binary view of it alongside a text
    /// replacement.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("6C473F21-B5F0-11D2-8781-00C04F98D092"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITPSimpleLine : IRobotObject
    {
        [DispId(0xce)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void BinUpdate();
        /// <summary>
        /// IndexOfByte is a byte offset into the line's binary data; the float is read at that
        /// offset.
        /// </summary>
        [DispId(0xcf)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        float BinGetFloat([In] int IndexOfByte);
        [DispId(0xd0)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void BinSetFloat([In] int IndexOfByte, [In] float fNewValue);
        [DispId(0xd1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ChangeLine([In, MarshalAs(UnmanagedType.BStr)] string Text);
    }

    /// <summary>
    /// Dual interface for a running task; several members are indexed properties exposed as
    /// SpecialName accessor methods.
    /// </summary>
    [ComImport, Guid("7745C8FE-4626-11D1-B745-00C04FBBE42A"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITask : IRobotObject
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xce)]
        [SpecialName]
        bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);
        [DispId(0xce)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool Ignore);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcf)]
        [SpecialName]
        bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);
        [DispId(0xcf)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool Ignore);
        /// <summary>
        /// LockedArm and MotionControl have only getters, so they are read-only per GroupNum, while
        /// SuperMotion below has a getter and setter sharing DispId 0xe1.
        /// </summary>
        [DispId(0xd6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        bool get_LockedArm([In] short GroupNum);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd7)]
        [SpecialName]
        bool get_MotionControl([In] short GroupNum);
        /// <summary>
        /// Indexed by GroupNum, so each motion group has its own SuperMotion flag.
        /// </summary>
        [DispId(0xe1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        bool get_SuperMotion([In] short GroupNum);
        [DispId(0xe1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [SpecialName]
        void set_SuperMotion([In] short GroupNum, [In] bool SuperMotion);
        /// <summary>
        /// Force and Cancel are optional VARIANTs; Pause takes the same pair, while Continue takes
        /// LineNum and Direction instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(250)]
        void Abort([In, Optional, MarshalAs(UnmanagedType.Struct)] object Force, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Cancel);
        [DispId(0xfb)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Pause([In, Optional, MarshalAs(UnmanagedType.Struct)] object Force, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Cancel);
        /// <summary>
        /// Omitting both arguments passes Type.Missing for each, leaving the choice of line and
        /// direction to the controller.
        /// </summary>
        [DispId(0xfc)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Continue([In, Optional, MarshalAs(UnmanagedType.Struct)] object LineNum, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Direction);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfd)]
        void Skip([In, Optional, MarshalAs(UnmanagedType.Struct)] object Number);
    }

    /// <summary>
    /// Task event dispinterface with a single Change notification at DispId 2.
    /// </summary>
    [ComImport, Guid("F22A6948-A310-11D1-B77A-00C04FBBE42A"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITaskEvents
    {
        /// <summary>
        /// ChangeType tells the handler which status kind changed; the task itself is implied by
        /// which sink was connected.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change(FREStatusTypeConstants ChangeType);
    }

    [ComVisible(false)]
    public delegate void ITaskEvents_ChangeEventHandler(FREStatusTypeConstants ChangeType);

    /// <summary>
    /// Dual collection of tasks; like ITPPositions it also implements IEnumerable through a DispId
    /// -4 enumerator.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("5F26BE72-4626-11D1-B745-00C04FBBE42A"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITasks : IRobotObject, IEnumerable
    {
        /// <summary>
        /// The custom marshaler turns the COM enumerator into an IEnumerator, so foreach over the
        /// collection yields the controller's items as objects.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        IEnumerator GetEnumerator();
        /// <summary>
        /// Cancel is the only optional argument; PauseAll has the same shape.
        /// </summary>
        [DispId(250)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AbortAll([In, Optional, MarshalAs(UnmanagedType.Struct)] object Cancel);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfb)]
        void PauseAll([In, Optional, MarshalAs(UnmanagedType.Struct)] object Cancel);
        /// <summary>
        /// Interval is a required int, and StopMonitor below takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfc)]
        void StartMonitor([In] int Interval);
        [DispId(0xfd)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StopMonitor();
        /// <summary>
        /// Looks up a task by name; the result comes back in the bool retval and the out FRCTask,
        /// and a failing HRESULT throws before either can be read.
        /// </summary>
        [DispId(0xfe)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool TryItem([In, MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out FRCTask Task);
    }

    /// <summary>
    /// Collection-level task events: unlike ITaskEvents, Change also passes the affected FRCTask.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("48F075F8-4626-11D1-B745-00C04FBBE42A"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface ITasksEvents
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Change(FREStatusTypeConstants ChangeType, [MarshalAs(UnmanagedType.Interface)] FRCTask Task);
    }

    /// <summary>
    /// Parameter order matches ITasksEvents.Change: status kind first, then the task as an
    /// interface pointer.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITasksEvents_ChangeEventHandler(FREStatusTypeConstants ChangeType, [MarshalAs(UnmanagedType.Interface)] FRCTask Task);

    /// <summary>
    /// No InterfaceType attribute is given, so the runtime default applies, which is dual.
    /// </summary>
    [ComImport, Guid("714CC924-B4E5-11D0-A073-00A02436CF7E"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IUOPIOSignal : IIOSignal
    {
        /// <summary>
        /// DispIds 150 and 0x97 are the same ids IUserIOSignal uses for StartMonitor and
        /// StopMonitor.
        /// </summary>
        [DispId(150)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartMonitor(int Latency);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x97)]
        void StopMonitor();
        [DispId(0xfc)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xfd)]
        void Update();
    }

    /// <summary>
    /// Also dual by default; it declares only the monitor pair, without the Refresh and Update that
    /// IUOPIOSignal adds.
    /// </summary>
    [ComImport, Guid("59DC16FE-AF91-11D0-A072-00A02436CF7E"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IUserIOSignal : IIOSignal
    {
        [DispId(150)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartMonitor(int Latency);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x97)]
        void StopMonitor();
    }
}
