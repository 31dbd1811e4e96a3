/*
 * Declares .NET proxies for the COM classes and enumerations of a robot automation type library,
 * so managed code can create those COM objects and call them. Each class is marked ComImport with
 * a class ID, so `new` asks COM to create the object. Each extern method has no managed body: the
 * runtime forwards the call to the COM object, and its DispId names the member for IDispatch
 * callers. Classes that list a source interface also raise COM events through their _Event
 * interface. The enums are plain int values passed into and out of those calls; some are bit masks
 * to combine with bitwise OR, others are sequential codes that must not be combined.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex
{
	/// <summary>
	/// COM-creatable proxy for a program object: `new` creates the COM instance through the Guid,
	/// and program events arrive through IProgramEvents_Event. Only the members below carry
	/// explicit declarations here.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("8C8ACC9A-4F57-11D0-BC32-444553540000"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof (QuaneMex.IProgramEvents))]
	public class FRCVRProgramClass : IProgram, FRCVRProgram, IProgramEvents_Event
	{
		/// <summary>
		/// The getter and setter both use DispId 117, so COM sees one indexed property keyed by the
		/// FRETaskIgnoreConstants argument. SpecialName marks the pair as property accessors rather
		/// than ordinary methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(117)]
		public virtual extern bool get_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant);
		/// <summary>
		/// The setter must keep the same DispId as get_IgnoreAbort. If the two differ, late-bound
		/// callers would reach two unrelated members instead of one property.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(117)]
		public virtual extern void set_IgnoreAbort([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnoreAbort);
		/// <summary>
		/// Same accessor pairing as IgnoreAbort, under DispId 118 and keyed by the same constant
		/// type.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(118)]
		public virtual extern bool get_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(118)]
		public virtual extern void set_IgnorePause([In] FRETaskIgnoreConstants IgnoreConstant, [In] bool IgnorePause);
		/// <summary>
		/// AccessMode takes an FREAccessModeConstants value, so it can carry the read, write and
		/// overwrite bits combined as described on that enum.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(150)]
		public virtual extern void ReOpen([In] FREAccessModeConstants AccessMode, [In] FRERejectModeConstants RejectMode);
		/// <summary>
		/// Option and SaveClass are marshaled as VARIANTs and are optional. When a C# caller leaves
		/// them out, Type.Missing is supplied and reaches COM as an absent argument, not as null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(151)]
		public virtual extern void Save([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Option, [In, Optional, MarshalAs(UnmanagedType.Struct)] object SaveClass);
	}

	/// <summary>
	/// DefaultMember("Value") names Value as the member that late-bound callers reach when they
	/// invoke the object without a member name. Variable events arrive through IVarEvents_Event.
	/// </summary>
	[ComImport, DefaultMember("Value"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("8C8ACC81-4F57-11D0-BC32-444553540000"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof (QuaneMex.IVarEvents))]
	public class FRCVarClass : IVar, FRCVar, IVarEvents_Event
	{
		/// <summary>
		/// Latency is passed through unchanged as an int; its units are set by the COM side. This
		/// class numbers its members from 250, unlike the IO signal classes below.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(250)]
		public virtual extern void StartMonitor(int Latency);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(251)]
		public virtual extern void StopMonitor();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(252)]
		public virtual extern void Refresh();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(351)]
		public virtual extern void Uninitialize();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(402)]
		public virtual extern void Update();
		/// <summary>
		/// The source variable is marshaled as an interface pointer, so a null or foreign object
		/// fails on the COM side rather than in managed code.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(403)]
		public virtual extern void Copy([In, MarshalAs(UnmanagedType.Interface)] FRCVar SourceVar);
	}

	/// <summary>
	/// Proxy for a position variable whose events arrive through IPositionEvents_Event. Its DispIds
	/// run 251–259 and 302–305, so members with the same name elsewhere in this file have different
	/// IDs.
	/// </summary>
	[ComImport, ComSourceInterfaces(typeof (QuaneMex.IPositionEvents)), Guid("E3FFB439-2613-11D1-B702-00C04FB9C401"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCVarPositionClass : IVarPosition, FRCVarPosition, IPositionEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(251)]
		public virtual extern void Update();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(252)]
		public virtual extern void Refresh();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(253)]
		public virtual extern void Moveto();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(254)]
		public virtual extern void Record();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(255)]
		public virtual extern void StartMonitor([In] int Latency);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(256)]
		public virtual extern void StopMonitor();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(257)]
		public virtual extern void Uninitialize();
		/// <summary>
		/// Both operands are passed as IDispatch, so any COM position object can be given. The
		/// method returns nothing to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(258)]
		public virtual extern void MatMul([In, MarshalAs(UnmanagedType.IDispatch)] object LeftPos, [In, MarshalAs(UnmanagedType.IDispatch)] object RightPos);
		/// <summary>
		/// Takes a single IDispatch position; like MatMul, it returns nothing directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(259)]
		public virtual extern void MatInv([In, MarshalAs(UnmanagedType.IDispatch)] object InputPos);
		/// <summary>
		/// An indexed property, not a method: the target position is its index argument, and the
		/// result comes back as a bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(302)]
		public virtual extern bool get_IsEqualTo([In, MarshalAs(UnmanagedType.IDispatch)] object TargetPos);
		/// <summary>
		/// Every argument is optional. MoType defaults to joint motion and OrientType to
		/// frAESWorldOrientType. From and Destination reach COM as absent VARIANTs when omitted,
		/// and MotionErrorInfo is an out interface that the caller may ignore.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(303)]
		public virtual extern bool get_IsReachable([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [In, Optional, DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [MarshalAs(UnmanagedType.Interface), Optional, DefaultParameterValue(null)] out FRCMotionErrorInfo MotionErrorInfo);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(304)]
		public virtual extern void Copy([In, MarshalAs(UnmanagedType.IDispatch)] object Position);
		/// <summary>
		/// Takes the same parameter list and defaults as get_IsReachable but is exposed as a method
		/// under its own DispId 305. Because the DispIds differ, one cannot stand in for the other
		/// in late-bound calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(305)]
		public virtual extern bool CheckReach([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [In, Optional, DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
	}

	/// <summary>
	/// A collection of variables that also implements IEnumerable, so C# foreach works on it
	/// directly. Collection events arrive through IVarsEvents_Event.
	/// </summary>
	[ComImport, ComSourceInterfaces(typeof (QuaneMex.IVarsEvents)), Guid("88B57BCB-D0CA-11CF-959F-00A024329125"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCVarsClass : IVars, FRCVars, IVarsEvents_Event, IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(250)]
		public virtual extern void StartMonitor(int Latency);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(251)]
		public virtual extern void StopMonitor();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(252)]
		public virtual extern void Refresh();
		/// <summary>
		/// DispId -4 is the standard COM new-enumerator ID. The custom marshaler wraps the returned
		/// IEnumVARIANT in a .NET IEnumerator, and foreach depends on both the ID and the
		/// marshaler.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(402)]
		public virtual extern void Update();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(403)]
		public virtual extern void Copy([In, MarshalAs(UnmanagedType.Interface)] FRCVars SourceVars);
		/// <summary>
		/// Name and Index are both optional VARIANTs, so a caller can look an item up by either
		/// one. The bool result reports the outcome, and the item comes back untyped through
		/// IDispatch, so the caller must cast it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(405)]
		public virtual extern bool TryItem([In, Optional, MarshalAs(UnmanagedType.Struct)] object Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Index, [MarshalAs(UnmanagedType.IDispatch)] out object Item);
	}

	/// <summary>
	/// Exposes only enumeration here, through the same new-enumerator ID and marshaler as
	/// FRCVarsClass.
	/// </summary>
	[ComImport, Guid("C1578510-0F7A-11D2-86F4-00C04F9184DB"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCVectorClass : IVector, FRCVector, IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();
	}

	/// <summary>
	/// A digital IO signal proxy whose events arrive through IIOSignalEvents_Event. Its monitor
	/// calls use DispIds 150/151, and Refresh and Update use 252/253.
	/// </summary>
	[ComImport, Guid("714CC92C-B4E5-11D0-A073-00A02436CF7E"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof (QuaneMex.IIOSignalEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCWeldDigitalIOSignalClass : IDigitalIOSignal, FRCWeldDigitalIOSignal, IIOSignalEvents_Event
	{
		/// <summary>
		/// These IDs differ from StartMonitor in FRCVarClass (250), so a declaration copied between
		/// classes must keep its own class's DispId.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(150)]
		public virtual extern void StartMonitor(int Latency);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(151)]
		public virtual extern void StopMonitor();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(252)]
		public virtual extern void Refresh();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(253)]
		public virtual extern void Update();
	}

	/// <summary>
	/// Has the same interface set and DispIds as FRCWeldDigitalIOSignalClass; only the class ID and
	/// the second interface differ.
	/// </summary>
	[ComImport, Guid("714CC92F-B4E5-11D0-A073-00A02436CF7E"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof (QuaneMex.IIOSignalEvents)), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class FRCWeldStickIOSignalClass : IDigitalIOSignal, FRCWeldStickIOSignal, IIOSignalEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(150)]
		public virtual extern void StartMonitor(int Latency);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(151)]
		public virtual extern void StopMonitor();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(252)]
		public virtual extern void Refresh();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(253)]
		public virtual extern void Update();
	}

	/// <summary>
	/// Six-component frame value. GetAll and SetAll move all components in one COM call instead of
	/// six.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("A47A5885-056D-11D0-8901-0020AF68F0A3"), ClassInterface(ClassInterfaceType.None)]
	public class FRCXyzWprClass : IXyzWpr, FRCXyzWpr
	{
		/// <summary>
		/// The outputs come back in the fixed order X, Y, Z, W, P, R, and callers must bind them in
		/// that same order.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(307)]
		public virtual extern void GetAll(out double X, out double Y, out double Z, out double W, out double P, out double R);
		/// <summary>
		/// Takes the same order as GetAll, so a GetAll result can be passed straight back to SetAll
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(308)]
		public virtual extern void SetAll([In] double X, [In] double Y, [In] double Z, [In] double W, [In] double P, [In] double R);
	}

	/// <summary>
	/// Holds two families of values. The *ID members are sequential codes, one per application,
	/// while the *Mask members are single bits meant to be ORed. Because their numbers overlap,
	/// Enum.ToString on a shared value may return any of the members that carry it.
	/// </summary>
	[Guid("378FE0A1-A86E-11D1-B700-00C04FA3BD85")]
	public enum FREAPCodeConstants : int
	{
		frSampleAppID = 0,
		/// <summary>
		/// Shares 0 with frSampleAppID, so the two cannot be told apart at run time.
		/// </summary>
		frNoAppID = 0,
		frArcWeldingID = 1,
		frSpotWeldingID = 2,
		frMaterialHandlingID = 3,
		frLaserApplicationID = 4,
		frSealingID = 5,
		frPaintingID = 6,
		frSealingNordsonAnalogID = 7,
		frSealingNordsonDigitalID = 8,
		frSealingGracoID = 9,
		frSealingNordsonSelectCoatID = 10,
		frSealingNordsonUrethaneID = 11,
		frSealingReservedID = 12,
		frSealingJESCOID = 13,
		frSealingFluidKineticsID = 14,
		frSealingRoboticsIncID = 15,
		frSealingSchuckerID = 16,
		frHandlingToolID = 17,
		frBellToolID = 18,
		/// <summary>
		/// The IDs skip 19 and resume at 20 for the ten KAREL process IDs, which run 20–29.
		/// </summary>
		frKARELProcess0ID = 20,
		frKARELProcess1ID = 21,
		frKARELProcess2ID = 22,
		frKARELProcess3ID = 23,
		frKARELProcess4ID = 24,
		frKARELProcess5ID = 25,
		frKARELProcess6ID = 26,
		frKARELProcess7ID = 27,
		frKARELProcess8ID = 28,
		frKARELProcess9ID = 29,
		frLDYagGeneratorID = 30,
		frLDYagRobotID = 31,
		/// <summary>
		/// Has the same value 1 as frArcWeldingID and the masks frArcWeldingMask and
		/// frKARELProcess0Mask.
		/// </summary>
		frUserAMRID = 1,
		/// <summary>
		/// The application masks start here: one bit each from 1 up to 128. For example, arc
		/// welding with sealing is 1 | 32 = 33.
		/// </summary>
		frNoAppMask = 0,
		frArcWeldingMask = 1,
		frSpotWeldingMask = 2,
		frPalletizingMask = 4,
		frHandlingToolMask = 8,
		frLaserMask = 16,
		frSealingMask = 32,
		frPaintMask = 64,
		frDispenseMask = 128,
		/// <summary>
		/// The KAREL process masks restart at bit 0 and reach 512, so they overlap the application
		/// masks. A mask value alone does not show which family it belongs to.
		/// </summary>
		frKARELProcess0Mask = 1,
		frKARELProcess1Mask = 2,
		frKARELProcess2Mask = 4,
		frKARELProcess3Mask = 8,
		frKARELProcess4Mask = 16,
		frKARELProcess5Mask = 32,
		frKARELProcess6Mask = 64,
		frKARELProcess7Mask = 128,
		frKARELProcess8Mask = 256,
		frKARELProcess9Mask = 512,
	}

	/// <summary>The Read, Write, or Read/Write access modes.</summary>
	[Guid("F5C31103-46AE-11D0-8901-0020AF68F0A3")]
	public enum FREAccessModeConstants : int
	{
		///<remarks>No access is specified.</remarks>
		frNoAccess = 0,
		///<remarks>Read only access is specified.</remarks>
		frReadAccess = 1,
		///<remarks>Write only access is specified.</remarks>
		frWriteAccess = 2,
		///<remarks>Read/Write access is specified.</remarks>
		frReadWriteAccess = 3,
		///<remarks>The file is overwritten, so the previous contents is lost (optional).</remarks>
		frOverwriteAccess = 4,
		///<remarks>Read access is specified and the file is overwritten.</remarks>
		frReadOverwriteAccess = 5,
		///<remarks>Write access is specified and the file is overwritten.</remarks>
		frWriteOverwriteAccess = 6,
		///<remarks>Read/Write access is specified and the file is overwritten.</remarks>
		frAllAccess = 7,
	}

	/// <summary>The severity values for an alarm. See <c>Alarm object</c> (<c>FRCAlarm</c>) for more information.</summary>
	[Guid("A5DF75C1-A7AC-11D0-A380-0020AF39BE5A")]
	public enum FREAlarmSeverityConstants : int
	{
		///<remarks>Exec severity mask.</remarks>
		frSevExMask = 3,
		///<remarks>No severity.</remarks>
		frSevExNone = 0,
		///<remarks>Exec severity Debug.</remarks>
		frSevExDebug = 1,
		///<remarks>Exec severity Pause.</remarks>
		frSevExPause = 2,
		///<remarks>Exec severity Abort.</remarks>
		frSevExAbort = 3,
		///<remarks>Motion severity mask.</remarks>
		frSevMoMask = 12,
		///<remarks>No severity.</remarks>
		frSevMoNone = 0,
		///<remarks>Motion severity Stop.</remarks>
		frSevMoStop = 4,
		///<remarks>Motion severity Cancel.</remarks>
		frSevMoCancel = 8,
		///<remarks>Alarm severity.</remarks>
		frSevNone = 128,
		///<remarks>Warn = no stop exec + no stop motion.</remarks>
		frSevWarn = 0,
		///<remarks>Exec pause + no stop motion.</remarks>
		frSevPause = 34,
		///<remarks>Exec pause + motion pause + latch severity.</remarks>
		frSevPauseL = 2,
		///<remarks>Stop = exec pause + motion pause + no cancel.</remarks>
		frSevStop = 38,
		///<remarks>Stop + latch severity.</remarks>
		frSevStopL = 6,
		///<remarks>Stop + latch severity + servo off.</remarks>
		frSevServo = 54,
		///<remarks>Servo alarm severity.</remarks>
		frSevServo2 = 59,
		///<remarks>Exec abort + no stop motion.</remarks>
		frSevAbort = 43,
		///<remarks>Abort + latch severity.</remarks>
		frSevAbortL = 11,
		/// <summary>
		/// Decomposes through the masks above: 123 &amp; frSevExMask (3) = 3, which is Abort, and
		/// 123 &amp; frSevMoMask (12) = 8, which is Cancel.
		/// </summary>
		frSevSystem = 123,
		///<remarks>See <c>Alarm.Clear</c> for more information.</remarks>
		frErrorNormal = 0,
		///<remarks>See <c>Alarm.Clear</c> for more information.</remarks>
		frErrorReset = 1,
		///<remarks>See <c>Alarm.Clear</c> for more information.</remarks>
		frErrorClear = 2,
		///<remarks>See <c>Alarm.Clear</c> for more information.</remarks>
		frErrorClearAll = 3,
	}

	/// <summary>The attribute values</summary>
	[Guid("7358A3F1-DCE3-11D0-A083-00A02436CF7E")]
	public enum FREAttributeConstants : int
	{
		/// <summary>
		/// The attribute selectors are sequential indexes from 0 to 19, one attribute per value.
		/// They are not bits, so they must not be ORed together.
		/// </summary>
		frNameAttr = 0,
		frOwnerAttr = 1,
		frCommentAttr = 2,
		frSizeAttr = 3,
		frAllcSizeAttr = 4,
		frNumLinesAttr = 5,
		frCreatedAttr = 6,
		frLastModifiedAttr = 7,
		frOriginalNameAttr = 8,
		frVersionAttr = 9,
		frDefaultGroupAttr = 10,
		frProtectionAttr = 11,
		frStackSizeAttr = 12,
		frPriorityAttr = 13,
		frTimeSliceAttr = 14,
		frBusyLampOffAttr = 15,
		/// <summary>
		/// Numbered next to frIgnorePauseAttr (17). These are selector values, separate from the
		/// FRETaskIgnoreConstants key that the IgnoreAbort property takes.
		/// </summary>
		frIgnoreAbortAttr = 16,
		frIgnorePauseAttr = 17,
		frInvisibleAttr = 18,
		frStorageTypeAttr = 19,
	}

	/// <summary>The  Position object (<c>FRCPosition</c>) can return the position of the robot in joint, world, or user coordinate system. </summary>
	[Guid("13278B8C-1FE8-11D1-B6FF-00C04FB9C401")]
	public enum FRECurPositionConstants : int
	{
		///<remarks>CurPosition returns or expects the position is in joint format.</remarks>
		frJointDisplayType = 0,
		///<remarks>CurPosition returns or expects the position is in user frame.</remarks>
		frUserDisplayType = 1,
		///<remarks>CurPosition returns or expects the position is in world frame.</remarks>
		frWorldDisplayType = 2,
	}

	/// <summary>The channels for Execute parameter of Program object (<c>FRCProgram</c>).</summary>
	[Guid("91A6AFCF-464E-11D1-B745-00C04FBBE42A")]
	public enum FREExecuteConstants : int
	{
		///<remarks>Run on the forward execution channel.</remarks>
		frExecuteFwd = 0,
		///<remarks>Run on the normal backward execution channel.</remarks>
		frExecuteNormBwd = 1,
		///<remarks>Run on the extra backward execution channel.</remarks>
		frExecuteExtraBwd = 2,
	}

	/// <summary>The FREGroupBitMaskConstants  specifies selected groups in the FRCMotionGroup object.</summary>
	[Guid("C3DC7A2B-AF80-4A5B-86D1-D8993BDD8C3F")]
	public enum FREGroupBitMaskConstants : int
	{
		///<remarks>Group 1.</remarks>
		frGroup1BitMask = 1,
		///<remarks>Group 2.</remarks>
		frGroup2BitMask = 2,
		///<remarks>Group 3.</remarks>
		frGroup3BitMask = 4,
		///<remarks>Group 4.</remarks>
		frGroup4BitMask = 8,
		///<remarks>Group 5.</remarks>
		frGroup5BitMask = 16,
		///<remarks>Group 6.</remarks>
		frGroup6BitMask = 32,
		///<remarks>Group 7.</remarks>
		frGroup7BitMask = 64,
		///<remarks>Group 8.</remarks>
		frGroup8BitMask = 128,
	}

	/// <summary>The types or reasons why a robot task stops executing its current instructions. One or more hold conditions can be combined using a bit-wise OR operation.</summary>
	[Guid("91A6AFCE-464E-11D1-B745-00C04FBBE42A")]
	public enum FREHoldConditionConstants : int
	{
		///<remarks>Mask on any hold condition.</remarks>
		frHoldAny = -1,
		///<remarks>Change in Hold or PNSTROBE[1].</remarks>
		frHoldChgExe = 1,
		///<remarks>Read as a result of INTERRUPT pausing, unmask for instructions occurring after an interrupt. For this constant, a task will PAUSE.</remarks>
		frHoldInrPaus = 2,
		///<remarks>Read as a result of INTERRUPT Aborting, unmask for instructions occurring after an interrupt. For this constant, a task will ABORT.</remarks>
		frHoldInrAbrt = 4,
		///<remarks>Read on or unmask failure for most KAREL instructions or on the failure of the statement containing a TP Form or Builtin instruction. For this constant, a task will PAUSE.</remarks>
		frHoldFailLk = 8,
		///<remarks>Read when a motion instruction starts (e.g. the blend range has started and the motion is queued to the motion hardware). For this constant, a task will PAUSE.</remarks>
		frHoldMoStrt = 16,
		///<remarks>Read when a motion instruction done (e.g. with respect to the blend range, the motion is currently being executed). For this constant, a task will PAUSE.</remarks>
		frHoldMoDone = 32,
		///<remarks>Read when an I/O instruction read, write, or monitor completes (the I/O actually changes). For this constant, a task will PAUSE.</remarks>
		frHoldUnwait = 64,
		///<remarks>Read on an I/O change occurring as a result of a monitor or read packet which has completed. For this constant, a task will PAUSE.</remarks>
		frHoldIOPkt = 128,
		///<remarks>Read on the door close sequence complete (RD[2], CLSDON). For this constant, a task will PAUSE.</remarks>
		frHoldCltDone = 256,
		///<remarks>Read on Cancel or error termination. For this constant, a task will ABORT.</remarks>
		frHoldCanDone = 512,
		///<remarks>Not generally available to users. For this constant, a task will PAUSE.</remarks>
		frHoldPktWt = 1024,
		/// <summary>
		/// Bit 11 (2048), combinable with the other hold bits.
		/// </summary>
		frHoldRlsDon = 2048,
		///<remarks>Read after COL DETECT LEVEL backup sequence is complete. For this constant, a task will PAUSE.</remarks>
		frHoldActDon = 4096,
		/// <summary>
		/// Bit 13 (8192). It is listed next to frHoldAMRDone, which is bit 14.
		/// </summary>
		frHoldAMRStrt = 8192,
		///<remarks>Read on return from a KAREL routine when AMR was started in that KAREL program. For this constant, a task will ABORT.</remarks>
		frHoldAMRDone = 16384,
		/// <summary>
		/// Bit 15 (32768). frHoldUAMRPkt, which follows, is bit 16.
		/// </summary>
		frHoldAMRPkt = 32768,
		/// <summary>
		/// Bit 16 (65536).
		/// </summary>
		frHoldUAMRPkt = 65536,
		/// <summary>
		/// Bit 17 (131072).
		/// </summary>
		frHoldVBltin = 131072,
		///<remarks>Read on completion of an asynchronous IO packet that was output during BACK_UP motion. For this constant, a task will PAUSE.</remarks>
		frHoldPulsDone = 262144,
		///<remarks>Read after going on the NOWAIT path. For this constant, a task will PAUSE.</remarks>
		frHoldNoWtDone = 524288,
		/// <summary>
		/// Bit 20 (1048576). Because every member is a distinct bit, a combined mask such as
		/// frHoldMoStrt | frHoldMoDone = 16 | 32 = 48 can be tested with bitwise AND.
		/// </summary>
		frHoldUnlock = 1048576,
		///<remarks>Read as a result of completion of a timer activated by a SOPTIMER packet. For this constant, a task will PAUSE.</remarks>
		frHoldTimeDone = 2097152,
	}

	/// <summary>The IO types.</summary>
	[Guid("714CC93D-B4E5-11D0-A073-00A02436CF7E")]
	public enum FREIOTypeConstants : int
	{
		///<remarks>Input of discrete forms (e.g. DI[1], DO[1], GI[1], GO[1], etc.).</remarks>
		frDInType = 1,
		///<remarks>Output of discrete forms (e.g. DI[1], DO[1], GI[1], GO[1], etc.).</remarks>
		frDOutType = 2,
		///<remarks>Input of analog forms (e.g. AI[1], AO[1], etc.).</remarks>
		frAInType = 3,
		///<remarks>Output of analog forms (e.g. AI[1], AO[1], etc.).</remarks>
		frAOutType = 4,
		/// <summary>
		/// Value 5 is unused. These two form an input/output pair, like every pair in this enum
		/// where the output value is the input value plus one.
		/// </summary>
		frPLCInType = 6,
		frPLCOutType = 7,
		///<remarks>Input of discrete forms (e.g. RI[1], RO[1], etc.).</remarks>
		frRDInType = 8,
		///<remarks>Output of discrete forms (e.g. RI[1], RO[1], etc.).</remarks>
		frRDOutType = 9,
		/// <summary>
		/// The values skip 10 and then 13; SOP input and output are 11 and 12.
		/// </summary>
		frSOPInType = 11,
		frSOPOutType = 12,
		///<remarks>Input of discrete forms (e.g. TPI[1], TPO[1]).</remarks>
		frTPInType = 14,
		///<remarks>Output of discrete forms (e.g. TPI[1], TPO[1]).</remarks>
		frTPOutType = 15,
		///<remarks>Input of discrete forms (e.g. WDI[1], WDO[1]).</remarks>
		frWDInType = 16,
		///<remarks>Output of discrete forms (e.g. WDI[1], WDO[1]).</remarks>
		frWDOutType = 17,
		///<remarks>Input of discrete forms (e.g. GPI[1], GPO[1]).</remarks>
		frGPInType = 18,
		///<remarks>Output of discrete forms (e.g. GPI[1], GPO[1]).</remarks>
		frGPOutType = 19,
		///<remarks>Input of discrete forms (e.g. UI[1], UO[1]).</remarks>
		frUOPInType = 20,
		///<remarks>Output of discrete forms (e.g. UI[1], UO[1]).</remarks>
		frUOPOutType = 21,
		///<remarks>Input of discrete forms (e.g. LDI[1], LDO[1]).</remarks>
		frLDInType = 22,
		///<remarks>Output of discrete forms (e.g. LDI[1], LDO[1]).</remarks>
		frLDOutType = 23,
		///<remarks>Input of analog forms (e.g. LAI[1], LAO[1]).</remarks>
		frLAInType = 24,
		///<remarks>Output of analog forms (e.g. LAI[1], LAO[1]).</remarks>
		frLAOutType = 25,
		///<remarks>Input of analog type for wire feeder I/O.</remarks>
		frWSTKInType = 26,
		///<remarks>Output of analog type for wire feeder I/O.</remarks>
		frWSTKOutType = 27,
		/// <summary>
		/// Values 28–34 are unused here. frFlagType and frMarkerType stand alone, not as
		/// input/output pairs.
		/// </summary>
		frFlagType = 35,
		frMarkerType = 36,
		/// <summary>
		/// 38 is greater than every other member, and no member uses 37.
		/// </summary>
		frMaxIOType = 38,
	}

	/// <summary>The method of inserting lines in a Monitored Program.</summary>
	[Guid("452962EA-8DA8-46D2-962D-22C6CC9976CC")]
	public enum FREInsertTextConstants : int
	{
		///<remarks>Replace the specified line.</remarks>
		frInsertTextReplace = 0,
		///<remarks>Insert the new line before the specified line.</remarks>
		frInsertTextBefore = 1,
		///<remarks>Insert the new line after the specified line.</remarks>
		frInsertTextAfter = 2,
	}

	/// <summary>The FREJointBitMaskConstants  specifies selected joints in the FRCMotionGroup object.</summary>
	[Guid("6B66A06B-2B29-418F-B213-1C6846AB0132")]
	public enum FREJointBitMaskConstants : int
	{
		/// <summary>
		/// One bit per joint, from joint 1 (bit 0) to joint 9 (bit 8). For example, joints 1, 2 and
		/// 3 together are 1 | 2 | 4 = 7.
		/// </summary>
		frJoint1BitMask = 1,
		frJoint2BitMask = 2,
		frJoint3BitMask = 4,
		frJoint4BitMask = 8,
		frJoint5BitMask = 16,
		frJoint6BitMask = 32,
		frJoint7BitMask = 64,
		frJoint8BitMask = 128,
		/// <summary>
		/// Joint 9 is bit 8 (256). This enum goes past the eight entries of
		/// FREGroupBitMaskConstants.
		/// </summary>
		frJoint9BitMask = 256,
	}
}
