/*
 * COM robot object interface for a position, with update, refresh, move and record calls, a
 * monitoring pair, teardown through Uninitialize, and matrix operations on other positions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[Guid("D42AB5DA-8FFB-11D0-94CC-0020AF68F0A3")]
[TypeLibType(4176)]
[ComImport]
public interface IPosition : IRobotObject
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

	/// <summary>
	/// StartMonitor takes an integer latency, and StopMonitor is its argument-free counterpart.
	/// </summary>
	[DispId(255)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void StartMonitor([In] int Latency);

	[DispId(256)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void StopMonitor();

	[DispId(257)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Uninitialize();

	/// <summary>
	/// Both operands are passed as IDispatch objects, and neither MatMul nor MatInv returns a
	/// value.
	/// </summary>
	[DispId(258)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void MatMul(
		[In][MarshalAs(UnmanagedType.IDispatch)] object LeftPos,
		[In][MarshalAs(UnmanagedType.IDispatch)] object RightPos);

	[DispId(259)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void MatInv([In][MarshalAs(UnmanagedType.IDispatch)] object InputPos);
}
