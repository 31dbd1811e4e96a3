/*
 * COM robot object interface with one read-only parameterized property, IsEqualTo, which takes a
 * target position as IDispatch and returns a bool.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[Guid("B475BC9A-3AF1-11D4-9F66-00105AE428C3")]
[TypeLibType(4176)]
[ComImport]
public interface IPipePosition : IRobotObject
{
	[SpecialName]
	[DispId(204)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool get_IsEqualTo([In][MarshalAs(UnmanagedType.IDispatch)] object TargetPos);
}
