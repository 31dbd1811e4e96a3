/*
 * Delegate matching IPacketEventEvents.Receive, taking the packet by reference in both directions.
 */
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComVisible(false)]
public delegate void IPacketEventEvents_ReceiveEventHandler([In][Out][MarshalAs(UnmanagedType.Interface)] ref FRCPacket Packet);
