namespace QuaneMex
{
    /// <summary>
	/// Class FRCTPInstructionsClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("3C05D26E-9BE8-11D1-B6FC-00C04FA3BD85")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCTPInstructionsClass : ITPInstructions, FRCTPInstructions, global::System.Collections.IEnumerable
    {
        [global::System.Runtime.InteropServices.DispId(-4)]
		/// <summary>
        /// Gets interface to an enumerator supported by ITPInstructions
		/// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshal"+
"ers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
        [global::System.Runtime.InteropServices.DispId(102)]
		/// <summary>
        /// Gets value of the IsValid property
		/// </summary>
		/// <param name="LMCode">parameter of type System.Int16</param>
		/// <param name="OptParam1">optional parameter of Struct type</param>
		/// <param name="OptParam2">optional parameter of Struct type</param>
		/// <param name="OptParam3">optional parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)]
		public virtual extern bool get_IsValid([global::System.Runtime.InteropServices.In] short LMCode, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam1, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam2, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam3);
        [global::System.Runtime.InteropServices.DispId(150)]
		/// <summary>
        /// Calls Add method of ITPInstructions interface
		/// </summary>
		/// <param name="LMCode">parameter of type System.Int16</param>
		/// <param name="OptParam1">optional parameter of Struct type</param>
		/// <param name="OptParam2">optional parameter of Struct type</param>
		/// <param name="OptParam3">optional parameter of Struct type</param>
		/// <param name="Caption">parameter of BSTR type</param>
		/// <param name="LinesProgID">parameter of BSTR type</param>
		/// <param name="EditProgID">parameter of BSTR type</param>
		/// <param name="PictureName">parameter of BSTR type</param>
		/// <param name="IsMotionAppend">parameter of type System.Boolean</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern FRCTPInstruction Add([global::System.Runtime.InteropServices.In] short LMCode, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam1, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam2, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam3, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Caption, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string LinesProgID, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string EditProgID, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PictureName, [global::System.Runtime.InteropServices.In] bool IsMotionAppend);
        [global::System.Runtime.InteropServices.DispId(151)]
		/// <summary>
        /// Calls Remove method of ITPInstructions interface
		/// </summary>
		/// <param name="LMCode">parameter of type System.Int16</param>
		/// <param name="OptParam1">optional parameter of Struct type</param>
		/// <param name="OptParam2">optional parameter of Struct type</param>
		/// <param name="OptParam3">optional parameter of Struct type</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Remove([global::System.Runtime.InteropServices.In] short LMCode, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam1, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam2, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.Optional, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object OptParam3);
    }
}
