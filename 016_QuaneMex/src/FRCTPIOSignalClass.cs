/*
 * Wraps a COM signal class, created through the CLSID in its Guid attribute, that .NET code can
 * start and stop monitoring and can Refresh or Update. All four calls go through COM interop, and
 * the class keeps no managed state. It implements IUOPIOSignal, and events arrive through
 * IIOSignalEvents via its _Event interface.
 */
namespace QuaneMex
{
    /// <summary>
	/// Class FRCTPIOSignalClass
	/// </summary>
	[global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("714CC929-B4E5-11D0-A073-00A02436CF7E")]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("QuaneMex.IIOSignalEvents\0\0")]
    [global::System.Runtime.InteropServices.TypeLibType((short) 2)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FRCTPIOSignalClass : IUOPIOSignal, FRCTPIOSignal, IIOSignalEvents_Event
    {
        /// <summary>
        /// Latency goes to the COM object unchanged as a 32-bit int; nothing checks its range on
        /// the managed side.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(150)]
		/// <summary>
        /// Calls StartMonitor method of IIOSignal interface
		/// </summary>
		/// <param name="Latency">parameter of type System.Int32</param>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void StartMonitor([global::System.Runtime.InteropServices.In] int Latency);
        /// <summary>
        /// The monitoring calls use DispIds 150 and 151, and Refresh and Update use 252 and 253.
        /// These numbers must stay as the type library defines them for late-bound calls.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(151)]
		/// <summary>
        /// Calls StopMonitor method of IIOSignal interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void StopMonitor();
        [global::System.Runtime.InteropServices.DispId(252)]
		/// <summary>
        /// Calls Refresh method of IIOSignal interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Refresh();
        [global::System.Runtime.InteropServices.DispId(253)]
		/// <summary>
        /// Calls Update method of IIOSignal interface
		/// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType = global::System.Runtime.CompilerServices.MethodCodeType.Runtime)]
		public virtual extern void Update();
    }
}
