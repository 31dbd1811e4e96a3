/*
 * COM robot object interface for a pipe that adds Flush and a StartMonitor and StopMonitor pair,
 * where StartMonitor takes an integer flush time.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuaneMex;

[Guid("B475BC94-3AF1-11D4-9F66-00105AE428C3")]
[TypeLibType(4176)]
[ComImport]
public interface IPipe : IRobotObject
{
	[DispId(201)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void Flush();

	[DispId(206)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void StartMonitor([In] int FlushTime);

	[DispId(207)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void StopMonitor();
}
