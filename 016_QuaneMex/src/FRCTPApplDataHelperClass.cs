/*
 * Wraps a COM helper class, created through the CLSID in its Guid attribute. Its one call,
 * ApplDataChanged, goes to the native object through COM interop, and events arrive through
 * ITPApplDataEvents.
 */
namespace QuaneMex
{
    /// <summary>
	/// Class FRCTPApplDataHelperClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("51FF0460-DCE1-11D0-A083-00A02436CF7E")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.ITPApplDataEvents\0\0")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCTPApplDataHelperClass : ITPApplDataHelper, FRCTPApplDataHelper, ITPApplDataEvents_Event
    {
        /// <summary>
        /// No arguments are passed, so the call carries no data of its own from managed code.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(251)]
		/// <summary>
        /// Calls ApplDataChanged method of ITPApplDataHelper interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void ApplDataChanged();
    }
}
