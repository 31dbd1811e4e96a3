/*
 * Delegate matching IProgramEvents.AttrChange, receiving its attribute constant argument.
 */
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComVisible(false)]
public delegate void IProgramEvents_AttrChangeEventHandler(FREAttributeConstants Attr);
