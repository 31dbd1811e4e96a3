/*
 * Delegate matching IPipesEvents.Register, receiving the FRCPipe as an interface pointer.
 */
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComVisible(false)]
public delegate void IPipesEvents_RegisterEventHandler([MarshalAs(UnmanagedType.Interface)] FRCPipe Pipe);
