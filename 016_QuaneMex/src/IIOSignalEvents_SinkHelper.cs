/*
 * Receives the controller's I/O signal notifications and forwards each one to at most one .NET
 * delegate. The event provider creates one instance per subscribed handler, fills in a single
 * delegate field plus the cookie returned by Advise, and later uses that cookie to disconnect it.
 */
namespace QuaneMex
{
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IIOSignalEvents_SinkHelper : IIOSignalEvents
    {
        
        public IIOSignalEvents_DeleteEventHandler m_DeleteDelegate;
        
        public IIOSignalEvents_ChangeEventHandler m_ChangeDelegate;
        
        public IIOSignalEvents_SimulateEventHandler m_SimulateDelegate;
        
        public IIOSignalEvents_UnsimulateEventHandler m_UnsimulateDelegate;
        
        /// <summary>
        /// Holds the cookie from IConnectionPoint.Advise. The provider passes it to Unadvise when
        /// the handler is removed, so it must keep that value for as long as the helper is
        /// subscribed.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Each notification method checks only its own field, so a helper subscribed for Change
        /// ignores Delete, Simulate and Unsimulate calls.
        /// </summary>
        public void Delete()
        {
            if ((this.m_DeleteDelegate != null))
            {
                this.m_DeleteDelegate();
            }
        }
        
        public void Change()
        {
            if ((this.m_ChangeDelegate != null))
            {
                this.m_ChangeDelegate();
            }
        }
        
        public void Simulate()
        {
            if ((this.m_SimulateDelegate != null))
            {
                this.m_SimulateDelegate();
            }
        }
        
        public void Unsimulate()
        {
            if ((this.m_UnsimulateDelegate != null))
            {
                this.m_UnsimulateDelegate();
            }
        }
        
        /// <summary>
        /// Only code in this assembly, such as the event provider, can create helpers. All fields
        /// start empty and are filled in after Advise returns.
        /// </summary>
        internal IIOSignalEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_DeleteDelegate = null;
            this.m_ChangeDelegate = null;
            this.m_SimulateDelegate = null;
            this.m_UnsimulateDelegate = null;
        }
    }
}
