/*
 * COM collection interface whose GetEnumerator hides the IEnumerable version and returns a COM
 * enumerator, which the custom marshaler wraps as an IEnumerator so managed code can use foreach.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;

namespace QuaneMex;

[Guid("B475BC96-3AF1-11D4-9F66-00105AE428C3")]
[TypeLibType(4176)]
[ComImport]
public interface IPipeFields : IRobotObject, IEnumerable
{
	[DispId(-4)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(EnumeratorToEnumVariantMarshaler))]
	new IEnumerator GetEnumerator();
}
