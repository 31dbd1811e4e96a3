/*
 * Declares managed views of COM interfaces for system positions, teach-pendant application data,
 * instructions, labels and lines, plus a single-position interface, along with their event
 * interfaces and matching handler delegates. Every method is marked InternalCall, so a call goes
 * through the runtime's COM interop to the object behind the reference and never to a managed
 * body. The collection interfaces join IRobotObject with IEnumerable and re-declare GetEnumerator
 * under the standard enumerator dispatch id, so foreach walks the COM collection itself. Event
 * interfaces mark their methods PreserveSig and number them with DispId, and each event method has
 * a delegate with the same parameters.
 */
namespace QuaneMex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Position collection that can be enumerated and that exposes a Selected value per group
    /// number, plus argument-free Refresh and Update calls.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1050), Guid("6055D69A-FFAE-11D0-B6F4-00C04FB9C401")]
    public interface ISysPositions : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {
        /// <summary>
        /// The new modifier hides IEnumerable.GetEnumerator. DispId -4 is the standard COM id for a
        /// collection's enumerator, and the custom marshaler wraps the returned IEnumVARIANT as a
        /// managed IEnumerator, so foreach over this interface enumerates the COM items.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// get_Selected and set_Selected share DispId 0xca, so they read and write one COM property
        /// indexed by GroupNum. SpecialName marks them as that property's accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xca), SpecialName]
        int get_Selected([In] short GroupNum);
        /// <summary>
        /// The Selected value travels as an int in both directions, not as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xca), SpecialName]
        void set_Selected([In] short GroupNum, [In] int Selected);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xcb)]
        void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xcc)]
        void Update();
    }

    /// <summary>
    /// Outgoing events of the position collection. The source calls each method by its DispId, so
    /// renumbering a method would route events to the wrong handler.
    /// </summary>
    [InterfaceType((short) 2), TypeLibType((short) 0x1010), ComImport, Guid("94F57CE7-381B-11D1-B6FE-00C04FB9E76B")]
    public interface ISysPositionsEvents
    {
        /// <summary>
        /// Both events carry the item Id and the group number it belongs to. PreserveSig keeps the
        /// signature exactly as declared, with no HRESULT translation.
        /// </summary>
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Change(int Id, short GroupNum);
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void CommentChange(int Id, short GroupNum);
    }

    /// <summary>
    /// Has the same parameters as ISysPositionsEvents.Change, so a method fitting one fits the
    /// other. ComVisible(false) keeps the delegate out of COM's view.
    /// </summary>
    [ComVisible(false)]
    public delegate void ISysPositionsEvents_ChangeEventHandler(int Id, short GroupNum);

    [ComVisible(false)]
    public delegate void ISysPositionsEvents_CommentChangeEventHandler(int Id, short GroupNum);

    /// <summary>
    /// Enumerable collection of application data items that can be added and removed by name and
    /// optional indexes.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1050), Guid("A7E095A2-DCDE-11D0-A083-00A02436CF7E")]
    public interface ITPApplDataCollection : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Takes a BSTR name and up to two optional index values, each passed as a VARIANT. Returns
        /// the new item as an IDispatch reference typed only as object, so callers must cast it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0xfb)]
        object Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Index1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Index2);
        /// <summary>
        /// Every argument here is an optional VARIANT, so an item can be named, indexed or both.
        /// This declaration does not fix which combination the server accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xfc)]
        void Remove([In, Optional, MarshalAs(UnmanagedType.Struct)] object Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Index1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Index2);
    }

    /// <summary>
    /// Collection-level events; each passes the affected application data item as an IDispatch
    /// reference.
    /// </summary>
    [TypeLibType((short) 0x1010), ComImport, Guid("A7E095A1-DCDE-11D0-A083-00A02436CF7E"), InterfaceType((short) 2)]
    public interface ITPApplDataCollectionEvents
    {
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Create([MarshalAs(UnmanagedType.IDispatch)] object ApplData);
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Change([MarshalAs(UnmanagedType.IDispatch)] object ApplData);
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Delete([MarshalAs(UnmanagedType.IDispatch)] object ApplData);
    }

    /// <summary>
    /// Matches ITPApplDataCollectionEvents.Change, receiving the changed item as object.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITPApplDataCollectionEvents_ChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object ApplData);

    [ComVisible(false)]
    public delegate void ITPApplDataCollectionEvents_CreateEventHandler([MarshalAs(UnmanagedType.IDispatch)] object ApplData);

    [ComVisible(false)]
    public delegate void ITPApplDataCollectionEvents_DeleteEventHandler([MarshalAs(UnmanagedType.IDispatch)] object ApplData);

    /// <summary>
    /// Per-item events. Unlike the collection events, they carry no arguments, so the handler must
    /// already know which item it watches.
    /// </summary>
    [ComImport, Guid("9728B471-DCE0-11D0-A083-00A02436CF7E"), TypeLibType((short) 0x1010), InterfaceType((short) 2)]
    public interface ITPApplDataEvents
    {
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Change();
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Delete();
    }

    [ComVisible(false)]
    public delegate void ITPApplDataEvents_ChangeEventHandler();

    [ComVisible(false)]
    public delegate void ITPApplDataEvents_DeleteEventHandler();

    /// <summary>
    /// Exposes ApplDataChanged as a single argument-free notification call.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1050), Guid("343D8EB1-DCE1-11D0-A083-00A02436CF7E")]
    public interface ITPApplDataHelper : QuaneMex.IRobotObject
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfb)]
        void ApplDataChanged();
    }

    /// <summary>
    /// Enumerable set of instruction entries keyed by an LMCode plus up to three optional
    /// parameters.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1050), Guid("3C05D26D-9BE8-11D1-B6FC-00C04FA3BD85")]
    public interface ITPInstructions : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Read-only indexed property. An instruction is identified by LMCode and up to three
        /// optional VARIANT values, which is the same key that Add and Remove take.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x66), SpecialName]
        bool get_IsValid([In] short LMCode, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam2, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam3);
        /// <summary>
        /// Uses the IsValid key, then the caption, two ProgID strings and a picture name as BSTRs,
        /// plus the IsMotionAppend flag. Unlike the other Add methods here, it returns the
        /// FRCTPInstruction interface directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(150)]
        FRCTPInstruction Add([In] short LMCode, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam2, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam3, [In, MarshalAs(UnmanagedType.BStr)] string Caption, [In, MarshalAs(UnmanagedType.BStr)] string LinesProgID, [In, MarshalAs(UnmanagedType.BStr)] string EditProgID, [In, MarshalAs(UnmanagedType.BStr)] string PictureName, [In] bool IsMotionAppend);
        /// <summary>
        /// Removes the entry matching the same four-part key as IsValid.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x97)]
        void Remove([In] short LMCode, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam2, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam3);
    }

    /// <summary>
    /// Per-label events with no arguments; the handler identifies the label by the object it
    /// subscribed to.
    /// </summary>
    [TypeLibType((short) 0x1010), ComImport, Guid("D81C9351-DCDB-11D0-A083-00A02436CF7E"), InterfaceType((short) 2)]
    public interface ITPLabelEvents
    {
        [PreserveSig, DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Change();
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Delete();
    }

    [ComVisible(false)]
    public delegate void ITPLabelEvents_ChangeEventHandler();

    [ComVisible(false)]
    public delegate void ITPLabelEvents_DeleteEventHandler();

    /// <summary>
    /// Only enumeration is declared here. Items come back through the enumerator and have no Add or
    /// Remove on this interface.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1050), Guid("C3FB0D00-58D6-11D0-8901-0020AF68F0A3")]
    public interface ITPLabels : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Collection-level label events; each passes the affected label as an FRCTPLabel interface
    /// rather than as IDispatch.
    /// </summary>
    [ComImport, Guid("90E827A1-DCDB-11D0-A083-00A02436CF7E"), TypeLibType((short) 0x1010), InterfaceType((short) 2)]
    public interface ITPLabelsEvents
    {
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Create([MarshalAs(UnmanagedType.Interface)] FRCTPLabel Label);
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Change([MarshalAs(UnmanagedType.Interface)] FRCTPLabel Label);
        [DispId(3), PreserveSig, MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([MarshalAs(UnmanagedType.Interface)] FRCTPLabel Label);
    }

    [ComVisible(false)]
    public delegate void ITPLabelsEvents_ChangeEventHandler([MarshalAs(UnmanagedType.Interface)] FRCTPLabel Label);

    [ComVisible(false)]
    public delegate void ITPLabelsEvents_CreateEventHandler([MarshalAs(UnmanagedType.Interface)] FRCTPLabel Label);

    [ComVisible(false)]
    public delegate void ITPLabelsEvents_DeleteEventHandler([MarshalAs(UnmanagedType.Interface)] FRCTPLabel Label);

    /// <summary>
    /// Per-line events. Besides Change and Delete, a line can be replaced, and all three carry no
    /// arguments.
    /// </summary>
    [ComImport, InterfaceType((short) 2), Guid("0277AC51-DCDB-11D0-A083-00A02436CF7E"), TypeLibType((short) 0x1010)]
    public interface ITPLineEvents
    {
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Change();
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Delete();
        [PreserveSig, MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Replace();
    }

    [ComVisible(false)]
    public delegate void ITPLineEvents_ChangeEventHandler();

    [ComVisible(false)]
    public delegate void ITPLineEvents_DeleteEventHandler();

    [ComVisible(false)]
    public delegate void ITPLineEvents_ReplaceEventHandler();

    /// <summary>
    /// Exposes LineChanged as a single argument-free notification call.
    /// </summary>
    [ComImport, Guid("FC761640-4CEA-11D0-8901-0020AF68F0A3"), TypeLibType((short) 0x1050)]
    public interface ITPLineHelper : QuaneMex.IRobotObject
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfb)]
        void LineChanged();
    }

    /// <summary>
    /// Here Remove is DispId 0xfb and Add is 0xfc, the reverse of the pairing in
    /// ITPApplDataCollection. Copy ids per interface, never by member name.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1050), Guid("F5C31106-46AE-11D0-8901-0020AF68F0A3")]
    public interface ITPLines : QuaneMex.IRobotObject, System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Removes a line by its int line number.
        /// </summary>
        [DispId(0xfb), MethodImpl(MethodImplOptions.InternalCall)]
        void Remove([In] int LineNum);
        /// <summary>
        /// Takes MnCode and the target InsertLine, then three optional VARIANTs. The new line comes
        /// back as an IDispatch object.
        /// </summary>
        [DispId(0xfc), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Add([In] short MnCode, [In] int InsertLine, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam2, [In, Optional, MarshalAs(UnmanagedType.Struct)] object OptParam3);
        /// <summary>
        /// TextLines goes over as a SAFEARRAY passed by reference and is inserted at LineNum.
        /// InsertMode is an optional VARIANT.
        /// </summary>
        [DispId(0xfd), MethodImpl(MethodImplOptions.InternalCall)]
        void InsertText([In] ref System.Array TextLines, [In] int LineNum, [In, Optional, MarshalAs(UnmanagedType.Struct)] object InsertMode);
    }

    /// <summary>
    /// Collection-level line events. CurChange takes no argument, while the other four report the
    /// affected line number.
    /// </summary>
    [ComImport, InterfaceType((short) 2), Guid("2D9F8871-DCDA-11D0-A083-00A02436CF7E"), TypeLibType((short) 0x1010)]
    public interface ITPLinesEvents
    {
        [PreserveSig, DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void CurChange();
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(2)]
        void Create(int LineNum);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3), PreserveSig]
        void Change(int LineNum);
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(4)]
        void Delete(int LineNum);
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig, DispId(5)]
        void Replace(int LineNum);
    }

    [ComVisible(false)]
    public delegate void ITPLinesEvents_ChangeEventHandler(int LineNum);

    [ComVisible(false)]
    public delegate void ITPLinesEvents_CreateEventHandler(int LineNum);

    /// <summary>
    /// Parameterless to match ITPLinesEvents.CurChange, unlike the other line-collection delegates.
    /// </summary>
    [ComVisible(false)]
    public delegate void ITPLinesEvents_CurChangeEventHandler();

    [ComVisible(false)]
    public delegate void ITPLinesEvents_DeleteEventHandler(int LineNum);

    [ComVisible(false)]
    public delegate void ITPLinesEvents_ReplaceEventHandler(int LineNum);

    /// <summary>
    /// A single position with per-group data, motion and recording calls, and reachability checks.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1050), Guid("3A49BE60-F5B9-11CF-8901-0020AF68F0A3")]
    public interface ITPPosition : QuaneMex.IRobotObject
    {
        /// <summary>
        /// Read-only indexed property that returns the FRCGroupPosition for the given group number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xcc), SpecialName]
        [return: MarshalAs(UnmanagedType.Interface)]
        FRCGroupPosition get_Group([In] short GroupNum);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xfb)]
        void Moveto();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfc)]
        void Record();
        [DispId(0xfd), MethodImpl(MethodImplOptions.InternalCall)]
        void Uninitialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xfe)]
        void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0xff)]
        void Update();
        /// <summary>
        /// When omitted, MoType defaults to joint motion and OrientType to the AES world
        /// orientation. From and Destination are optional VARIANTs. MotionErrorInfo is an out
        /// parameter, so a C# caller must still pass a variable for it.
        /// </summary>
        [SpecialName, DispId(0x100), MethodImpl(MethodImplOptions.InternalCall)]
        bool get_IsReachable([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [In, DefaultParameterValue(FREMotionTypeConstants.frJointMotionType), Optional] FREMotionTypeConstants MoType, [In, Optional, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType)] FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [MarshalAs(UnmanagedType.Interface), Optional, DefaultParameterValue(null), Out] out FRCMotionErrorInfo MotionErrorInfo);
        /// <summary>
        /// Copy takes the source position as an IDispatch reference.
        /// </summary>
        [DispId(0x101), MethodImpl(MethodImplOptions.InternalCall)]
        void Copy([In, MarshalAs(UnmanagedType.IDispatch)] object Position);
        /// <summary>
        /// Has the same parameter list and defaults as get_IsReachable, but is a method under its
        /// own DispId, 260.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(260)]
        bool CheckReach([In, Optional, MarshalAs(UnmanagedType.Struct)] object From, [DefaultParameterValue(FREMotionTypeConstants.frJointMotionType), In, Optional] FREMotionTypeConstants MoType, [Optional, DefaultParameterValue(FREOrientTypeConstants.frAESWorldOrientType), In] FREOrientTypeConstants OrientType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Destination, [Optional, DefaultParameterValue(null), Out, MarshalAs(UnmanagedType.Interface)] out FRCMotionErrorInfo MotionErrorInfo);
    }
}
