/*
 * Lets .NET code subscribe and unsubscribe Delete handlers on a COM object that exposes connection
 * points. The constructor only keeps the container. The first add looks up the connection point,
 * and each add advises a new sink helper that holds one delegate and its cookie in a list. Removal
 * finds the helper by delegate equality, unadvises its cookie and, once the last helper is gone,
 * releases the connection point so the next add starts over. All add and remove work is serialized
 * by locking on the provider instance.
 */
using System;

namespace QuaneMex
{
    internal sealed partial class IIOConfigEvents_EventProvider : IIOConfigEvents_Event, IDisposable
    {
        /// <summary>
        /// Sink helpers currently advised, one per subscribed handler; null before the first add
        /// and again after the last removal.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
            tmp = null;
            Guid g;
            unchecked
            {
                // Interface ID of the outgoing event interface whose connection point the
                // container is asked for; the unchecked casts let hex values above the signed
                // range fit into int and short.
                g = new Guid((int)0x051D0EE2, unchecked((short)0xF930), (short)0x11D0, 0xB6, 0xEE, 0x00, 0xC0, 0x4F, 0xB9, 0xE7, 0x6B);
            }
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public IIOConfigEvents_EventProvider(object that)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)that;
        }

        public void add_Delete(IIOConfigEvents_DeleteEventHandler value)
        {
            IIOConfigEvents_SinkHelper pSinkHelper;
            int icookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                pSinkHelper = new IIOConfigEvents_SinkHelper();
                icookie = 0;
                // Each handler gets its own COM subscription, and the returned cookie is kept so
                // that this exact subscription can be unadvised later.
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

        public void remove_Delete(IIOConfigEvents_DeleteEventHandler value)
        {
            int index, count;
            IIOConfigEvents_SinkHelper pSinkHelper;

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
                            pSinkHelper = (IIOConfigEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (!(pSinkHelper.m_DeleteDelegate == null) && pSinkHelper.m_DeleteDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);

                                // count was read before RemoveAt, so a value of 1 means the list
                                // is now empty; with two handlers, removing one still leaves the
                                // connection point held.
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

        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
