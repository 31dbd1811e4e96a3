/*
 * COM robot object interface that repeats every IPosition member under the same dispatch ids, 251
 * through 259, then adds equality, reachability and copy operations. It does not inherit
 * IPosition, so an IPosition2 reference needs a cast wherever an IPosition is expected.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[Guid("E494B8E1-A59A-11D2-8724-00C04F918427")]
[TypeLibType(4176)]
[ComImport]
public interface IPosition2 : IRobotObject
{
	[DispId(251)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Update();

	[DispId(252)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Refresh();

	[DispId(253)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Moveto();

	[DispId(254)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Record();

	[DispId(255)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void StartMonitor([In] int Latency);

	[DispId(256)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void StopMonitor();

	[DispId(257)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Uninitialize();

	[DispId(258)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void MatMul(
		[In][MarshalAs(UnmanagedType.IDispatch)] object LeftPos,
		[In][MarshalAs(UnmanagedType.IDispatch)] object RightPos);

	[DispId(259)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void MatInv([In][MarshalAs(UnmanagedType.IDispatch)] object InputPos);

	/// <summary>
	/// Read-only property declared as a method because it takes the target position as an argument.
	/// </summary>
	[SpecialName]
	[DispId(260)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool get_IsEqualTo([In][MarshalAs(UnmanagedType.IDispatch)] object TargetPos);

	/// <summary>
	/// From and Destination are optional VARIANTs. If omitted, the motion type defaults to
	/// frJointMotionType and the orientation type to frAESWorldOrientType. MotionErrorInfo is an
	/// out interface pointer whose declared default is null.
	/// </summary>
	[SpecialName]
	[DispId(261)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool get_IsReachable(
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object From,
		[Optional][In][DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType,
		[Optional][In][DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object Destination,
		[Optional][DefaultParameterValue(null)][Out][MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);

	/// <summary>
	/// Takes the source position as an IDispatch object.
	/// </summary>
	[DispId(262)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Copy([In][MarshalAs(UnmanagedType.IDispatch)] object Position);

	/// <summary>
	/// Takes the same parameters and defaults as get_IsReachable, but is exposed as a plain method
	/// with its own dispatch id, 263, instead of as a property.
	/// </summary>
	[DispId(263)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool CheckReach(
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object From,
		[Optional][In][DefaultParameterValue(FREMotionTypeConstants.frJointMotionType)] FREMotionTypeConstants MoType,
		[Optional][In][DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType,
		[Optional][In][MarshalAs(UnmanagedType.Struct)] object Destination,
		[Optional][DefaultParameterValue(null)][Out][MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
}
