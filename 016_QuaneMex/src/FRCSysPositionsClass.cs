/*
 * Wraps a COM collection class that .NET code can create through the CLSID in its Guid attribute.
 * Callers can read or set a Selected value per group, call Refresh and Update, and walk the items
 * with foreach. Every member is extern and goes through COM interop, and the wrapper keeps no
 * managed state. Events come from ISysPositionsEvents.
 */
namespace QuaneMex
{
    /// <summary>
	/// Class FRCSysPositionsClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ISysPositionsEvents\0\0")]
    [global::System.Runtime.InteropServices.Guid("6055D69B-FFAE-11D0-B6F4-00C04FB9C401")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCSysPositionsClass : ISysPositions, FRCSysPositions, ISysPositionsEvents_Event, global::System.Collections.IEnumerable
    {
        /// <summary>
        /// Selected takes a group number, so it is declared as a get_/set_ pair marked SpecialName
        /// that shares DispId 202, not as a C# property.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(202)]
		/// <summary>
        /// Gets or sets value of the Selected property
		/// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern int get_Selected(short GroupNum);
        /// <summary>
        /// GroupNum picks the group and Selected is the new int value; the COM object decides which
        /// values it accepts.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(202)]
        [global::System.Runtime.CompilerServices.SpecialName]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void set_Selected(short GroupNum, int Selected);
        [global::System.Runtime.InteropServices.DispId(203)]
		/// <summary>
        /// Calls Refresh method of ISysPositions interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Refresh();
        [global::System.Runtime.InteropServices.DispId(204)]
		/// <summary>
        /// Calls Update method of ISysPositions interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Update();
        /// <summary>
        /// DispId -4 is the standard new-enumerator identifier. The custom marshaler turns the COM
        /// IEnumVARIANT into an IEnumerator, which is what makes foreach work. Each item arrives
        /// typed as object and needs a cast.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(-4)]
		/// <summary>
        /// Gets interface to an enumerator supported by ISysPositions
		/// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshal"+
"ers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
    }
}
