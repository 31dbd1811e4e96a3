/*
 * COM robot object interface exposing two read-only properties, an FRCRobot and an IProgram, each
 * returned as a COM interface pointer under its own dispatch id.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[Guid("D42AB5D9-8FFB-11D0-94CC-0020AF68F0A3")]
[TypeLibType(4176)]
[ComImport]
public interface IProgramObject : IRobotObject
{
	[DispId(1)]
	FRCRobot Robot
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	[DispId(101)]
	IProgram Program
	{
		[DispId(101)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}
}
