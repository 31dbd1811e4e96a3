/*
 * Turns .NET event subscriptions for I/O signal notifications into COM connection-point sinks.
 * Init looks up the connection point lazily on the first add. Each add then creates a separate
 * IIOSignalEvents_SinkHelper, advises it and records it in a shared list. Each remove searches
 * that list for the helper holding an equal delegate and unadvises it. When that helper was the
 * last one for any event, remove also releases the connection point, so the next add starts over
 * with Init. All four events share the same list, connection point and lock.
 */
namespace QuaneMex
{
    using System;
    
    
    internal sealed partial class IIOSignalEvents_EventProvider : IIOSignalEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Set once by the constructor and kept for the provider's lifetime. Init queries it again
        /// whenever the connection point has been released.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds every live sink helper for all four events, in subscription order. It is null
        /// before the first add and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means no sink is connected, and the add accessors use that as the signal to call
        /// Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Requires m_ConnectionPointContainer to be set. The 16 bytes form the interface ID passed
        /// to FindConnectionPoint, and Guid's byte-array constructor needs exactly 16 of them. Init
        /// always replaces the helper list with an empty one, which is why it runs only while
        /// m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            System.Guid tmpIID;
            tmpIID = new System.Guid(new byte[] {
                        241,
                        62,
                        190,
                        13,
                        112,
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
            // If the container does not offer this interface, the call throws and
            // m_ConnectionPoint stays null, so the next add retries the lookup.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Every handler gets its own helper and its own Advise cookie. Adding the same delegate
        /// twice therefore yields two helpers, and the handler runs twice per notification.
        /// </summary>
        public event IIOSignalEvents_DeleteEventHandler Delete
        {
            add
            {
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                // Locks on the provider itself, so Init, Advise and the list update happen as one
                // step with respect to any add or remove on the four events.
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IIOSignalEvents_SinkHelper();
                    tmpCookie = 0;
                    // Advise runs before the delegate and the list are set. If it throws, nothing
                    // is recorded, and the only lasting change is a possible Init.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    // Only the Delete field is set, so the helper's other three notification
                    // methods stay no-ops.
                    tmpSinkHelper.m_DeleteDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            // Removing an unknown or already-removed handler has no effect, and so does any remove
            // before the first add.
            remove
            {
                int tmpCount;
                int i;
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // tmpCount counts helpers across all events, not just Delete helpers. The
                        // loop stops at the first match, so one remove undoes exactly one add.
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IIOSignalEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_DeleteDelegate != null) 
                                        && tmpSinkHelper.m_DeleteDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // A tmpCount of 1 means the removed helper was the only one left
                                // for any event. Example: one Delete and one Change handler give a
                                // count of 2, so removing the Delete handler keeps the connection
                                // point for Change.
                                if ((tmpCount == 1))
                                {
                                    // After this the list is null, which both the remove check
                                    // above and the next add's call to Init depend on.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same lifecycle as Delete, except that the handler goes into the helper's Change field.
        /// </summary>
        public event IIOSignalEvents_ChangeEventHandler Change
        {
            add
            {
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IIOSignalEvents_SinkHelper();
                    tmpCookie = 0;
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_ChangeDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                int tmpCount;
                int i;
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IIOSignalEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_ChangeDelegate != null) 
                                        && tmpSinkHelper.m_ChangeDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // Removing the last Change handler releases the shared connection
                                // point only if no Delete, Simulate or Unsimulate helper remains.
                                if ((tmpCount == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Simulate handlers share the same list, so a remove here scans past other events' helpers
        /// by checking only m_SimulateDelegate.
        /// </summary>
        public event IIOSignalEvents_SimulateEventHandler Simulate
        {
            add
            {
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IIOSignalEvents_SinkHelper();
                    tmpCookie = 0;
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_SimulateDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                int tmpCount;
                int i;
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IIOSignalEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_SimulateDelegate != null) 
                                        && tmpSinkHelper.m_SimulateDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((tmpCount == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Unsimulate follows the same add and remove steps, and its helpers count toward the
        /// shared total that decides release.
        /// </summary>
        public event IIOSignalEvents_UnsimulateEventHandler Unsimulate
        {
            add
            {
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IIOSignalEvents_SinkHelper();
                    tmpCookie = 0;
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_UnsimulateDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                int tmpCount;
                int i;
                IIOSignalEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IIOSignalEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_UnsimulateDelegate != null) 
                                        && tmpSinkHelper.m_UnsimulateDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((tmpCount == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The cast queries the COM object for IConnectionPointContainer and throws if that
        /// interface is not supported. No connection is made until the first handler is added.
        /// </summary>
        public IIOSignalEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs the finalization logic immediately, then tells the GC to skip the finalizer so that
        /// logic does not run a second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
