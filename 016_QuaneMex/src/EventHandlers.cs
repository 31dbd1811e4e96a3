/*
 * Handler delegates of the QuaneMex events, one per event method, with the signature of the sink
 * helper method that calls it.
 */
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [ComVisible(false)]
    public delegate void IIOConfigEvents_DeleteEventHandler();
    [ComVisible(false)]
    public delegate void IProgramsEvents_AttrChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program, FREAttributeConstants Attr);
    [ComVisible(false)]
    public delegate void IProgramsEvents_CreateEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IProgramsEvents_DeleteEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IProgramsEvents_RefreshEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IProgramsEvents_RefreshVarsEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IProgramsEvents_RenameEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IProgramsEvents_SelectEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IProgramsEvents_SubTypeChange2EventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IProgramsEvents_SubTypeChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object Program);
    [ComVisible(false)]
    public delegate void IRobManProxyEvents_ConnectEventHandler();
    [ComVisible(false)]
    public delegate void IRobManProxyEvents_DisconnectEventHandler();
    [ComVisible(false)]
    public delegate void IRobManProxyEvents_ErrorEventHandler(FRCRobotErrorInfo errInfo);
    [ComVisible(false)]
    public delegate void IRobManProxyEvents_TerminateRobotEventHandler(ref int bAbortAll);
    [ComVisible(false)]
    public delegate void IRobotEvents_ConnectEventHandler();
    [ComVisible(false)]
    public delegate void IRobotEvents_DisconnectEventHandler();
    [ComVisible(false)]
    public delegate void IRobotEvents_ErrorEventHandler(FRCRobotErrorInfo Info);
    [ComVisible(false)]
    public delegate void ISelectedLinesEvents_BeginCutEventHandler();
    [ComVisible(false)]
    public delegate void ISelectedLinesEvents_BeginPasteEventHandler();
    [ComVisible(false)]
    public delegate void ISelectedLinesEvents_CopyEventHandler();
    [ComVisible(false)]
    public delegate void ISelectedLinesEvents_EndCutEventHandler();
    [ComVisible(false)]
    public delegate void ISelectedLinesEvents_EndPasteEventHandler();
    [ComVisible(false)]
    public delegate void ISysGroupPositionEvents_ChangeEventHandler();
    [ComVisible(false)]
    public delegate void ISysGroupPositionEvents_CommentChangeEventHandler();
    [ComVisible(false)]
    public delegate void ISysPositionEvents_ChangeEventHandler(short Group);
    [ComVisible(false)]
    public delegate void ISysPositionEvents_CommentChangeEventHandler(short Group);
    [ComVisible(false)]
    public delegate void IUserIOTypeEvents_DeleteEventHandler();
    [ComVisible(false)]
    public delegate void IVarEvents_ChangeEventHandler();
    [ComVisible(false)]
    public delegate void IVarEvents_CommentChangeEventHandler();
    [ComVisible(false)]
    public delegate void IVarEvents_DeleteEventHandler();
    [ComVisible(false)]
    public delegate void IVarEvents_RenameEventHandler();
    [ComVisible(false)]
    public delegate void IVarsEvents_ChangeEventHandler(ref object Var);
    [ComVisible(false)]
    public delegate void IVarsEvents_CommentChangeEventHandler(ref object Var);
    [ComVisible(false)]
    public delegate void IVarsEvents_CreateEventHandler(ref object Var);
    [ComVisible(false)]
    public delegate void IVarsEvents_DeleteEventHandler(ref object Var);
    [ComVisible(false)]
    public delegate void IVarsEvents_ReallocEventHandler(ref object Var);
    [ComVisible(false)]
    public delegate void IVarsEvents_RenameEventHandler(ref object Var);
}
