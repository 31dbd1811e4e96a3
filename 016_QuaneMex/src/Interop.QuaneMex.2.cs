/*
 * Lets .NET delegates receive the event calls a COM controller object makes on its outgoing
 * interfaces for robot state, I/O signals and programs. Each event provider wraps the object's
 * connection point container and finds the connection point only when the first handler is added.
 * Every add creates a sink helper, advises it on that connection point, and records the returned
 * cookie and one delegate in a list shared by all event kinds of that provider. The COM source
 * then calls the helper's methods, and each method invokes its delegate if one is set. Removing a
 * handler unadvises its helper, and removing the last one releases the connection point so that a
 * later add starts over.
 */
namespace QuaneMex {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    internal sealed partial class IIOSignalsEvents_EventProvider: QuaneMex.IIOSignalsEvents_Event, System.IDisposable {
        /// <summary>
        /// Set once by the constructor; Init queries it each time the connection point has to be
        /// found again.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper per added handler across all five I/O events, so its Count counts
        /// every subscription, not one event's. It is null before the first add and again after the
        /// last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Non-null exactly while at least one helper is advised; the add methods test it to decide
        /// whether Init must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Runs lazily from the add methods on the first subscription, or again after the last
        /// handler was removed. It replaces both the connection point and the helper list.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp = null;
            // The 16 bytes form the interface id of the outgoing event interface that this
            // provider's helpers implement.
            Guid g = new Guid(new System.Byte[] {
                        209,
                        116,
                        163,
                        57,
                        110,
                        248,
                        208,
                        17,
                        160,
                        147,
                        0,
                        160,
                        36,
                        54,
                        207,
                        126});
            // The ComTypes declaration turns a failing result into an exception. The fields stay
            // unchanged in that case, so the next add retries Init.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = ((IConnectionPoint)(tmp));
            // A fresh, empty list, created only together with a new connection point, which keeps
            // the two in step.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes one handler by creating its own sink helper. Adding the same delegate twice
        /// advises two helpers, and it is then called twice per event.
        /// </summary>
        public void add_Create(QuaneMex.IIOSignalsEvents_CreateEventHandler value) {
            // Every add and remove on this provider takes the same lock because they all share the
            // helper list and the connection point.
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IIOSignalsEvents_SinkHelper helper = new QuaneMex.IIOSignalsEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the delegate is stored, so an event that arrives in between
                // finds a null delegate and the helper skips it. If Advise throws, the helper is
                // never added to the list.
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                // The cookie is the only way to unadvise this helper later, so it must be saved on
                // the helper that was advised.
                helper.m_dwCookie = cookie;
                helper.m_CreateDelegate = value;
                // The helper is added to the list only after Advise has succeeded, so each listed
                // helper always has a valid cookie.
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Looks through the shared list for the first helper whose Create delegate equals the
        /// given one and removes just that helper. A handler that was never added, or a remove
        /// before any add (null list), changes nothing.
        /// </summary>
        public void remove_Create(QuaneMex.IIOSignalsEvents_CreateEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    // cnt is taken before any removal. It is safe to use as the loop bound because
                    // the loop always breaks right after a RemoveAt.
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IIOSignalsEvents_SinkHelper helper = ((QuaneMex.IIOSignalsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Delegate equality compares target and method, so an equivalent new
                        // delegate instance also matches. Helpers made for other events have a
                        // null Create delegate and are passed over.
                        if (((helper.m_CreateDelegate != null) 
                                    && helper.m_CreateDelegate.Equals(value))) {
                            // Example: the list holds Create A, Change B and Create A again.
                            // Removing A takes index 0 out, cnt is 3 so the loop breaks, and the
                            // second Create A stays advised.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Uses the cookie saved in add_Create so the source stops calling this
                            // helper.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // If other helpers were in the list, the connection point is still
                            // needed for them, so only this one subscription ends.
                            if ((cnt > 1)) {
                                break;
                            }
                            // Reached when this was the only helper. The runtime wrapper's
                            // reference to the connection point is released.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            // With both fields null, the next add runs Init again and finds a new
                            // connection point.
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as add_Create, but the new helper carries only a Delete delegate, so its
        /// Delete method is the only one that forwards.
        /// </summary>
        public void add_Delete(QuaneMex.IIOSignalsEvents_DeleteEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IIOSignalsEvents_SinkHelper helper = new QuaneMex.IIOSignalsEvents_SinkHelper();
                int cookie = 0;
                // Advised before m_DeleteDelegate is set; if this throws, nothing is recorded and
                // the lock is released.
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_DeleteDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Removes the first helper holding an equal Delete delegate, unadvises it, and tears down
        /// the connection point if the list held only that one helper.
        /// </summary>
        public void remove_Delete(QuaneMex.IIOSignalsEvents_DeleteEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IIOSignalsEvents_SinkHelper helper = ((QuaneMex.IIOSignalsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_DeleteDelegate != null) 
                                    && helper.m_DeleteDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie is read from the helper taken out of the list, not from
                            // the handler itself.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            // Reached only when cnt was 1, so no other event kind still relies on
                            // this connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a helper that forwards only Change calls; calls for the other four events reach it
        /// too but do nothing.
        /// </summary>
        public void add_Change(QuaneMex.IIOSignalsEvents_ChangeEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IIOSignalsEvents_SinkHelper helper = new QuaneMex.IIOSignalsEvents_SinkHelper();
                int cookie = 0;
                // The source now sends every outgoing call to this helper, independent of the
                // helpers already advised.
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Same removal logic as the other events, matching on m_ChangeDelegate. Only one helper
        /// goes per call, even when the same delegate was added several times.
        /// </summary>
        public void remove_Change(QuaneMex.IIOSignalsEvents_ChangeEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IIOSignalsEvents_SinkHelper helper = ((QuaneMex.IIOSignalsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_ChangeDelegate != null) 
                                    && helper.m_ChangeDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            // After this the provider holds no references to the source's
                            // connection point until the next add.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a helper whose only delegate handles Simulate calls.
        /// </summary>
        public void add_Simulate(QuaneMex.IIOSignalsEvents_SimulateEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IIOSignalsEvents_SinkHelper helper = new QuaneMex.IIOSignalsEvents_SinkHelper();
                int cookie = 0;
                // The returned cookie is kept per helper because each subscription is advised on
                // its own.
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_SimulateDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Removes one Simulate subscription. If Simulate A and Unsimulate B are both listed,
        /// removing A leaves cnt at 2, so it breaks and the connection point stays for B.
        /// </summary>
        public void remove_Simulate(QuaneMex.IIOSignalsEvents_SimulateEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IIOSignalsEvents_SinkHelper helper = ((QuaneMex.IIOSignalsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_SimulateDelegate != null) 
                                    && helper.m_SimulateDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            // Release and reset happen together, so the invariant that a null
                            // connection point means a null list still holds.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a helper whose only delegate handles Unsimulate calls; the lock keeps it from
        /// racing with a remove that is tearing down the connection point.
        /// </summary>
        public void add_Unsimulate(QuaneMex.IIOSignalsEvents_UnsimulateEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IIOSignalsEvents_SinkHelper helper = new QuaneMex.IIOSignalsEvents_SinkHelper();
                int cookie = 0;
                // If Init had just run, this is the first helper advised on the new connection
                // point.
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_UnsimulateDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Matches on m_UnsimulateDelegate; the loop stops at the first match, whether or not that
        /// was the last helper.
        /// </summary>
        public void remove_Unsimulate(QuaneMex.IIOSignalsEvents_UnsimulateEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IIOSignalsEvents_SinkHelper helper = ((QuaneMex.IIOSignalsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_UnsimulateDelegate != null) 
                                    && helper.m_UnsimulateDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            // Only the last remaining subscription, of any event kind, releases
                            // the connection point here.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Casting to IConnectionPointContainer makes the runtime query the COM object for that
        /// interface and throws InvalidCastException if it is not there. No connection is made
        /// until a handler is added.
        /// </summary>
        public IIOSignalsEvents_EventProvider(object comObject) {
            m_ConnectionPointContainer = ((IConnectionPointContainer)(comObject));
        }

        /// <summary>
        /// Runs the class's Finalize method directly, then suppresses the finalizer so the garbage
        /// collector does not repeat that work.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// With no class interface, COM callers see the helper only through the event interface it
    /// implements, which is the interface the connection point calls.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IRobotEvents_SinkHelper : IRobotEvents {
        /// <summary>
        /// Filled in by the provider with the value returned by Advise; zero until then.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Each delegate field is either null or the single handler this helper was created for.
        /// </summary>
        public IRobotEvents_ConnectEventHandler m_ConnectDelegate;

        public IRobotEvents_DisconnectEventHandler m_DisconnectDelegate;

        public IRobotEvents_ErrorEventHandler m_ErrorDelegate;

        /// <summary>
        /// Called by the COM source; with no delegate set, the call returns without doing anything.
        /// </summary>
        public void Connect() {
            if ((m_ConnectDelegate != null)) {
                m_ConnectDelegate();
            }
        }

        public void Disconnect() {
            if ((m_DisconnectDelegate != null)) {
                m_DisconnectDelegate();
            }
        }

        /// <summary>
        /// The error info object from the source is passed to the handler unchanged.
        /// </summary>
        public void Error(FRCRobotErrorInfo Info) {
            if ((m_ErrorDelegate != null)) {
                m_ErrorDelegate(Info);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates helpers; every field starts empty until
        /// the provider sets the cookie and one delegate.
        /// </summary>
        internal IRobotEvents_SinkHelper() {
            m_dwCookie = 0;
            m_ConnectDelegate = null;
            m_DisconnectDelegate = null;
            m_ErrorDelegate = null;
        }
    }

    // Built once, from the copy in QuaneMex.cs: this one takes the signal as object in Create and
    // Delete, which does not fit IIOSignalsEvents.
#if false
    /// <summary>
    /// One helper exists per subscribed handler. The source calls all five methods on every advised
    /// helper, and only the method whose delegate is set forwards the call.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IIOSignalsEvents_SinkHelper : IIOSignalsEvents {
        /// <summary>
        /// Needed by the remove methods to unadvise this exact helper.
        /// </summary>
        public int m_dwCookie;

        public IIOSignalsEvents_CreateEventHandler m_CreateDelegate;

        public IIOSignalsEvents_DeleteEventHandler m_DeleteDelegate;

        public IIOSignalsEvents_ChangeEventHandler m_ChangeDelegate;

        public IIOSignalsEvents_SimulateEventHandler m_SimulateDelegate;

        public IIOSignalsEvents_UnsimulateEventHandler m_UnsimulateDelegate;

        /// <summary>
        /// The signal arrives as a plain object and is handed to the handler unchanged.
        /// </summary>
        public void Create(object IOSignal) {
            if ((this.m_CreateDelegate != null)) {
                this.m_CreateDelegate(IOSignal);
            }
        }

        public void Delete(object IOSignal) {
            if ((this.m_DeleteDelegate != null)) {
                this.m_DeleteDelegate(IOSignal);
            }
        }

        /// <summary>
        /// Runs the Change handler on the thread that makes the COM call; with no handler, the call
        /// is dropped.
        /// </summary>
        public void Change(object IOSignal) {
            if ((this.m_ChangeDelegate != null)) {
                this.m_ChangeDelegate(IOSignal);
            }
        }

        public void Simulate(object IOSignal) {
            if ((this.m_SimulateDelegate != null)) {
                this.m_SimulateDelegate(IOSignal);
            }
        }

        /// <summary>
        /// Forwards the Unsimulate call only if this helper was created for an Unsimulate handler.
        /// </summary>
        public void Unsimulate(object IOSignal) {
            if ((this.m_UnsimulateDelegate != null)) {
                this.m_UnsimulateDelegate(IOSignal);
            }
        }

        /// <summary>
        /// All delegates start null, so a helper advised before its delegate is stored ignores any
        /// calls it gets.
        /// </summary>
        internal IIOSignalsEvents_SinkHelper() {
            this.m_dwCookie = 0;
            m_CreateDelegate = null;
            m_DeleteDelegate = null;
            m_ChangeDelegate = null;
            m_SimulateDelegate = null;
            m_UnsimulateDelegate = null;
        }
    }
#endif
    internal sealed partial class IKARELProgramEvents_EventProvider: QuaneMex.IKARELProgramEvents_Event, System.IDisposable {
        /// <summary>
        /// The object given to the constructor, seen through its connection point container
        /// interface.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds helpers for all five program events together, so removing the last handler of any
        /// kind ends the whole connection.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null before the first add and after the last remove; each add tests it.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lazy setup as the I/O provider, but it looks up the program event interface with
        /// its own 16-byte id.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp = null;
            Guid g = new Guid(new System.Byte[] {
                        144,
                        208,
                        227,
                        68,
                        120,
                        113,
                        209,
                        17,
                        183,
                        98,
                        0,
                        192,
                        79,
                        187,
                        228,
                        42});
            // Any failure here throws before either field is assigned.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = ((IConnectionPoint)(tmp));
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Creates a helper that forwards only Delete and records it after a successful Advise.
        /// </summary>
        public void add_Delete(QuaneMex.IKARELProgramEvents_DeleteEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IKARELProgramEvents_SinkHelper helper = new QuaneMex.IKARELProgramEvents_SinkHelper();
                int cookie = 0;
                // Advise makes the source hold a reference to the helper until Unadvise.
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_DeleteDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Finds the first helper with an equal Delete delegate. cnt counts every listed helper,
        /// including those for AttrChange, Refresh and the other events.
        /// </summary>
        public void remove_Delete(QuaneMex.IKARELProgramEvents_DeleteEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IKARELProgramEvents_SinkHelper helper = ((QuaneMex.IKARELProgramEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_DeleteDelegate != null) 
                                    && helper.m_DeleteDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            // Only reached when the removed helper was the list's sole entry.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a helper that forwards only AttrChange, which carries an attribute constant.
        /// </summary>
        public void add_AttrChange(QuaneMex.IKARELProgramEvents_AttrChangeEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IKARELProgramEvents_SinkHelper helper = new QuaneMex.IKARELProgramEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_AttrChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Removes one AttrChange subscription; a delegate added twice needs two removes.
        /// </summary>
        public void remove_AttrChange(QuaneMex.IKARELProgramEvents_AttrChangeEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IKARELProgramEvents_SinkHelper helper = ((QuaneMex.IKARELProgramEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_AttrChangeDelegate != null) 
                                    && helper.m_AttrChangeDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            // Releases the connection point so the next add re-queries the
                            // container.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a helper for Refresh, which has no arguments.
        /// </summary>
        public void add_Refresh(QuaneMex.IKARELProgramEvents_RefreshEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IKARELProgramEvents_SinkHelper helper = new QuaneMex.IKARELProgramEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_RefreshDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Same scan and teardown as the other removes, matched on m_RefreshDelegate.
        /// </summary>
        public void remove_Refresh(QuaneMex.IKARELProgramEvents_RefreshEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IKARELProgramEvents_SinkHelper helper = ((QuaneMex.IKARELProgramEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_RefreshDelegate != null) 
                                    && helper.m_RefreshDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a helper for RefreshVars; it shares the list and connection point with the other
        /// four events.
        /// </summary>
        public void add_RefreshVars(QuaneMex.IKARELProgramEvents_RefreshVarsEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IKARELProgramEvents_SinkHelper helper = new QuaneMex.IKARELProgramEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_RefreshVarsDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Matched on m_RefreshVarsDelegate; other helpers in the list are passed over because that
        /// field is null on them.
        /// </summary>
        public void remove_RefreshVars(QuaneMex.IKARELProgramEvents_RefreshVarsEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IKARELProgramEvents_SinkHelper helper = ((QuaneMex.IKARELProgramEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_RefreshVarsDelegate != null) 
                                    && helper.m_RefreshVarsDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a helper for SubTypeChange; Init runs first if no connection point is held.
        /// </summary>
        public void add_SubTypeChange(QuaneMex.IKARELProgramEvents_SubTypeChangeEventHandler value) {
            lock (this) {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                QuaneMex.IKARELProgramEvents_SinkHelper helper = new QuaneMex.IKARELProgramEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                helper.m_dwCookie = cookie;
                helper.m_SubTypeChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(((object)(helper)));
            }
        }

        /// <summary>
        /// Removes the first equal SubTypeChange handler; an unknown delegate leaves the list as it
        /// was.
        /// </summary>
        public void remove_SubTypeChange(QuaneMex.IKARELProgramEvents_SubTypeChangeEventHandler value) {
            lock (this) {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < cnt); i = (i + 1)) {
                        QuaneMex.IKARELProgramEvents_SinkHelper helper = ((QuaneMex.IKARELProgramEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_SubTypeChangeDelegate != null) 
                                    && helper.m_SubTypeChangeDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((cnt > 1)) {
                                break;
                            }
                            // With both fields cleared, remove calls before the next add skip the
                            // loop at the null check.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(((object)(this.m_ConnectionPoint)));
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the container. The connection point lookup is deferred to the first add, and
        /// a failed cast throws here.
        /// </summary>
        public IKARELProgramEvents_EventProvider(object comObject) {
            m_ConnectionPointContainer = ((IConnectionPointContainer)(comObject));
        }

        /// <summary>
        /// Calls Finalize and then tells the garbage collector not to finalize this object again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Implements the program event interface so one advised helper can receive every program event
    /// and forward the one it was made for.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IKARELProgramEvents_SinkHelper : IKARELProgramEvents {
        /// <summary>
        /// Cookie from Advise, which the provider uses to unadvise this helper.
        /// </summary>
        public int m_dwCookie;

        public IKARELProgramEvents_DeleteEventHandler m_DeleteDelegate;

        public IKARELProgramEvents_AttrChangeEventHandler m_AttrChangeDelegate;

        public IKARELProgramEvents_RefreshEventHandler m_RefreshDelegate;

        public IKARELProgramEvents_RefreshVarsEventHandler m_RefreshVarsDelegate;

        public IKARELProgramEvents_SubTypeChangeEventHandler m_SubTypeChangeDelegate;

        /// <summary>
        /// Forwards Delete only if this helper was created by add_Delete.
        /// </summary>
        public void Delete() {
            if ((m_DeleteDelegate != null)) {
                m_DeleteDelegate();
            }
        }

        /// <summary>
        /// The attribute constant from the source is passed to the handler as is.
        /// </summary>
        public void AttrChange(FREAttributeConstants AttrID) {
            if ((m_AttrChangeDelegate != null)) {
                m_AttrChangeDelegate(AttrID);
            }
        }

        public void Refresh() {
            if ((m_RefreshDelegate != null)) {
                m_RefreshDelegate();
            }
        }

        public void RefreshVars() {
            if ((m_RefreshVarsDelegate != null)) {
                m_RefreshVarsDelegate();
            }
        }

        /// <summary>
        /// Forwards SubTypeChange when its delegate is set; otherwise the call is ignored.
        /// </summary>
        public void SubTypeChange() {
            if ((m_SubTypeChangeDelegate != null)) {
                m_SubTypeChangeDelegate();
            }
        }

        /// <summary>
        /// Creates a helper with a zero cookie and no delegates; the provider sets exactly one
        /// delegate after Advise.
        /// </summary>
        internal IKARELProgramEvents_SinkHelper() {
            m_dwCookie = 0;
            m_DeleteDelegate = null;
            m_AttrChangeDelegate = null;
            m_RefreshDelegate = null;
            m_RefreshVarsDelegate = null;
            m_SubTypeChangeDelegate = null;
        }
    }
}
