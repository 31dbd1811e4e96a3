/*
 * Delegate matching IPipeEvents.Receive: a pipe state plus an IDispatch-marshalled data object.
 */
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComVisible(false)]
public delegate void IPipeEvents_ReceiveEventHandler(
	FREPipeStateConstants State,
	[MarshalAs(UnmanagedType.IDispatch)] object Data);
