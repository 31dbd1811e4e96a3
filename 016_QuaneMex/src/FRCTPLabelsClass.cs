/*
 * Wraps a COM collection class whose only member here is its enumerator. .NET code therefore uses
 * it by creating or receiving an instance and iterating it with foreach. The call goes through COM
 * interop, and events come from ITPLabelsEvents through the _Event interface.
 */
namespace QuaneMex
{
    /// <summary>
	/// Class FRCTPLabelsClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ITPLabelsEvents\0\0")]
    [global::System.Runtime.InteropServices.Guid("C3FB0D01-58D6-11D0-8901-0020AF68F0A3")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCTPLabelsClass : ITPLabels, FRCTPLabels, ITPLabelsEvents_Event, global::System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enumerator identifier. The custom marshaler adapts the COM
        /// IEnumVARIANT to IEnumerator, and each label arrives typed as object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(-4)]
		/// <summary>
        /// Gets interface to an enumerator supported by ITPLabels
		/// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshal"+
"ers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator();
    }
}
