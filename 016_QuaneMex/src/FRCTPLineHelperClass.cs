/*
 * Wraps a COM helper class, created through the CLSID in its Guid attribute. Its one call,
 * LineChanged, goes to the native object through COM interop, and events arrive through
 * ITPLineEvents.
 */
namespace QuaneMex
{
    /// <summary>
	/// Class FRCTPLineHelperClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("FC761641-4CEA-11D0-8901-0020AF68F0A3")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ITPLineEvents\0\0")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCTPLineHelperClass : ITPLineHelper, FRCTPLineHelper, ITPLineEvents_Event
    {
        /// <summary>
        /// LineChanged passes no arguments and returns nothing. A failure the COM object reports
        /// surfaces as an exception here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(251)]
		/// <summary>
        /// Calls LineChanged method of ITPLineHelper interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void LineChanged();
    }
}
