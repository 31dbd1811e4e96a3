/*
 * Delegate matching IPipeEvents.Unregister, argument-free and hidden from COM.
 */
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComVisible(false)]
public delegate void IPipeEvents_UnregisterEventHandler();
