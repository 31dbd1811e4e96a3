/*
 * Declares COM-imported classes for the controller's alarm list, analog I/O signal, application
 * collection and axes collection. Each method is extern with InternalCall, so the runtime forwards
 * calls to the underlying COM object using the given DispId. The alarm and analog signal classes
 * name source interfaces in ComSourceInterfaces. That attribute ties their .NET events to event
 * providers such as IIOSignalEvents_EventProvider.
 */
namespace QuaneMex
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// FCanCreate lets the class be instantiated with new, which creates the COM object identified
    /// by the Guid below.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("7C37F235-A494-11D0-A37F-0020AF39BE5A")]
    [ComSourceInterfaces("QuaneMex.IAlarmNotify\0\0")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class FRCAlarmsClass : IAlarms, FRCAlarms, IAlarmNotify_Event, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard enumerator slot. The custom marshaler wraps the returned COM
        /// enumerator so that foreach works over the alarms.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(205)]
        public virtual extern void Reset();
    }
    
    /// <summary>
    /// Subscribing to this class's events goes through IIOSignalEvents_EventProvider. Handlers are
    /// therefore connected lazily and released when the last one is removed.
    /// </summary>
    [ComImport()]
    [Guid("714CC922-B4E5-11D0-A073-00A02436CF7E")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfaces("QuaneMex.IIOSignalEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class FRCAnalogIOSignalClass : IAnalogIOSignal, FRCAnalogIOSignal, IIOSignalEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(150)]
        public virtual extern void StartMonitor(int Latency);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(151)]
        public virtual extern void StopMonitor();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(252)]
        public virtual extern void Refresh();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(253)]
        public virtual extern void Update();
    }
    
    [ComImport()]
    [Guid("679622C3-E50A-11D1-B778-00C04FB99C75")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class FRCApplicationsClass : IApplications, FRCApplications, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        
        /// <summary>
        /// AppObject is marshalled as an IDispatch pointer and Key as a BSTR, and Remove takes the
        /// same Key string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(151)]
        public virtual extern void Add([In] [MarshalAs(UnmanagedType.IDispatch)] object AppObject, [In] [MarshalAs(UnmanagedType.BStr)] string Key);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(152)]
        public virtual extern void Remove([In] [MarshalAs(UnmanagedType.BStr)] string Key);
    }
    
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [Guid("035505A1-1C41-11D0-8901-0020AF68F0A3")]
    public class FRCAxesCollectionClass : IAxesCollection, FRCAxesCollection, IEnumerable
    {
        /// <summary>
        /// Uses the same enumerator pattern as the alarms class, so foreach can walk the axes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, Cust" +
            "omMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}
