/*
 * Declares managed classes that stand in for COM coclasses of the QuaneMex type library: positions,
 * programs and the program collection, a robot manager proxy, the robot itself, I/O signals,
 * scattered access, selected lines and application data. Each class is marked ComImport, so
 * constructing one creates the COM object named by its GUID, and every extern member has no
 * managed body; the runtime carries each call to that object. ClassInterfaceType.None means
 * callers work through the interfaces each class lists. Classes naming an event source interface
 * also implement its _Event interface, which is where .NET handlers attach to the object's events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;

#pragma warning disable 108
namespace QuaneMex
{
    /// <summary>
    /// FCanCreate marks this coclass as creatable directly; position events arrive through
    /// IPositionEvents_Event.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D42AB5DB-8FFB-11D0-94CC-0020AF68F0A3")]
    [ComSourceInterfaces("QuaneMex.IPositionEvents\x0\0")]
    public class FRCPositionClass : IPosition2, FRCPosition, IPositionEvents_Event
    {
        [DispId(251)]
        public virtual extern void Update();
        [DispId(252)]
        public virtual extern void Refresh();
        [DispId(253)]
        public virtual extern void Moveto();
        [DispId(254)]
        public virtual extern void Record();
        /// <summary>
        /// Latency is marshaled as a four-byte integer (I4).
        /// </summary>
        [DispId(255)]
        public virtual extern void StartMonitor([MarshalAs(UnmanagedType.I4), In] int Latency);
        [DispId(256)]
        public virtual extern void StopMonitor();
        [DispId(257)]
        public virtual extern void Uninitialize();
        /// <summary>
        /// Both operands cross as IDispatch pointers, and the method returns nothing to the caller.
        /// </summary>
        [DispId(258)]
        public virtual extern void MatMul([MarshalAs(UnmanagedType.IDispatch), In] object LeftPos, [MarshalAs(UnmanagedType.IDispatch), In] object RightPos);
        [DispId(259)]
        public virtual extern void MatInv([MarshalAs(UnmanagedType.IDispatch), In] object InputPos);
        /// <summary>
        /// SpecialName with the get_ prefix makes this the getter of a parameterized property that
        /// takes the target position; on this class callers invoke it as an ordinary method,
        /// get_IsEqualTo(target).
        /// </summary>
        [SpecialName]
        [DispId(260)]
        public virtual extern bool get_IsEqualTo([MarshalAs(UnmanagedType.IDispatch), In] object TargetPos);
        /// <summary>
        /// Takes the same parameter list as CheckReach below under a different DispId. C# callers
        /// must still supply the out argument despite its Optional flag and null default. Omitting
        /// MoType and OrientType sends frJointMotionType and frAESWorldOrientType; From and
        /// Destination are VARIANTs.
        /// </summary>
        [SpecialName]
        [DispId(261)]
        public virtual extern bool get_IsReachable([MarshalAs(UnmanagedType.Struct), In, Optional] object From, [In, DefaultParameterValue(FREMotionTypeConstants.frJointMotionType), Optional] [MarshalAs(UnmanagedType.I4)] FREMotionTypeConstants MoType, [In, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType), Optional] [MarshalAs(UnmanagedType.I4)] FREOrientTypeConstants OrientType, [MarshalAs(UnmanagedType.Struct), In, Optional] object Destination, [Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
        [DispId(262)]
        public virtual extern void Copy([MarshalAs(UnmanagedType.IDispatch), In] object Position);
        /// <summary>
        /// Same parameters and defaults as get_IsReachable above, exposed as a plain method instead
        /// of a property getter.
        /// </summary>
        [DispId(263)]
        public virtual extern bool CheckReach([MarshalAs(UnmanagedType.Struct), In, Optional] object From, [In, Optional, DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] [MarshalAs(UnmanagedType.I4)] FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] [MarshalAs(UnmanagedType.I4)] FREOrientTypeConstants OrientType, [MarshalAs(UnmanagedType.Struct), In, Optional] object Destination, [Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
    }
    [ComImport]
    [Guid("D42AB5D5-8FFB-11D0-94CC-0020AF68F0A3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.IProgramEvents\x0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class FRCProgramClass : IProgram, FRCProgram, IProgramEvents_Event
    {
        /// <summary>
        /// The getter and setter share DispId 117 and both take the task-ignore constant first, so
        /// together they form one indexed property; the setter takes the new value last as a
        /// VARIANT_BOOL. IgnorePause below follows the same layout under DispId 118.
        /// </summary>
        [SpecialName]
        [DispId(117)]
        public virtual extern bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);
        [SpecialName]
        [DispId(117)]
        public virtual extern void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [MarshalAs(UnmanagedType.VariantBool), In] bool IgnoreAbort);
        [SpecialName]
        [DispId(118)]
        public virtual extern bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);
        [SpecialName]
        [DispId(118)]
        public virtual extern void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [MarshalAs(UnmanagedType.VariantBool), In] bool IgnorePause);
        [DispId(150)]
        public virtual extern void ReOpen([MarshalAs(UnmanagedType.I4), In] FREAccessModeConstants AccessMode, [MarshalAs(UnmanagedType.I4), In] FRERejectModeConstants RejectMode);
        /// <summary>
        /// Only FileName is required; Option and SaveClass are optional VARIANTs, so Save(fileName)
        /// compiles on its own.
        /// </summary>
        [DispId(151)]
        public virtual extern void Save([MarshalAs(UnmanagedType.BStr), In] string FileName, [MarshalAs(UnmanagedType.Struct), In, Optional] object Option, [MarshalAs(UnmanagedType.Struct), In, Optional] object SaveClass);
    }
    /// <summary>
    /// Implements IEnumerable on top of its COM interfaces, so the program collection can be walked
    /// with foreach.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("1FBD567D-8F13-11D0-94CB-0020AF68F0A3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.IProgramsEvents\x0\0")]
    public class FRCProgramsClass : IPrograms, FRCPrograms, IProgramsEvents_Event, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumeration member; the custom marshaler wraps the
        /// IEnumVARIANT the object returns as an IEnumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        [DispId(150)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IProgram Add([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.I4), In] FREProgramTypeConstants Type);
        [DispId(151)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.BStr), In] string Name);
        /// <summary>
        /// Success comes back as the bool and the item through the out parameter. Only Name is
        /// required; a caller that skips the three optional VARIANTs must pass the last argument by
        /// name, as in TryItem(name, Program: out p).
        /// </summary>
        [DispId(152)]
        public virtual extern bool TryItem([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.Struct), In, Optional] object NewReference, [MarshalAs(UnmanagedType.Struct), In, Optional] object AccessMode, [MarshalAs(UnmanagedType.Struct), In, Optional] object RejectMode, [MarshalAs(UnmanagedType.Interface)] out IProgram Program);
    }
    /// <summary>
    /// Besides FCanCreate, the type library flags this coclass FHidden and FRestricted, as it does
    /// FRCRobotClass below.
    /// </summary>
    [ComImport]
    [Guid("53D6E5D2-F5E2-11D3-9F35-00500409FF06")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FRestricted)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.IRobManProxyEvents\x0\0")]
    public class FRCRobManProxyClass : IRobManProxy, FRCRobManProxy, IRobManProxyEvents_Event
    {
        [DispId(102)]
        public virtual extern int ReleaseRobot();
    }
    [ComImport]
    [Guid("6D7E3A01-9ECC-11D0-94D5-0020AF68F0A3")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FRestricted)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.IRobotEvents\x0\0")]
    public class FRCRobotClass : IRobot2, FRCRobot, IRobotEvents_Event
    {
        [DispId(151)]
        public virtual extern void Connect([MarshalAs(UnmanagedType.BStr), In] string HostName);
        /// <summary>
        /// The severity goes across with default enum marshaling and the two facility/number pairs
        /// as I4 values. ArgumentsForError is passed by ref, so callers must hold the array in a
        /// variable and write ref even when it is empty.
        /// </summary>
        [DispId(152)]
        public virtual extern void PostAlarm([In] FREAlarmSeverityConstants ErrorSeverity, [MarshalAs(UnmanagedType.I4), In] int ErrorFacility, [MarshalAs(UnmanagedType.I4), In] int ErrorNumber, [MarshalAs(UnmanagedType.I4), In] int CauseFacility, [MarshalAs(UnmanagedType.I4), In] int CauseNumber, [In] ref object[] ArgumentsForError);
        [DispId(153)]
        public virtual extern void Load([MarshalAs(UnmanagedType.BStr), In] string FileName, [MarshalAs(UnmanagedType.I4), In] FRELoadOptionConstants Option);
        /// <summary>
        /// All three arguments are optional VARIANTs, so the method can be called with none.
        /// </summary>
        [DispId(154)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FRCPacketEvent CreatePacketEvent([MarshalAs(UnmanagedType.Struct), In, Optional] object SubSystemCode, [MarshalAs(UnmanagedType.Struct), In, Optional] object RequestCode, [MarshalAs(UnmanagedType.Struct), In, Optional] object PacketID);
        /// <summary>
        /// All four arguments are optional VARIANTs, so this can be called with none; IgnoreVersion
        /// is a VARIANT here, not a bool.
        /// </summary>
        [DispId(155)]
        public virtual extern void OfflineConnect([MarshalAs(UnmanagedType.Struct), In, Optional] object HostName, [MarshalAs(UnmanagedType.Struct), In, Optional] object MDPath, [MarshalAs(UnmanagedType.Struct), In, Optional] object FRSPath, [MarshalAs(UnmanagedType.Struct), In, Optional] object IgnoreVersion);
        [DispId(156)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FRCRobotErrorInfo GetErrorInfo();
        [DispId(157)]
        public virtual extern void EventLoggerConnect();
        /// <summary>
        /// Wait is marshaled as a VARIANT_BOOL.
        /// </summary>
        [DispId(158)]
        public virtual extern void KCL([MarshalAs(UnmanagedType.BStr), In] string Command, [MarshalAs(UnmanagedType.VariantBool), In] bool Wait);
        [DispId(159)]
        public virtual extern void SPRUNCMD([MarshalAs(UnmanagedType.BStr), In] string FileName);
        [DispId(160)]
        public virtual extern void OutputDebugMessage([MarshalAs(UnmanagedType.BStr), In] string Message);
        /// <summary>
        /// NoWait goes across as a VARIANT_BOOL; NumRetries and Period go across as I4 values.
        /// </summary>
        [DispId(161)]
        public virtual extern void ConnectEx([MarshalAs(UnmanagedType.BStr), In] string HostName, [MarshalAs(UnmanagedType.VariantBool), In] bool NoWait, [MarshalAs(UnmanagedType.I4), In] int NumRetries, [MarshalAs(UnmanagedType.I4), In] int Period);
        /// <summary>
        /// ObjectList is passed by ref; the result is the FRCScatteredAccess interface, which
        /// FRCScatteredAccessClass below implements.
        /// </summary>
        [DispId(163)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FRCScatteredAccess CreateScatteredAccess([In] ref object[] ObjectList);
        /// <summary>
        /// The C# default of 0 means a call with no argument sends a zero group bit mask.
        /// </summary>
        [DispId(166)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FRCIndPosition CreateIndependentPosition([MarshalAs(UnmanagedType.I4), In] FREGroupBitMaskConstants GroupBitMask = 0);
    }
    /// <summary>
    /// Shares IIOSignalEvents and all four DispIds with FRCSOPIOSignalClass, though the two expose
    /// different interfaces, IRobotIOSignal versus IUOPIOSignal.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("714CC927-B4E5-11D0-A073-00A02436CF7E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.IIOSignalEvents\x0\0")]
    public class FRCRobotIOSignalClass : IRobotIOSignal, FRCRobotIOSignal, IIOSignalEvents_Event
    {
        /// <summary>
        /// Latency has no MarshalAs here, unlike FRCPositionClass.StartMonitor, but an int still
        /// goes across as a four-byte integer by default; the DispId differs from the position
        /// class, 150 against 255.
        /// </summary>
        [DispId(150)]
        public virtual extern void StartMonitor(int Latency);
        [DispId(151)]
        public virtual extern void StopMonitor();
        /// <summary>
        /// Refresh and Update carry DispIds 252 and 253, while in FRCPositionClass Update is 251
        /// and Refresh 252, so DispIds cannot be copied between classes by member name.
        /// </summary>
        [DispId(252)]
        public virtual extern void Refresh();
        [DispId(253)]
        public virtual extern void Update();
    }
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("714CC928-B4E5-11D0-A073-00A02436CF7E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.IIOSignalEvents\x0\0")]
    public class FRCSOPIOSignalClass : IUOPIOSignal, FRCSOPIOSignal, IIOSignalEvents_Event
    {
        /// <summary>
        /// Same signature and DispId as the robot I/O signal class above.
        /// </summary>
        [DispId(150)]
        public virtual extern void StartMonitor(int Latency);
        [DispId(151)]
        public virtual extern void StopMonitor();
        [DispId(252)]
        public virtual extern void Refresh();
        [DispId(253)]
        public virtual extern void Update();
    }
    /// <summary>
    /// Names no event source interface, so there are no events to handle; Refresh and Update are
    /// its only members.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("6F33A4D1-91F3-11D3-877C-00C04F81118D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FRCScatteredAccessClass : IScatteredAccess, FRCScatteredAccess
    {
        [DispId(101)]
        public virtual extern void Refresh();
        [DispId(102)]
        public virtual extern void Update();
    }
    [ComImport]
    [Guid("58ADC520-9395-11D2-877C-00C04FB9C401")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.ISelectedLinesEvents\x0\0")]
    public class FRCSelectedLinesClass : ISelectedLines, FRCSelectedLines, ISelectedLinesEvents_Event
    {
        /// <summary>
        /// EndLine is marked Optional with no default value, so a caller who omits it sends 0.
        /// </summary>
        [DispId(251)]
        public virtual extern void Add([MarshalAs(UnmanagedType.I4), In] int StartLine, [MarshalAs(UnmanagedType.I4), In, Optional] int EndLine);
        [DispId(252)]
        public virtual extern void Copy();
        [DispId(253)]
        public virtual extern void Cut();
        /// <summary>
        /// PasteType is a plain I4 integer, not one of the library's enum types.
        /// </summary>
        [DispId(254)]
        public virtual extern void Paste([MarshalAs(UnmanagedType.I4), In] int LineNum, [MarshalAs(UnmanagedType.I4), In] int PasteType);
        [DispId(255)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.I4), In] int LineNum);
        [DispId(256)]
        public virtual extern void RemoveAll();
    }
    /// <summary>
    /// Like FRCProgramsClass, it implements IEnumerable through the standard enumeration member,
    /// but it names no event source.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("8FAFC8E8-B2B8-11D1-B705-00C04FA3BD85")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FRCSynchApplDataClass : ISynchApplData, FRCSynchApplData, IEnumerable
    {
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// ApplicationID is optional but sits between required strings, so a caller that skips it
        /// must pass ApplProgID and EditProgID as named arguments.
        /// </summary>
        [DispId(150)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern FRCSynchApplDataItem Add([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.Struct), In, Optional] object ApplicationID, [MarshalAs(UnmanagedType.BStr), In] string ApplProgID, [MarshalAs(UnmanagedType.BStr), In] string EditProgID);
        /// <summary>
        /// ApplicationID is the trailing optional VARIANT, so Remove(name) compiles on its own.
        /// </summary>
        [DispId(151)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.Struct), In, Optional] object ApplicationID);
    }
}
#pragma warning restore 108
