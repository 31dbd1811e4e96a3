/*
 * Delegate matching IPipesEvents.Unregister, receiving the FRCPipe as an interface pointer.
 */
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComVisible(false)]
public delegate void IPipesEvents_UnregisterEventHandler([MarshalAs(UnmanagedType.Interface)] FRCPipe Pipe);
