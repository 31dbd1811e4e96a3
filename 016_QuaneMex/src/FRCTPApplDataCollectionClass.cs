/*
 * Wraps a COM collection whose items are created by Add and deleted by Remove. Each item is
 * addressed by a name plus up to two optional indexes, and the collection is walked with foreach
 * through GetEnumerator. Every member is extern and goes through COM interop, so the items live in
 * the COM object and this class holds none. Change events come from ITPApplDataCollectionEvents,
 * wired through the _Event interface the class implements.
 */
namespace QuaneMex
{
    /// <summary>
	/// Class FRCTPApplDataCollectionClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ITPApplDataCollectionEvents\0\0")]
    [global::System.Runtime.InteropServices.Guid("70F06EE1-DCE0-11D0-A083-00A02436CF7E")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCTPApplDataCollectionClass : ITPApplDataCollection, FRCTPApplDataCollection, ITPApplDataCollectionEvents_Event, global::System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 marks the standard enumeration entry. The marshaler adapts the COM
        /// IEnumVARIANT so foreach works, and each item arrives typed as object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(-4)]
		/// <summary>
        /// Gets interface to an enumerator supported by ITPApplDataCollection
		/// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshal"+
"ers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Name is required and sent as a BSTR. Index1 and Index2 are optional VARIANTs, so a
        /// caller may pass none, one or both. The new item returns as an IDispatch pointer typed
        /// object, so callers cast it to the interface they expect. The COM object decides how a
        /// repeated name or index is handled.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(251)]
		/// <summary>
        /// Calls Add method of ITPApplDataCollection interface
		/// </summary>
		/// <param name="Name">parameter of BSTR type</param>
		/// <param name="Index1">optional parameter of Struct type</param>
		/// <param name="Index2">optional parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        public virtual extern object Add([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Index1, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Index2);
        /// <summary>
        /// Unlike Add, every argument here is an optional VARIANT, Name included, so the call
        /// compiles with no arguments. The COM object decides which combinations identify an item,
        /// and a failure it reports surfaces as an exception.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(252)]
		/// <summary>
        /// Calls Remove method of ITPApplDataCollection interface
		/// </summary>
		/// <param name="Name">optional parameter of Struct type</param>
		/// <param name="Index1">optional parameter of Struct type</param>
		/// <param name="Index2">optional parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Index1, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Index2);
    }
}
