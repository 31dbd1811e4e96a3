/*
 * Bridges events raised by the robot library through COM connection points to .NET delegates. Each
 * event provider wraps a connection-point container, looks up the connection point for its event
 * interface on the first add, and for every handler added creates a fresh sink helper, advises it
 * to the controller and keeps it in a list with the returned cookie. The controller calls every
 * method on every advised sink, and each sink forwards only the call whose delegate slot it holds.
 * Removing a handler finds its sink by delegate equality and unadvises it by cookie. When the last
 * sink goes, the connection point is released and the next add starts over.
 */
namespace QuaneMex
{
    internal sealed partial class ISelectedLinesEvents_EventProvider : ISelectedLinesEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Set once by the constructor and kept for the provider's lifetime, so Init can look the
        /// connection point up again after the last handler has been removed.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, in the order they were added. It is null before
        /// the first add and again after the last remove, and the remove methods treat null as
        /// nothing registered.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means the connection point has not been looked up yet or was released after the
        /// last removal; every add checks it to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface named by the GUID and starts an
        /// empty sink list. It runs only under the lock from an add method while m_ConnectionPoint
        /// is null, so the list and the connection point are always created together.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = default(System.Runtime.InteropServices.ComTypes.IConnectionPoint);
            // The Guid constructor used here requires an array of exactly 16 bytes.
            System.Guid tmpguid = new System.Guid(new byte[] { 225, 110, 70, 38, 147, 147, 210, 17, 135, 124, 0, 192, 79, 185, 196, 1 });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpguid, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            // A new list is made each time Init runs, which happens only when the previous list is
            // null: before any add, or after the last remove nulled it along with the connection
            // point.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes a Copy handler by giving it a sink of its own with its own Advise call and
        /// cookie. The controller delivers every selected-lines event to every sink, and only this
        /// sink's Copy slot is filled.
        /// </summary>
        public void add_Copy(ISelectedLinesEvents_CopyEventHandler handler)
        {
            // One lock covers the lazy Init, Advise and the list add, so two threads adding at
            // once cannot both run Init or interleave list changes with a remove.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ISelectedLinesEvents_SinkHelper tmpSinkHelper = new ISelectedLinesEvents_SinkHelper();
                int tmp;
                // Advise runs before the delegate is stored, so a callback arriving in between
                // finds an empty slot. If Advise throws, the exception leaves the lock and nothing
                // is added to the list.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                // The cookie is stored on the sink because Unadvise needs it to cancel this one
                // registration and no other.
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_CopyDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes one Copy handler by scanning the sinks in order and cancelling the first
        /// whose Copy slot equals the handler by delegate equality. A handler added twice has two
        /// sinks and must be removed twice. Removing a handler that was never added, or removing
        /// before any add, changes nothing.
        /// </summary>
        public void remove_Copy(ISelectedLinesEvents_CopyEventHandler handler)
        {
            lock (this)
            {
                // The list is null both before the first add and after the last sink has gone, and
                // in both cases there is nothing to cancel.
                if (m_aEventSinkHelpers != null)
                {
                    // count is the size before removal, so count == 1 below means the list has
                    // just become empty.
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ISelectedLinesEvents_SinkHelper tmpSinkHelper = (ISelectedLinesEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Sinks made for other events have a null Copy slot and are skipped, which
                        // lets one list hold sinks for all five selected-lines events.
                        if (tmpSinkHelper.m_CopyDelegate != null && tmpSinkHelper.m_CopyDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise with the saved cookie stops the controller from calling
                            // this sink. The sink has already been taken out of the list at this
                            // point.
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            // For example, with two sinks, removing one sees count 2 and keeps the
                            // connection point for the other. Removing the second sees count 1 and
                            // releases it.
                            if (count == 1)
                            {
                                // Releasing the runtime callable wrapper and nulling both fields
                                // returns the provider to its starting state, so the next add runs
                                // Init and looks the connection point up again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Stopping at the first match means the loop never reads indexes
                            // shifted by RemoveAt, and each call cancels only one registration.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as add_Copy, storing the handler in the sink's BeginCut slot
        /// instead.
        /// </summary>
        public void add_BeginCut(ISelectedLinesEvents_BeginCutEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ISelectedLinesEvents_SinkHelper tmpSinkHelper = new ISelectedLinesEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_BeginCutDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Works like remove_Copy but matches only on the BeginCut slot, so sinks holding handlers
        /// for the other four events are never touched.
        /// </summary>
        public void remove_BeginCut(ISelectedLinesEvents_BeginCutEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ISelectedLinesEvents_SinkHelper tmpSinkHelper = (ISelectedLinesEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_BeginCutDelegate != null && tmpSinkHelper.m_BeginCutDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an EndCut handler on its own sink; the first add of any event on this provider also
        /// runs Init.
        /// </summary>
        public void add_EndCut(ISelectedLinesEvents_EndCutEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ISelectedLinesEvents_SinkHelper tmpSinkHelper = new ISelectedLinesEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_EndCutDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Cancels the first sink whose EndCut delegate equals the handler. If that sink was the
        /// last one of any kind, the shared connection point is released.
        /// </summary>
        public void remove_EndCut(ISelectedLinesEvents_EndCutEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ISelectedLinesEvents_SinkHelper tmpSinkHelper = (ISelectedLinesEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_EndCutDelegate != null && tmpSinkHelper.m_EndCutDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a BeginPaste handler on a new sink with its own cookie.
        /// </summary>
        public void add_BeginPaste(ISelectedLinesEvents_BeginPasteEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ISelectedLinesEvents_SinkHelper tmpSinkHelper = new ISelectedLinesEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_BeginPasteDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Matches on the BeginPaste slot only; a duplicate handler keeps its later sinks until it
        /// is removed again.
        /// </summary>
        public void remove_BeginPaste(ISelectedLinesEvents_BeginPasteEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ISelectedLinesEvents_SinkHelper tmpSinkHelper = (ISelectedLinesEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_BeginPasteDelegate != null && tmpSinkHelper.m_BeginPasteDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an EndPaste handler on a new sink with its own cookie.
        /// </summary>
        public void add_EndPaste(ISelectedLinesEvents_EndPasteEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ISelectedLinesEvents_SinkHelper tmpSinkHelper = new ISelectedLinesEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_EndPasteDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Matches on the EndPaste slot only. A call made after every sink is gone returns at once
        /// because the list is null.
        /// </summary>
        public void remove_EndPaste(ISelectedLinesEvents_EndPasteEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ISelectedLinesEvents_SinkHelper tmpSinkHelper = (ISelectedLinesEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_EndPasteDelegate != null && tmpSinkHelper.m_EndPasteDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the container, cast from object. The cast throws InvalidCastException if the
        /// object does not implement IConnectionPointContainer, and no connection is made until the
        /// first add.
        /// </summary>
        public ISelectedLinesEvents_EventProvider(object pConnectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pConnectionPointContainer;
        }

        /// <summary>
        /// Calls this class's Finalize method directly, then tells the garbage collector not to run
        /// the finalizer for this object, so that cleanup is not repeated during collection.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ClassInterfaceType.None exposes no class interface, so COM reaches this sink only through
    /// ITasksEvents. FHidden marks the type as hidden to type-library browsers.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class ITasksEvents_SinkHelper : ITasksEvents
    {
        /// <summary>
        /// Filled by ITasksEvents_EventProvider.add_Change right after Advise, and still null if
        /// the controller calls in before that.
        /// </summary>
        public ITasksEvents_ChangeEventHandler m_ChangeDelegate = null;
        /// <summary>
        /// Holds the cookie returned by Advise; remove_Change reads it back to call Unadvise for
        /// this sink.
        /// </summary>
        public int m_dwCookie = 0;

        /// <summary>
        /// Called by the controller through ITasksEvents. It passes the new status and the task
        /// straight to the stored delegate and does nothing while the slot is empty.
        /// </summary>
        public void Change(FREStatusTypeConstants pState, FRCTask pTask)
        {
            if (m_ChangeDelegate != null)
            {
                m_ChangeDelegate(pState, pTask);
                return;
            }
        }

        /// <summary>
        /// Internal, so only the event providers in this assembly create sinks, and each one is
        /// paired with its Advise cookie.
        /// </summary>
        internal ITasksEvents_SinkHelper()
        {
        }
    }

    internal sealed partial class ITasksEvents_EventProvider : ITasksEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Kept for the provider's lifetime so the task-events connection point can be looked up
        /// again after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one task sink per added handler; null before the first add and after the last
        /// remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add_Change and again after the last remove_Change.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lazy lookup as the selected-lines provider, but for the task event interface. It
        /// runs only under the lock while the connection point is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = default(System.Runtime.InteropServices.ComTypes.IConnectionPoint);
            System.Guid tmpguid = new System.Guid(new byte[] { 248, 117, 240, 72, 38, 70, 209, 17, 183, 69, 0, 192, 79, 187, 228, 42 });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpguid, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each Change handler gets its own sink and Advise cookie, so adding the same handler
        /// twice makes the controller call it twice per status change.
        /// </summary>
        public void add_Change(ITasksEvents_ChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                // A new sink per handler keeps each cookie tied to exactly one delegate.
                ITasksEvents_SinkHelper tmpSinkHelper = new ITasksEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_ChangeDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Cancels the first sink whose Change delegate equals the handler. When that sink was the
        /// only one, the connection point is released and the next add looks it up again.
        /// </summary>
        public void remove_Change(ITasksEvents_ChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // Taken before RemoveAt, so count == 1 below means the list has just emptied.
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITasksEvents_SinkHelper tmpSinkHelper = (ITasksEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_ChangeDelegate != null && tmpSinkHelper.m_ChangeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the container only; the cast fails at once if the object is not a
        /// connection-point container.
        /// </summary>
        public ITasksEvents_EventProvider(object pConnectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pConnectionPointContainer;
        }

        /// <summary>
        /// Runs Finalize directly and then suppresses the garbage collector's finalizer call for
        /// this object.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Carries one slot per positions event, but each instance made by
    /// ITPPositionsEvents_EventProvider has exactly one slot filled. The controller calls all six
    /// methods on every advised sink, and the empty slots make the other five do nothing.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class ITPPositionsEvents_SinkHelper : ITPPositionsEvents
    {
        public ITPPositionsEvents_CreateEventHandler m_CreateDelegate = null;
        public ITPPositionsEvents_ChangeEventHandler m_ChangeDelegate = null;
        public ITPPositionsEvents_DeleteEventHandler m_DeleteDelegate = null;
        public ITPPositionsEvents_RenumberEventHandler m_RenumberDelegate = null;
        public ITPPositionsEvents_BeginRenumberAllEventHandler m_BeginRenumberAllDelegate = null;
        public ITPPositionsEvents_EndRenumberAllEventHandler m_EndRenumberAllDelegate = null;
        /// <summary>
        /// Holds the cookie from Advise, used by the matching remove method to unadvise this sink
        /// alone.
        /// </summary>
        public int m_dwCookie = 0;

        /// <summary>
        /// Forwards a created taught position to the Create handler, if this sink holds one.
        /// </summary>
        public void Create(FRCTPPosition pTPPos)
        {
            if (m_CreateDelegate != null)
            {
                m_CreateDelegate(pTPPos);
                return;
            }
        }

        /// <summary>
        /// Passes the position and the short Attrib value through unchanged; this code gives Attrib
        /// no meaning of its own.
        /// </summary>
        public void Change(FRCTPPosition pTPPos, short Attrib)
        {
            if (m_ChangeDelegate != null)
            {
                m_ChangeDelegate(pTPPos, Attrib);
                return;
            }
        }

        /// <summary>
        /// Forwards a deleted position to the Delete handler, if one is stored.
        /// </summary>
        public void Delete(FRCTPPosition pTPPos)
        {
            if (m_DeleteDelegate != null)
            {
                m_DeleteDelegate(pTPPos);
                return;
            }
        }

        /// <summary>
        /// Forwards a renumbered position to the Renumber handler, if one is stored.
        /// </summary>
        public void Renumber(FRCTPPosition pTPPos)
        {
            if (m_RenumberDelegate != null)
            {
                m_RenumberDelegate(pTPPos);
                return;
            }
        }

        /// <summary>
        /// Takes no arguments and reaches only a sink built for BeginRenumberAll.
        /// </summary>
        public void BeginRenumberAll()
        {
            if (m_BeginRenumberAllDelegate != null)
            {
                m_BeginRenumberAllDelegate();
                return;
            }
        }

        /// <summary>
        /// Takes no arguments and reaches only a sink built for EndRenumberAll.
        /// </summary>
        public void EndRenumberAll()
        {
            if (m_EndRenumberAllDelegate != null)
            {
                m_EndRenumberAllDelegate();
                return;
            }
        }

        /// <summary>
        /// Internal, so positions sinks are created only by the provider that advises them.
        /// </summary>
        internal ITPPositionsEvents_SinkHelper()
        {
        }
    }

    internal sealed partial class ITPPositionsEvents_EventProvider : ITPPositionsEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Kept for the provider's lifetime so Init can repeat the lookup after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one positions sink per handler across all six events; null when none is
        /// registered.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Shared by all six events, so it is released only when the last sink of any positions
        /// event is removed.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the positions event interface and starts an empty
        /// list. It is called only from an add method, under the lock.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = default(System.Runtime.InteropServices.ComTypes.IConnectionPoint);
            System.Guid tmpguid = new System.Guid(new byte[] { 208, 47, 203, 16, 220, 220, 208, 17, 160, 131, 0, 160, 36, 54, 207, 126 });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpguid, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Adds a Create handler on a new sink; the first add of any positions event also runs
        /// Init.
        /// </summary>
        public void add_Create(ITPPositionsEvents_CreateEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ITPPositionsEvents_SinkHelper tmpSinkHelper = new ITPPositionsEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_CreateDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Cancels the first sink whose Create delegate equals the handler, and does nothing if
        /// none matches.
        /// </summary>
        public void remove_Create(ITPPositionsEvents_CreateEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITPPositionsEvents_SinkHelper tmpSinkHelper = (ITPPositionsEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_CreateDelegate != null && tmpSinkHelper.m_CreateDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Change handler, which receives the position and its Attrib value.
        /// </summary>
        public void add_Change(ITPPositionsEvents_ChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ITPPositionsEvents_SinkHelper tmpSinkHelper = new ITPPositionsEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_ChangeDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Matches on the Change slot only. Example: with Create and Change handlers registered,
        /// count is 2, so removing Change keeps the connection point open for Create.
        /// </summary>
        public void remove_Change(ITPPositionsEvents_ChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITPPositionsEvents_SinkHelper tmpSinkHelper = (ITPPositionsEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_ChangeDelegate != null && tmpSinkHelper.m_ChangeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Delete handler on its own sink and cookie.
        /// </summary>
        public void add_Delete(ITPPositionsEvents_DeleteEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ITPPositionsEvents_SinkHelper tmpSinkHelper = new ITPPositionsEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_DeleteDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Cancels one Delete registration per call, stopping at the first match.
        /// </summary>
        public void remove_Delete(ITPPositionsEvents_DeleteEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITPPositionsEvents_SinkHelper tmpSinkHelper = (ITPPositionsEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_DeleteDelegate != null && tmpSinkHelper.m_DeleteDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Renumber handler on its own sink and cookie.
        /// </summary>
        public void add_Renumber(ITPPositionsEvents_RenumberEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ITPPositionsEvents_SinkHelper tmpSinkHelper = new ITPPositionsEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_RenumberDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Cancels one Renumber registration. If this was the last sink of any kind, the connection
        /// point is released.
        /// </summary>
        public void remove_Renumber(ITPPositionsEvents_RenumberEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITPPositionsEvents_SinkHelper tmpSinkHelper = (ITPPositionsEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_RenumberDelegate != null && tmpSinkHelper.m_RenumberDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a BeginRenumberAll handler; the delegate takes no arguments.
        /// </summary>
        public void add_BeginRenumberAll(ITPPositionsEvents_BeginRenumberAllEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ITPPositionsEvents_SinkHelper tmpSinkHelper = new ITPPositionsEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_BeginRenumberAllDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Matches on the BeginRenumberAll slot only, leaving any EndRenumberAll sinks in place.
        /// </summary>
        public void remove_BeginRenumberAll(ITPPositionsEvents_BeginRenumberAllEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITPPositionsEvents_SinkHelper tmpSinkHelper = (ITPPositionsEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_BeginRenumberAllDelegate != null && tmpSinkHelper.m_BeginRenumberAllDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an EndRenumberAll handler on its own sink.
        /// </summary>
        public void add_EndRenumberAll(ITPPositionsEvents_EndRenumberAllEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                ITPPositionsEvents_SinkHelper tmpSinkHelper = new ITPPositionsEvents_SinkHelper();
                int tmp;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmp);
                tmpSinkHelper.m_dwCookie = tmp;
                tmpSinkHelper.m_EndRenumberAllDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Cancels one EndRenumberAll registration. A remove after every sink is gone returns at
        /// once because the list is null.
        /// </summary>
        public void remove_EndRenumberAll(ITPPositionsEvents_EndRenumberAllEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        ITPPositionsEvents_SinkHelper tmpSinkHelper = (ITPPositionsEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (tmpSinkHelper.m_EndRenumberAllDelegate != null && tmpSinkHelper.m_EndRenumberAllDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the container only; no COM call is made until the first add.
        /// </summary>
        public ITPPositionsEvents_EventProvider(object pConnectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)pConnectionPointContainer;
        }

        /// <summary>
        /// Calls Finalize directly, then suppresses the finalizer so it does not run again during
        /// collection.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// No class interface is exposed, so COM reaches this sink only through IRobManProxyEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class IRobManProxyEvents_SinkHelper : IRobManProxyEvents
    {
        /// <summary>
        /// Each of these four slots is filled by a separate add on the robot-manager event
        /// provider, one slot per sink.
        /// </summary>
        public IRobManProxyEvents_TerminateRobotEventHandler m_TerminateRobotDelegate = null;
        public IRobManProxyEvents_ConnectEventHandler m_ConnectDelegate = null;
        public IRobManProxyEvents_DisconnectEventHandler m_DisconnectDelegate = null;
        public IRobManProxyEvents_ErrorEventHandler m_ErrorDelegate = null;
        /// <summary>
        /// Holds the cookie from Advise; Unadvise needs it to cancel this sink alone.
        /// </summary>
        public int m_dwCookie = 0;

        /// <summary>
        /// bAbortAll is passed by reference, so any value the handler writes goes back to the
        /// controller through this call. With no handler, the value returns unchanged.
        /// </summary>
        public void TerminateRobot(ref int bAbortAll)
        {
            if (m_TerminateRobotDelegate != null)
            {
                m_TerminateRobotDelegate(ref bAbortAll);
                return;
            }
        }

        /// <summary>
        /// Forwards the connect notice to the handler, if this sink holds one.
        /// </summary>
        public void Connect()
        {
            if (m_ConnectDelegate != null)
            {
                m_ConnectDelegate();
                return;
            }
        }

        /// <summary>
        /// Forwards the disconnect notice to the handler, if this sink holds one.
        /// </summary>
        public void Disconnect()
        {
            if (m_DisconnectDelegate != null)
            {
                m_DisconnectDelegate();
                return;
            }
        }

        /// <summary>
        /// Passes the error-info object to the Error handler, if one is stored.
        /// </summary>
        public void Error(FRCRobotErrorInfo errInfo)
        {
            if (m_ErrorDelegate != null)
            {
                m_ErrorDelegate(errInfo);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create and advise these sinks.
        /// </summary>
        internal IRobManProxyEvents_SinkHelper()
        {
        }
    }
}
