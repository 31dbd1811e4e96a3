namespace QuaneMex
{
    /// <summary>
	/// Class FRCTPLinesClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("F5C31107-46AE-11D0-8901-0020AF68F0A3")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ITPLinesEvents\0\0")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCTPLinesClass : ITPLines, FRCTPLines, ITPLinesEvents_Event, global::System.Collections.IEnumerable
    {
        [global::System.Runtime.InteropServices.DispId(-4)]
		/// <summary>
        /// Gets interface to an enumerator supported by ITPLines
		/// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshal"+
"ers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
        [global::System.Runtime.InteropServices.DispId(251)]
		/// <summary>
        /// Calls Remove method of ITPLines interface
		/// </summary>
		/// <param name="LineNum">parameter of type System.Int32</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.In] int LineNum);
        [global::System.Runtime.InteropServices.DispId(252)]
		/// <summary>
        /// Calls Add method of ITPLines interface
		/// </summary>
		/// <param name="MnCode">parameter of type System.Int16</param>
		/// <param name="InsertLine">parameter of type System.Int32</param>
		/// <param name="OptParam1">optional parameter of Struct type</param>
		/// <param name="OptParam2">optional parameter of Struct type</param>
		/// <param name="OptParam3">optional parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        public virtual extern object Add([global::System.Runtime.InteropServices.In] short MnCode, [global::System.Runtime.InteropServices.In] int InsertLine, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam1, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam2, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam3);
        [global::System.Runtime.InteropServices.DispId(253)]
		/// <summary>
        /// Calls InsertText method of ITPLines interface
		/// </summary>
		/// <param name="TextLines">parameter of SAFEARRAY(BSTR) type</param>
		/// <param name="LineNum">parameter of type System.Int32</param>
		/// <param name="InsertMode">optional parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void InsertText([global::System.Runtime.InteropServices.In] ref global::System.Array TextLines, [global::System.Runtime.InteropServices.In] int LineNum, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object InsertMode);
    }
}
