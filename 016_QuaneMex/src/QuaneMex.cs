/*
 * Bridges the robot controller's COM connection-point notifications to .NET delegates. An event
 * provider wraps the controller object's IConnectionPointContainer and looks up the connection
 * point for one event interface on the first subscription. For every handler added, it creates a
 * separate sink helper, advises it and keeps it in a list together with its cookie. When the
 * controller raises a notification, it calls the helper's interface method, which forwards to the
 * one delegate stored on that helper and does nothing if that slot is empty. Removing a handler
 * finds the first helper holding an equal delegate and unadvises its cookie; when that was the
 * last helper, the connection point is released so the next subscription starts over, with all
 * adds and removes on one provider locked on the provider instance.
 */
namespace QuaneMex {
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;

    /// <summary>
    /// FHidden keeps this type out of type-library browsers. ClassInterfaceType.None means COM sees
    /// no generated class interface, only IUserIOTypeEvents, which is how the controller reaches
    /// Delete.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IUserIOTypeEvents_SinkHelper : IUserIOTypeEvents {
        
        /// <summary>
        /// The handler this helper forwards to. The provider sets it only after Advise has
        /// returned, so a callback arriving in between finds null and is dropped.
        /// </summary>
        public IUserIOTypeEvents_DeleteEventHandler m_DeleteDelegate;
        
        /// <summary>
        /// The cookie returned by IConnectionPoint.Advise for this helper; remove_Delete passes it
        /// to Unadvise. It stays 0 until the provider stores it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the controller when its Delete notification fires. It takes no arguments and
        /// does nothing when no handler has been stored yet.
        /// </summary>
        public void Delete() {
            if ((this.m_DeleteDelegate != null)) {
                this.m_DeleteDelegate();
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the provider, creates helpers. Every
        /// helper starts with no cookie and no handler.
        /// </summary>
        internal IUserIOTypeEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_DeleteDelegate = null;
        }
    }
    
    /// <summary>
    /// provides the way to manage connection for IUserIOTypeEvents
    /// </summary>
    internal sealed partial class IUserIOTypeEvents_EventProvider : IUserIOTypeEvents_Event, IDisposable {
        /// <summary>
        /// The controller object passed to the constructor, viewed through its connection-point
        /// interface. It is kept for the provider's whole life so Init can run again after a full
        /// unsubscribe.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one advised IUserIOTypeEvents_SinkHelper per live subscription. It is null before
        /// the first add and becomes null again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not connected. add_Delete calls Init when it finds null, and remove_Delete
        /// sets the field back to null after releasing it.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// finds the connection point
        /// </summary>
        private void Init() {
            // Runs only while m_ConnectionPoint is null, and leaves both the connection point and
            // the helper list set for the caller to use.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // The interface ID of the event interface to connect to, built from 16 bytes in the
            // layout that System.Guid's byte-array constructor takes.
            System.Guid tmpIID = new System.Guid(new byte[] {
                        23,
                        29,
                        116,
                        149,
                        241,
                        249,
                        208,
                        17,
                        182,
                        238,
                        0,
                        192,
                        79,
                        185,
                        231,
                        107});
            // A failed lookup throws out of Init and out of add_Delete before anything is advised.
            // The caller's finally block still releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            // The list is replaced each time Init runs. That is safe only because Init runs when
            // no helper is left advised.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Delete
        /// </summary>
        public void add_Delete(IUserIOTypeEvents_DeleteEventHandler handler) {
            // Each call advises a fresh helper. Adding the same handler twice therefore gives two
            // helpers, two cookies and two calls per notification.
            try {
                // Locks on the provider object itself, so concurrent add and remove calls on one
                // provider run one at a time and see a consistent list and connection point.
                System.Threading.Monitor.Enter(this);
                // Runs on the first subscription, or on the first one after the list was emptied,
                // and connects lazily.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IUserIOTypeEvents_SinkHelper tmpSinkHelper = new IUserIOTypeEvents_SinkHelper();
                int tmpCookie = 0;
                // Registers the helper with the controller before its handler is stored. The
                // cookie identifies this one registration among all the helpers advised on the
                // same connection point.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_DeleteDelegate = (IUserIOTypeEvents_DeleteEventHandler)handler;
                // The helper is listed only after Advise succeeded, so every helper in the list
                // holds a cookie that Unadvise will accept.
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Delete
        /// </summary>
        public void remove_Delete(IUserIOTypeEvents_DeleteEventHandler handler) {
            // Removes at most one subscription: the first helper whose handler equals the given
            // one. Delegate equality compares target and method, so a new delegate built from the
            // same method and object still matches. A handler that was never added changes
            // nothing.
            try {
                System.Threading.Monitor.Enter(this);
                // The list is null when nothing is subscribed. In that case there is no connection
                // point to unadvise from, and the call just returns.
                if ((this.m_aEventSinkHelpers != null)) {
                    // The count is read before any removal. The loop breaks right after RemoveAt,
                    // so the shifted indices are never read.
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IUserIOTypeEvents_SinkHelper tmpSinkHelper = ((IUserIOTypeEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_DeleteDelegate != null) 
                                    && tmpSinkHelper.m_DeleteDelegate.Equals(handler))) {
                            // Drops the matched helper from the list, then disconnects it by its
                            // own cookie. Every other advised helper stays connected.
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            // tmpCount is the size before removal, so 1 means the list is now
                            // empty. For example, after two add_Delete calls, the first remove
                            // sees 2 and keeps the connection point, and the second sees 1 and
                            // releases it.
                            if ((tmpCount == 1)) {
                                // Releases this runtime's reference to the connection point. The
                                // nulls that follow make the next add_Delete call Init and look
                                // the connection point up again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Stores the container only; no connection is made until the first handler is added. An
        /// object that does not implement IConnectionPointContainer fails the cast here with
        /// InvalidCastException.
        /// </summary>
        public IUserIOTypeEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs Finalize on this instance directly, then tells the garbage collector not to run it
        /// a second time.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Marked the same way as the IUserIOTypeEvents helper, so it is hidden and exposes only
    /// IIOSignalsEvents to COM, but it serves five notifications instead of one.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IIOSignalsEvents_SinkHelper : IIOSignalsEvents {
        /// <summary>
        /// Create and Delete receive the signal typed as FRCIOSignal. Change, Simulate and
        /// Unsimulate receive it as a plain object and pass it on unchanged, so their handlers have
        /// to cast it themselves.
        /// </summary>
        public IIOSignalsEvents_CreateEventHandler m_CreateDelegate;
        public IIOSignalsEvents_DeleteEventHandler m_DeleteDelegate;
        public IIOSignalsEvents_ChangeEventHandler m_ChangeDelegate;
        public IIOSignalsEvents_SimulateEventHandler m_SimulateDelegate;
        public IIOSignalsEvents_UnsimulateEventHandler m_UnsimulateDelegate;
        /// <summary>
        /// The cookie from Advise for this helper, kept for a later Unadvise. It is 0 until set.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards the created signal to m_CreateDelegate, or drops it when no delegate is set.
        /// </summary>
        public void Create(FRCIOSignal Signal) {
            if ((this.m_CreateDelegate != null)) {
                this.m_CreateDelegate(Signal);
            }
        }
        
        public void Delete(FRCIOSignal Signal) {
            if ((this.m_DeleteDelegate != null)) {
                this.m_DeleteDelegate(Signal);
            }
        }
        
        /// <summary>
        /// Passes the signal through as received, with no type check or conversion.
        /// </summary>
        public void Change(object Signal) {
            if ((this.m_ChangeDelegate != null)) {
                this.m_ChangeDelegate(Signal);
            }
        }
        
        /// <summary>
        /// Simulate and Unsimulate forward to separate slots, so a handler for one never sees the
        /// other notification.
        /// </summary>
        public void Simulate(object Signal) {
            if ((this.m_SimulateDelegate != null)) {
                this.m_SimulateDelegate(Signal);
            }
        }
        
        public void Unsimulate(object Signal) {
            if ((this.m_UnsimulateDelegate != null)) {
                this.m_UnsimulateDelegate(Signal);
            }
        }

        /// <summary>
        /// Starts with every slot empty, so any notification that arrives before a delegate is
        /// stored is ignored.
        /// </summary>
        internal IIOSignalsEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_CreateDelegate = null;
            this.m_DeleteDelegate = null;
            this.m_ChangeDelegate = null;
            this.m_SimulateDelegate = null;
            this.m_UnsimulateDelegate = null;
        }
    }

    /// <summary>
    /// provides the way to manage connection for IProgramsEvents
    /// </summary>
    internal sealed partial class IProgramsEvents_EventProvider : IProgramsEvents_Event, IDisposable 
    {
        /// <summary>
        /// The container, kept so Init can reconnect. This provider serves many event kinds through
        /// one connection point rather than one connection point per kind.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;        
        /// <summary>
        /// Shared by every event kind. Each helper sits in this one list whichever delegate slot it
        /// fills, and the list's total count decides when the connection point is released.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;        
        /// <summary>
        /// The connection point for the programs event interface. It is null until the first add of
        /// any kind and becomes null again after the last remove of any kind.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private void Init() 
        {
            // Uses the same lazy setup as the IUserIOTypeEvents provider, with a different 16-byte
            // interface ID.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            System.Guid tmpIID = new System.Guid(new byte[] { 49, 
                        72, 
                        148, 
                        187, 
                        124, 
                        219, 
                        208, 
                        17, 
                        160, 
                        131, 
                        0, 
                        160, 
                        36, 
                        54, 
                        207, 
                        126});
            // Must succeed before any add_ method can advise. A failed lookup throws out through
            // the calling method's finally, which still releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Create
        /// </summary>
        public void add_Create(IProgramsEvents_CreateEventHandler handler) 
        {
            // Advises a new IProgramsEvents_SinkHelper and fills only its Create slot, then lists
            // it with its cookie.
            try 
            {
                System.Threading.Monitor.Enter(this);
                // Any add_ method may be the one that connects, and whichever runs first on an
                // empty provider calls Init.
                if ((this.m_ConnectionPoint == null)) 
                {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                // Each subscription is a separate Advise with its own cookie, even when several
                // event kinds are subscribed on this one connection point.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_CreateDelegate = ((IProgramsEvents_CreateEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally 
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Create
        /// </summary>
        public void remove_Create(IProgramsEvents_CreateEventHandler handler) 
        {
            // Compares only Create slots. A helper added by another add_ method is skipped, even
            // if the list holds nothing else.
            try 
            {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) 
                {
                    // Counts helpers of every kind, not only Create ones.
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) 
                    {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_CreateDelegate != null) 
                                    && tmpSinkHelper.m_CreateDelegate.Equals(handler))) 
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            // Release happens only when the removed helper was the last of any
                            // kind. For example, add_Create then add_Rename give a count of 2;
                            // remove_Create sees 2 and keeps the connection point, and
                            // remove_Rename then sees 1 and releases it.
                            if ((tmpCount == 1)) {
                                // The container stays, so the next add of any kind reconnects
                                // through Init.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally 
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Delete
        /// </summary>
        public void add_Delete(IProgramsEvents_DeleteEventHandler handler) 
        {
            // Follows the same subscribe steps as add_Create, filling the Delete slot instead.
            try 
            {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) 
                {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_DeleteDelegate = ((IProgramsEvents_DeleteEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally 
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Delete
        /// </summary>
        public void remove_Delete(IProgramsEvents_DeleteEventHandler handler) {
            // Removes the first helper whose Delete slot equals the handler. A handler added twice
            // needs two calls to remove both helpers.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_DeleteDelegate != null) 
                                    && tmpSinkHelper.m_DeleteDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// AttrChange
        /// </summary>
        public void add_AttrChange(IProgramsEvents_AttrChangeEventHandler handler) {
            // Advises a new helper for AttrChange. The delegate is stored after Advise returns, so
            // the helper is registered briefly before it has a handler.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_AttrChangeDelegate = ((IProgramsEvents_AttrChangeEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// AttrChange
        /// </summary>
        public void remove_AttrChange(IProgramsEvents_AttrChangeEventHandler handler) {
            // Looks only at AttrChange slots. If none matches, nothing is unadvised and the
            // connection point stays open.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_AttrChangeDelegate != null) 
                                    && tmpSinkHelper.m_AttrChangeDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Select
        /// </summary>
        public void add_Select(IProgramsEvents_SelectEventHandler handler) {
            // Follows the same subscribe steps, filling the Select slot; every add grows the
            // shared list by one.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_SelectDelegate = ((IProgramsEvents_SelectEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Select
        /// </summary>
        public void remove_Select(IProgramsEvents_SelectEventHandler handler) {
            // Unadvises using the matched helper's own cookie, so every other subscription, Select
            // or not, stays connected.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_SelectDelegate != null) 
                                    && tmpSinkHelper.m_SelectDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Rename
        /// </summary>
        public void add_Rename(IProgramsEvents_RenameEventHandler handler) {
            // Follows the same subscribe steps for Rename, adding one more helper and one more
            // cookie to the shared list.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_RenameDelegate = ((IProgramsEvents_RenameEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Rename
        /// </summary>
        public void remove_Rename(IProgramsEvents_RenameEventHandler handler) {
            // Applies the same removal rule to the Rename slot. An empty list, or one never
            // created, makes the call a no-op.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_RenameDelegate != null) 
                                    && tmpSinkHelper.m_RenameDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// SubTypeChange
        /// </summary>
        public void add_SubTypeChange(IProgramsEvents_SubTypeChangeEventHandler handler) {
            // Follows the same subscribe steps for SubTypeChange. It is separate from
            // SubTypeChange2, which has its own slot and its own add and remove methods.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_SubTypeChangeDelegate = ((IProgramsEvents_SubTypeChangeEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// SubTypeChange
        /// </summary>
        public void remove_SubTypeChange(IProgramsEvents_SubTypeChangeEventHandler handler) {
            // Matches only SubTypeChange slots, so a handler subscribed through add_SubTypeChange2
            // is left untouched.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_SubTypeChangeDelegate != null) 
                                    && tmpSinkHelper.m_SubTypeChangeDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Refresh
        /// </summary>
        public void add_Refresh(IProgramsEvents_RefreshEventHandler handler) {
            // Follows the same subscribe steps for Refresh, filling only the Refresh slot.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_RefreshDelegate = ((IProgramsEvents_RefreshEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Refresh
        /// </summary>
        public void remove_Refresh(IProgramsEvents_RefreshEventHandler handler) {
            // Applies the same removal rule to the Refresh slot; RefreshVars subscriptions are
            // never matched here.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_RefreshDelegate != null) 
                                    && tmpSinkHelper.m_RefreshDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// RefreshVars
        /// </summary>
        public void add_RefreshVars(IProgramsEvents_RefreshVarsEventHandler handler) {
            // Follows the same subscribe steps for RefreshVars, independent of the Refresh
            // subscription.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_RefreshVarsDelegate = ((IProgramsEvents_RefreshVarsEventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// RefreshVars
        /// </summary>
        public void remove_RefreshVars(IProgramsEvents_RefreshVarsEventHandler handler) {
            // Matches only RefreshVars slots, so removing a Refresh handler does not affect it,
            // and this method does not affect Refresh handlers.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_RefreshVarsDelegate != null) 
                                    && tmpSinkHelper.m_RefreshVarsDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// SubTypeChange2
        /// </summary>
        public void add_SubTypeChange2(IProgramsEvents_SubTypeChange2EventHandler handler) {
            // Follows the same subscribe steps for SubTypeChange2, filling its own slot.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IProgramsEvents_SinkHelper tmpSinkHelper = new IProgramsEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_SubTypeChange2Delegate = ((IProgramsEvents_SubTypeChange2EventHandler)(handler));
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// SubTypeChange2
        /// </summary>
        public void remove_SubTypeChange2(IProgramsEvents_SubTypeChange2EventHandler handler) {
            // Matches only SubTypeChange2 slots. Like every remove here, it releases the
            // connection point only when the shared list held just this one helper.
            try {
                System.Threading.Monitor.Enter(this);
                if ((this.m_aEventSinkHelpers != null)) {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    int tmpIndex;
                    for (tmpIndex = 0; (tmpIndex < tmpCount); tmpIndex = (tmpIndex + 1)) {
                        IProgramsEvents_SinkHelper tmpSinkHelper = ((IProgramsEvents_SinkHelper)(this.m_aEventSinkHelpers[tmpIndex]));
                        if (((tmpSinkHelper.m_SubTypeChange2Delegate != null) 
                                    && tmpSinkHelper.m_SubTypeChange2Delegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Stores the container only, and the first add of any kind connects. The cast fails with
        /// InvalidCastException if the object does not implement IConnectionPointContainer.
        /// </summary>
        public IProgramsEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs Finalize on this instance directly, then suppresses the garbage collector's own
        /// finalizer call for it.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
