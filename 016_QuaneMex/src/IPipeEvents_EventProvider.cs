/*
 * Delivers pipe notifications from a COM connection point to .NET handlers: Receive passes a pipe
 * state and a data object, and Unregister takes no arguments. The provider looks up the connection
 * point on the first add, advises one sink helper per handler, and keeps the helpers with their
 * cookies in a shared list. Removal unadvises the matching helper, and emptying the list releases
 * the connection point. Add and remove are serialized by a lock on the provider.
 */
using System;
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IPipeEvents_SinkHelper : IPipeEvents
    {
        /// <summary>
        /// Set only on helpers created by add_Receive; on an Unregister helper it stays null, so
        /// Receive calls are ignored there.
        /// </summary>
        public IPipeEvents_ReceiveEventHandler m_ReceiveDelegate;

        public IPipeEvents_UnregisterEventHandler m_UnregisterDelegate;

        /// <summary>
        /// Cookie from Advise, copied in after the call returns and later passed to Unadvise.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Hands State and Data to the handler unchanged; Data arrives as a plain object, so any
        /// typing of it is left to the handler.
        /// </summary>
        public void Receive(FREPipeStateConstants State, object Data)
        {
            if (m_ReceiveDelegate != null)
            {
                m_ReceiveDelegate(State, Data);
                return;
            }
        }


        /// <summary>
        /// Forwards the argument-less Unregister notification only when this helper was created for
        /// an Unregister handler.
        /// </summary>
        public void Unregister()
        {
            if (m_UnregisterDelegate != null)
            {
                m_UnregisterDelegate();
                return;
            }
        }

        /// <summary>
        /// Starts with no delegates and a zero cookie; the provider fills in both after a
        /// successful Advise.
        /// </summary>
        internal IPipeEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ReceiveDelegate = null;
            m_UnregisterDelegate = null;
        }
    }


    internal sealed partial class IPipeEvents_EventProvider : IPipeEvents_Event, IDisposable
    {
        /// <summary>
        /// Receive and Unregister helpers live together here, and a null value is how the remove
        /// methods tell that nothing is subscribed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Looks up the pipe event connection point by its fixed interface ID and creates the empty
        /// helper list; it runs only under the lock and only when no connection point is held.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            Guid g;
            unchecked
            {
                g = new Guid((int)0xB475BC93, unchecked((short)0x3AF1), (short)0x11D4, 0x9F, 0x66, 0x00, 0x10, 0x5A, 0xE4, 0x28, 0xC3);
            }
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Stores the source as a connection point container without contacting it; Init queries it
        /// later.
        /// </summary>
        public IPipeEvents_EventProvider(object that)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)that;
        }

        /// <summary>
        /// Each Receive handler gets its own helper and Advise call, so two handlers hold two
        /// cookies.
        /// </summary>
        public void add_Receive(IPipeEvents_ReceiveEventHandler value)
        {
            IPipeEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new IPipeEvents_SinkHelper();
                icookie = 0;
                m_ConnectionPoint.Advise(pSinkHelper, out icookie);
                pSinkHelper.m_dwCookie = icookie;
                pSinkHelper.m_ReceiveDelegate = value;
                m_aEventSinkHelpers.Add(pSinkHelper);
                pSinkHelper = null;
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Walks the list in order, removes only the first helper whose Receive delegate equals
        /// value, then unadvises its cookie.
        /// </summary>
        public void remove_Receive(IPipeEvents_ReceiveEventHandler value)
        {
            int index, count;
            IPipeEvents_SinkHelper pSinkHelper;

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
                            pSinkHelper = (IPipeEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_ReceiveDelegate == null) && pSinkHelper.m_ReceiveDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

                                // count holds the size before RemoveAt, so 1 here means the list
                                // has just become empty; the connection point is released and both
                                // fields cleared, so a later add calls Init again.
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
        /// Subscribes an Unregister handler the same way; if Advise throws, no helper is kept and
        /// the lock is still released.
        /// </summary>
        public void add_Unregister(IPipeEvents_UnregisterEventHandler value)
        {
            IPipeEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new IPipeEvents_SinkHelper();
                icookie = 0;
                m_ConnectionPoint.Advise(pSinkHelper, out icookie);
                pSinkHelper.m_dwCookie = icookie;
                pSinkHelper.m_UnregisterDelegate = value;
                m_aEventSinkHelpers.Add(pSinkHelper);
                pSinkHelper = null;
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes the first matching Unregister helper. A value that is not found, or a null
        /// value, leaves everything as it was, because the null check skips helpers lacking this
        /// delegate and Equals never matches null.
        /// </summary>
        public void remove_Unregister(IPipeEvents_UnregisterEventHandler value)
        {
            int index, count;
            IPipeEvents_SinkHelper pSinkHelper;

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
                            pSinkHelper = (IPipeEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_UnregisterDelegate == null) && pSinkHelper.m_UnregisterDelegate.Equals(value))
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
        /// Calls Finalize, then suppresses the finalizer so the garbage collector does not run it
        /// again.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
