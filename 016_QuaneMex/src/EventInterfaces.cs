/*
 * Event interfaces of the QuaneMex type library. The dispinterfaces are the ones the sink helpers
 * implement: the controller calls their methods by DispId, numbered in the order the sink helpers
 * and providers list them, and each carries the interface ID its provider looks the connection
 * point up by (IRobotEvents has no provider, so no ID). No code shows IProgramsEvents' arguments:
 * like the library's other collection events, each hands over the program concerned. Each *_Event
 * interface names the provider that serves it; the coclasses list them without declaring events,
 * so they carry no members.
 */
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [ComImport, Guid("051D0EE2-F930-11D0-B6EE-00C04FB9E76B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IIOConfigEvents
    {
        [DispId(1)]
        void Delete();
    }

    [ComImport, Guid("BB944831-DB7C-11D0-A083-00A02436CF7E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IProgramsEvents
    {
        [DispId(1)]
        void Create([MarshalAs(UnmanagedType.IDispatch)] object Program);
        [DispId(2)]
        void Delete([MarshalAs(UnmanagedType.IDispatch)] object Program);
        [DispId(3)]
        void AttrChange([MarshalAs(UnmanagedType.IDispatch)] object Program, FREAttributeConstants Attr);
        [DispId(4)]
        void Select([MarshalAs(UnmanagedType.IDispatch)] object Program);
        [DispId(5)]
        void Rename([MarshalAs(UnmanagedType.IDispatch)] object Program);
        [DispId(6)]
        void SubTypeChange([MarshalAs(UnmanagedType.IDispatch)] object Program);
        [DispId(7)]
        void Refresh([MarshalAs(UnmanagedType.IDispatch)] object Program);
        [DispId(8)]
        void RefreshVars([MarshalAs(UnmanagedType.IDispatch)] object Program);
        [DispId(9)]
        void SubTypeChange2([MarshalAs(UnmanagedType.IDispatch)] object Program);
    }

    [ComImport, Guid("53D6E5D3-F5E2-11D3-9F35-00500409FF06"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRobManProxyEvents
    {
        [DispId(1)]
        void TerminateRobot(ref int bAbortAll);
        [DispId(2)]
        void Connect();
        [DispId(3)]
        void Disconnect();
        [DispId(4)]
        void Error(FRCRobotErrorInfo errInfo);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRobotEvents
    {
        [DispId(1)]
        void Connect();
        [DispId(2)]
        void Disconnect();
        [DispId(3)]
        void Error(FRCRobotErrorInfo Info);
    }

    [ComImport, Guid("26466EE1-9393-11D2-877C-00C04FB9C401"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISelectedLinesEvents
    {
        [DispId(1)]
        void Copy();
        [DispId(2)]
        void BeginCut();
        [DispId(3)]
        void EndCut();
        [DispId(4)]
        void BeginPaste();
        [DispId(5)]
        void EndPaste();
    }

    [ComImport, Guid("6EA7D4AD-381C-11D1-B6FE-00C04FB9E76B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISysGroupPositionEvents
    {
        [DispId(1)]
        void Change();
        [DispId(2)]
        void CommentChange();
    }

    [ComImport, Guid("3AC7EA79-381C-11D1-B6FE-00C04FB9E76B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISysPositionEvents
    {
        [DispId(1)]
        void Change(short Group);
        [DispId(2)]
        void CommentChange(short Group);
    }

    [ComImport, Guid("95741D17-F9F1-11D0-B6EE-00C04FB9E76B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IUserIOTypeEvents
    {
        [DispId(1)]
        void Delete();
    }

    [ComImport, Guid("C19FE67C-A462-11D0-B304-00A02479C928"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVarEvents
    {
        [DispId(1)]
        void Delete();
        [DispId(2)]
        void Change();
        [DispId(3)]
        void Rename();
        [DispId(4)]
        void CommentChange();
    }

    [ComImport, Guid("0AFC1567-101D-11D1-B6F6-00C04FB9E76B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVarsEvents
    {
        [DispId(1)]
        void Create(ref object Var);
        [DispId(2)]
        void Delete(ref object Var);
        [DispId(3)]
        void Change(ref object Var);
        [DispId(4)]
        void Rename(ref object Var);
        [DispId(5)]
        void Realloc(ref object Var);
        [DispId(6)]
        void CommentChange(ref object Var);
    }

    [ComVisible(false)]
    public interface IAlarmNotify_Event { }
    [ComVisible(false)]
    public interface ICurGroupPositionEvents_Event { }
    [ComVisible(false)]
    public interface ICurPositionEvents_Event { }
    [ComVisible(false)]
    public interface IGroupPositionEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IIOConfigEvents), typeof(IIOConfigEvents_EventProvider))]
    public interface IIOConfigEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IIOConfigsEvents), typeof(IIOConfigsEvents_EventProvider))]
    public interface IIOConfigsEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IIOSignalEvents), typeof(IIOSignalEvents_EventProvider))]
    public interface IIOSignalEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IIOSignalsEvents), typeof(IIOSignalsEvents_EventProvider))]
    public interface IIOSignalsEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IIOTypesEvents), typeof(IIOTypesEvents_EventProvider))]
    public interface IIOTypesEvents_Event { }
    [ComVisible(false)]
    public interface IIndGroupPositionEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IIndPositionEvents), typeof(IIndPositionEvents_EventProvider))]
    public interface IIndPositionEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IKARELProgramEvents), typeof(IKARELProgramEvents_EventProvider))]
    public interface IKARELProgramEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IPipeEvents), typeof(IPipeEvents_EventProvider))]
    public interface IPipeEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IPipesEvents), typeof(IPipesEvents_EventProvider))]
    public interface IPipesEvents_Event { }
    [ComVisible(false)]
    public interface IPositionEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IProgramEvents), typeof(IProgramEvents_EventProvider))]
    public interface IProgramEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IProgramsEvents), typeof(IProgramsEvents_EventProvider))]
    public interface IProgramsEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IRobManProxyEvents), typeof(IRobManProxyEvents_EventProvider))]
    public interface IRobManProxyEvents_Event { }
    [ComVisible(false)]
    public interface IRobotEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ISelectedLinesEvents), typeof(ISelectedLinesEvents_EventProvider))]
    public interface ISelectedLinesEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ISysGroupPositionEvents), typeof(ISysGroupPositionEvents_EventProvider))]
    public interface ISysGroupPositionEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ISysPositionEvents), typeof(ISysPositionEvents_EventProvider))]
    public interface ISysPositionEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ISysPositionsEvents), typeof(ISysPositionsEvents_EventProvider))]
    public interface ISysPositionsEvents_Event { }
    [ComVisible(false)]
    public interface ITPApplDataCollectionEvents_Event { }
    [ComVisible(false)]
    public interface ITPApplDataEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ITPLabelsEvents), typeof(ITPLabelsEvents_EventProvider))]
    public interface ITPLabelsEvents_Event { }
    [ComVisible(false)]
    public interface ITPLineEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ITPLinesEvents), typeof(ITPLinesEvents_EventProvider))]
    public interface ITPLinesEvents_Event { }
    [ComVisible(false)]
    public interface ITPPositionEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ITPPositionsEvents), typeof(ITPPositionsEvents_EventProvider))]
    public interface ITPPositionsEvents_Event { }
    [ComVisible(false)]
    public interface ITPProgramEvents_Event { }
    [ComVisible(false)]
    public interface ITPScreenEvents_Event { }
    [ComVisible(false)]
    public interface ITaskEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(ITasksEvents), typeof(ITasksEvents_EventProvider))]
    public interface ITasksEvents_Event { }
    [ComVisible(false)]
    public interface IUserIOSignalsEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IUserIOTypeEvents), typeof(IUserIOTypeEvents_EventProvider))]
    public interface IUserIOTypeEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IVarEvents), typeof(IVarEvents_EventProvider))]
    public interface IVarEvents_Event { }
    [ComVisible(false), ComEventInterface(typeof(IVarsEvents), typeof(IVarsEvents_EventProvider))]
    public interface IVarsEvents_Event { }
}
