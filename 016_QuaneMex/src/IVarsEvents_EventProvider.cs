/*
 * Exposes the controller's six program-variable notifications as .NET events by managing COM
 * connection-point subscriptions. Init locates the connection point on the first add. Every add
 * then advises a new IVarsEvents_SinkHelper carrying one handler and keeps it in a shared list.
 * Each remove unadvises the first helper whose delegate for that event equals the handler. If the
 * list held only that helper, remove also releases the connection point and resets both fields to
 * null. Create, Delete, Change, Rename, Realloc and CommentChange share that list, connection
 * point and lock, so each event's subscriptions affect when the others are released.
 */
namespace QuaneMex
{
    using System;
    
    
    internal sealed partial class IVarsEvents_EventProvider : IVarsEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Supplied by the constructor. Every Init, including one after a full release, asks it for
        /// the connection point again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one entry per successful add for any of the six events. It is null before Init and
        /// after the last helper is removed, so remove treats null as "nothing subscribed".
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Set together with the list in Init and cleared together with it on the last remove. Each
        /// add tests this field to decide whether Init must run.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Builds the interface ID from its 16 bytes, asks the container for the matching
        /// connection point and starts an empty helper list. Any existing list would be discarded,
        /// which is why callers run Init only when the connection point is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            System.Guid tmpIID;
            tmpIID = new System.Guid(new byte[] {
                        103,
                        21,
                        252,
                        10,
                        29,
                        16,
                        209,
                        17,
                        182,
                        246,
                        0,
                        192,
                        79,
                        185,
                        231,
                        107});
            // A failed lookup throws before the list is created, so the provider stays
            // unsubscribed and a later add tries again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Adding the same delegate to Create twice creates two helpers and two COM connections.
        /// The handler is then called twice for each Create notification until it has been removed
        /// twice.
        /// </summary>
        public event IVarsEvents_CreateEventHandler Create
        {
            add
            {
                IVarsEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                // The lock also covers the lazy Init, so two first subscribers on different
                // threads cannot both initialise and overwrite each other's list.
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IVarsEvents_SinkHelper();
                    tmpCookie = 0;
                    // Advise hands the helper to the connection point, and the returned cookie is
                    // the only handle later used to disconnect it.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    // The delegate is stored after Advise, so a Create notification arriving in
                    // between finds a null field and is ignored.
                    tmpSinkHelper.m_CreateDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            // Matching uses Delegate.Equals, so a new delegate for the same method and target
            // removes the earlier subscription.
            remove
            {
                int tmpCount;
                int i;
                IVarsEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // The count is taken before the loop and stays valid, because the loop
                        // breaks right after RemoveAt shifts the later entries.
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IVarsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Helpers made for other events have a null Create field and are
                            // skipped here.
                            if (((tmpSinkHelper.m_CreateDelegate != null) 
                                        && tmpSinkHelper.m_CreateDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // Example: with helpers for Create, Rename and Create again,
                                // tmpCount is 3, so removing one Create handler only unadvises
                                // that helper. The connection point is released only when a remove
                                // starts with a single helper in the list.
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
        /// Delete follows the same add and remove steps as Create, with the handler stored in the
        /// helper's Delete field.
        /// </summary>
        public event IVarsEvents_DeleteEventHandler Delete
        {
            add
            {
                IVarsEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IVarsEvents_SinkHelper();
                    tmpCookie = 0;
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_DeleteDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                int tmpCount;
                int i;
                IVarsEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IVarsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_DeleteDelegate != null) 
                                        && tmpSinkHelper.m_DeleteDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // Only the very last helper of any event triggers release, so
                                // remaining Create or Change subscribers keep the connection point
                                // alive.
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
        /// Change subscriptions are matched on m_ChangeDelegate only. Removing a handler that was
        /// added only to another event leaves Change untouched.
        /// </summary>
        public event IVarsEvents_ChangeEventHandler Change
        {
            add
            {
                IVarsEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IVarsEvents_SinkHelper();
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
                IVarsEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IVarsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_ChangeDelegate != null) 
                                        && tmpSinkHelper.m_ChangeDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // When this branch runs, the helper list becomes null, and the
                                // next add on any event runs Init again with a fresh lookup.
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
        /// Rename uses a separate helper per handler, like the other events, so each Rename
        /// subscription receives the notification once.
        /// </summary>
        public event IVarsEvents_RenameEventHandler Rename
        {
            add
            {
                IVarsEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IVarsEvents_SinkHelper();
                    tmpCookie = 0;
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_RenameDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            // Removing a Rename handler while nothing is subscribed does nothing, because the list
            // is null.
            remove
            {
                int tmpCount;
                int i;
                IVarsEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IVarsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_RenameDelegate != null) 
                                        && tmpSinkHelper.m_RenameDelegate.Equals(value)))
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
        /// Realloc handlers follow the same per-handler Advise and cookie tracking.
        /// </summary>
        public event IVarsEvents_ReallocEventHandler Realloc
        {
            add
            {
                IVarsEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IVarsEvents_SinkHelper();
                    tmpCookie = 0;
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_ReallocDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                int tmpCount;
                int i;
                IVarsEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IVarsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_ReallocDelegate != null) 
                                        && tmpSinkHelper.m_ReallocDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // Example: a single Realloc subscription gives a tmpCount of 1.
                                // Removing it unadvises the helper, releases the COM connection
                                // point and clears both fields.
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
        /// CommentChange is the sixth event sharing the list, and its helpers count in the release
        /// decision just like the others.
        /// </summary>
        public event IVarsEvents_CommentChangeEventHandler CommentChange
        {
            add
            {
                IVarsEvents_SinkHelper tmpSinkHelper;
                int tmpCookie;
                lock (this)
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    tmpSinkHelper = new IVarsEvents_SinkHelper();
                    tmpCookie = 0;
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_CommentChangeDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                int tmpCount;
                int i;
                IVarsEvents_SinkHelper tmpSinkHelper;
                lock (this)
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        tmpCount = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < tmpCount); i = (i + 1))
                        {
                            tmpSinkHelper = ((IVarsEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((tmpSinkHelper.m_CommentChangeDelegate != null) 
                                        && tmpSinkHelper.m_CommentChangeDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // Release happens after Unadvise, so the last sink is disconnected
                                // before the connection point reference is let go.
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
        /// Only stores the container, and nothing is connected until the first handler is added.
        /// The cast throws if the object does not support IConnectionPointContainer.
        /// </summary>
        public IVarsEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs the finalization logic now, then stops the GC from calling the finalizer later, so
        /// that logic runs only once.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
