/*
 * Routes four variable notifications (Delete, Change, Rename and CommentChange) from a COM
 * connection point to .NET delegates. The provider finds the connection point on the first add of
 * any event, then advises one sink helper per handler. Each helper has exactly one delegate set,
 * so a callback on a helper whose delegate for that event is null does nothing. Removing a handler
 * searches the shared list by that event's delegate, unadvises its cookie, and releases the
 * connection point when the list empties. One lock on the provider covers all eight add and remove
 * methods.
 */
using System;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    /// <summary>
    /// With no class interface, COM sees the helper only through the event interface it implements;
    /// FHidden hides it in type-library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IVarEvents_SinkHelper : IVarEvents
    {
        /// <summary>
        /// Only one of these four delegates is set per helper, by the add method that created it;
        /// the rest stay null.
        /// </summary>
        public IVarEvents_DeleteEventHandler m_DeleteDelegate;

        public IVarEvents_ChangeEventHandler m_ChangeDelegate;

        public IVarEvents_RenameEventHandler m_RenameDelegate;

        public IVarEvents_CommentChangeEventHandler m_CommentChangeDelegate;

        /// <summary>
        /// Cookie returned by Advise for this helper, which the provider uses to unadvise exactly
        /// this subscription.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the event source through the event interface; forwards to the Delete handler
        /// if this helper carries one, and otherwise returns without effect.
        /// </summary>
        public void Delete()
        {
            if (m_DeleteDelegate != null)
            {
                m_DeleteDelegate();
                return;
            }
        }


        /// <summary>
        /// Follows the same pattern as Delete for the Change handler; a helper made for another
        /// event ignores this call.
        /// </summary>
        public void Change()
        {
            if (m_ChangeDelegate != null)
            {
                m_ChangeDelegate();
                return;
            }
        }


        public void Rename()
        {
            if (m_RenameDelegate != null)
            {
                m_RenameDelegate();
                return;
            }
        }


        public void CommentChange()
        {
            if (m_CommentChangeDelegate != null)
            {
                m_CommentChangeDelegate();
                return;
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates helpers; all delegates start null and the cookie
        /// zero until the provider fills them in after Advise.
        /// </summary>
        internal IVarEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_DeleteDelegate = null;
            m_ChangeDelegate = null;
            m_RenameDelegate = null;
            m_CommentChangeDelegate = null;
        }
    }


    internal sealed partial class IVarEvents_EventProvider : IVarEvents_Event, IDisposable
    {
        /// <summary>
        /// Helpers for all four events share this list, so the connection point stays alive while
        /// any handler of any kind remains.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Called under the provider lock whenever m_ConnectionPoint is null; asks the container
        /// for the connection point matching the fixed interface ID and starts a fresh, empty
        /// helper list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            Guid g;
            unchecked
            {
                g = new Guid((int)0xC19FE67C, unchecked((short)0xA462), (short)0x11D0, 0xB3, 0x04, 0x00, 0xA0, 0x24, 0x79, 0xC9, 0x28);
            }
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Keeps the source object as a connection point container; the cast throws
        /// InvalidCastException if it is not one, and no connection point is requested until the
        /// first add.
        /// </summary>
        public IVarEvents_EventProvider(object that)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)that;
        }

        /// <summary>
        /// Subscribes a Delete handler: after Init when needed, a new helper is advised, its cookie
        /// recorded, the delegate stored and the helper appended to the shared list.
        /// </summary>
        public void add_Delete(IVarEvents_DeleteEventHandler value)
        {
            IVarEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new IVarEvents_SinkHelper();
                icookie = 0;
                // If Advise throws, the helper is never added to the list, and the finally block
                // still releases the lock.
                m_ConnectionPoint.Advise(pSinkHelper, out icookie);
                pSinkHelper.m_dwCookie = icookie;
                pSinkHelper.m_DeleteDelegate = value;
                m_aEventSinkHelpers.Add(pSinkHelper);
                pSinkHelper = null;
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes the first helper whose Delete delegate equals value; helpers for other
        /// events are skipped because their Delete delegate is null. A handler that was added twice
        /// needs two removals, and removing one that was never added changes nothing.
        /// </summary>
        public void remove_Delete(IVarEvents_DeleteEventHandler value)
        {
            int index, count;
            IVarEvents_SinkHelper pSinkHelper;

            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when nothing has been added yet or the last handler was removed; in either
                // case there is nothing to unadvise.
                if (m_aEventSinkHelpers != null)
                {
                    count = m_aEventSinkHelpers.Count;
                    index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            pSinkHelper = (IVarEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_DeleteDelegate == null) && pSinkHelper.m_DeleteDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

                                // Example: with a Change handler and a Delete handler listed,
                                // count is 2, so removing the Delete handler keeps the connection
                                // point for the Change handler. Only when count was 1 does the
                                // list become empty; both fields then reset, so the next add calls
                                // Init again.
                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }

                            index = index + 1;
                        }
                        while (index < count);
                    }
                }


            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_Delete, but the new helper carries only the Change delegate; a second
        /// Change handler gets a second helper and cookie.
        /// </summary>
        public void add_Change(IVarEvents_ChangeEventHandler value)
        {
            IVarEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new IVarEvents_SinkHelper();
                icookie = 0;
                m_ConnectionPoint.Advise(pSinkHelper, out icookie);
                pSinkHelper.m_dwCookie = icookie;
                pSinkHelper.m_ChangeDelegate = value;
                m_aEventSinkHelpers.Add(pSinkHelper);
                pSinkHelper = null;
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches on m_ChangeDelegate with delegate equality, so a new delegate built from the
        /// same method and target also removes the subscription.
        /// </summary>
        public void remove_Change(IVarEvents_ChangeEventHandler value)
        {
            int index, count;
            IVarEvents_SinkHelper pSinkHelper;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    count = m_aEventSinkHelpers.Count;
                    index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            pSinkHelper = (IVarEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_ChangeDelegate == null) && pSinkHelper.m_ChangeDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }

                            index = index + 1;
                        }
                        while (index < count);
                    }
                }


            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a Rename handler through its own advised helper, sharing the list and connection
        /// point with the other events.
        /// </summary>
        public void add_Rename(IVarEvents_RenameEventHandler value)
        {
            IVarEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new IVarEvents_SinkHelper();
                icookie = 0;
                m_ConnectionPoint.Advise(pSinkHelper, out icookie);
                pSinkHelper.m_dwCookie = icookie;
                pSinkHelper.m_RenameDelegate = value;
                m_aEventSinkHelpers.Add(pSinkHelper);
                pSinkHelper = null;
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose Rename delegate equals value, unadvises its cookie, and
        /// stops searching after that one match.
        /// </summary>
        public void remove_Rename(IVarEvents_RenameEventHandler value)
        {
            int index, count;
            IVarEvents_SinkHelper pSinkHelper;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    count = m_aEventSinkHelpers.Count;
                    index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            pSinkHelper = (IVarEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_RenameDelegate == null) && pSinkHelper.m_RenameDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }

                            index = index + 1;
                        }
                        while (index < count);
                    }
                }


            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a CommentChange handler; Init runs here too if this is the first subscription of
        /// any kind.
        /// </summary>
        public void add_CommentChange(IVarEvents_CommentChangeEventHandler value)
        {
            IVarEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new IVarEvents_SinkHelper();
                icookie = 0;
                m_ConnectionPoint.Advise(pSinkHelper, out icookie);
                pSinkHelper.m_dwCookie = icookie;
                pSinkHelper.m_CommentChangeDelegate = value;
                m_aEventSinkHelpers.Add(pSinkHelper);
                pSinkHelper = null;
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors the other removers for CommentChange; the loop bound count is fixed before
        /// removal, but the break right after RemoveAt means the shifted list is never read past
        /// its end.
        /// </summary>
        public void remove_CommentChange(IVarEvents_CommentChangeEventHandler value)
        {
            int index, count;
            IVarEvents_SinkHelper pSinkHelper;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    count = m_aEventSinkHelpers.Count;
                    index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            pSinkHelper = (IVarEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_CommentChangeDelegate == null) && pSinkHelper.m_CommentChangeDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

                                if (count <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }

                            index = index + 1;
                        }
                        while (index < count);
                    }
                }


            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs Finalize directly, then calls SuppressFinalize so the garbage collector does not
        /// run the finalizer a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
