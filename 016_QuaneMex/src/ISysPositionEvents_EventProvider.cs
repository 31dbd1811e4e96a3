/*
 * Forwards system position Change and CommentChange notifications, each carrying a short Group
 * value, from a COM connection point to .NET delegates. The provider waits for the first add to
 * find the connection point, then advises one sink helper per handler and keeps it, with its
 * cookie, in one list shared by both events. A remover matches on its own event's delegate,
 * unadvises that helper, and releases the connection point once none remain. Every add and remove
 * holds the provider's lock.
 */
using System;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    /// <summary>
    /// FHidden keeps the helper out of type-library browsing, and ClassInterfaceType.None exposes
    /// it to COM only through the event interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ISysPositionEvents_SinkHelper : ISysPositionEvents
    {
        /// <summary>
        /// Set only when the helper was made by add_Change; the helper for a CommentChange handler
        /// leaves it null.
        /// </summary>
        public ISysPositionEvents_ChangeEventHandler m_ChangeDelegate;

        public ISysPositionEvents_CommentChangeEventHandler m_CommentChangeDelegate;

        public int m_dwCookie;

        /// <summary>
        /// Passes the Group value unchanged to the Change handler, and does nothing on a helper
        /// without one.
        /// </summary>
        public void Change(short Group)
        {
            if (m_ChangeDelegate != null)
            {
                m_ChangeDelegate(Group);
                return;
            }
        }


        /// <summary>
        /// Same forwarding for CommentChange; Group is not checked or converted here.
        /// </summary>
        public void CommentChange(short Group)
        {
            if (m_CommentChangeDelegate != null)
            {
                m_CommentChangeDelegate(Group);
                return;
            }
        }

        /// <summary>
        /// Delegates stay null and the cookie zero until the provider sets them right after Advise.
        /// </summary>
        internal ISysPositionEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ChangeDelegate = null;
            m_CommentChangeDelegate = null;
        }
    }


    internal sealed partial class ISysPositionEvents_EventProvider : ISysPositionEvents_Event, IDisposable
    {
        /// <summary>
        /// Helpers of both events; null before the first add and after the last removal, which is
        /// what the removers check first.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Asks the container for the connection point identified by the fixed interface ID and
        /// starts a new list; reached only from the add methods while the lock is held.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            Guid g;
            unchecked
            {
                g = new Guid((int)0x3AC7EA79, unchecked((short)0x381C), (short)0x11D1, 0xB6, 0xFE, 0x00, 0xC0, 0x4F, 0xB9, 0xE7, 0x6B);
            }
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Only casts and stores the source; the cast throws if the source does not implement
        /// IConnectionPointContainer.
        /// </summary>
        public ISysPositionEvents_EventProvider(object that)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)that;
        }

        /// <summary>
        /// Init is needed only when m_ConnectionPoint is null, which happens at the first add and
        /// after a removal has emptied the list.
        /// </summary>
        public void add_Change(ISysPositionEvents_ChangeEventHandler value)
        {
            ISysPositionEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new ISysPositionEvents_SinkHelper();
                icookie = 0;
                // A fresh helper is advised on every call, so adding the same Change handler twice
                // creates two subscriptions with different cookies.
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
        /// Removes one Change subscription whose delegate equals value; for a handler added twice,
        /// the second subscription stays active after one call.
        /// </summary>
        public void remove_Change(ISysPositionEvents_ChangeEventHandler value)
        {
            int index, count;
            ISysPositionEvents_SinkHelper pSinkHelper;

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
                            pSinkHelper = (ISysPositionEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_ChangeDelegate == null) && pSinkHelper.m_ChangeDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

                                // Example: one Change handler and one CommentChange handler give
                                // count 2, so removing the Change handler keeps the connection
                                // point; removing the remaining one then sees count 1 and releases
                                // it.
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
        /// Subscribes a CommentChange handler through its own helper and cookie, sharing the
        /// connection point with Change handlers.
        /// </summary>
        public void add_CommentChange(ISysPositionEvents_CommentChangeEventHandler value)
        {
            ISysPositionEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new ISysPositionEvents_SinkHelper();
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
        /// Searches from the front for a helper whose CommentChange delegate equals value and stops
        /// after the first match; an unknown value leaves the list and the connection point as they
        /// were.
        /// </summary>
        public void remove_CommentChange(ISysPositionEvents_CommentChangeEventHandler value)
        {
            int index, count;
            ISysPositionEvents_SinkHelper pSinkHelper;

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
                            pSinkHelper = (ISysPositionEvents_SinkHelper)m_aEventSinkHelpers[index];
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
        /// Finalize runs directly here, and SuppressFinalize then keeps the garbage collector from
        /// running it a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
