/*
 * Delegate matching IKARELProgramEvents.AttrChange, receiving its attribute constant argument.
 */
using System.Runtime.InteropServices;

namespace QuaneMex;

[ComVisible(false)]
public delegate void IKARELProgramEvents_AttrChangeEventHandler(FREAttributeConstants Attr);
