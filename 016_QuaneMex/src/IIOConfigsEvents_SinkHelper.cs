/*
 * Sink helper for I/O configuration collection events: each Create or Delete call from the event
 * source is passed, with its FRCIOConfig item, to the delegate stored for that event, or ignored
 * when none is stored.
 */
using System.Runtime.InteropServices;

namespace QuaneMex
{
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IIOConfigsEvents_SinkHelper : IIOConfigsEvents
    {
        public IIOConfigsEvents_CreateEventHandler m_CreateDelegate;

        public IIOConfigsEvents_DeleteEventHandler m_DeleteDelegate;

        /// <summary>
        /// Cookie of this helper's subscription, zero until it is set.
        /// </summary>
        public int m_dwCookie;

        public void Create(FRCIOConfig Item)
        {
            if (m_CreateDelegate != null)
            {
                m_CreateDelegate(Item);
                return;
            }
        }


        public void Delete(FRCIOConfig Item)
        {
            if (m_DeleteDelegate != null)
            {
                m_DeleteDelegate(Item);
                return;
            }
        }

        internal IIOConfigsEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_CreateDelegate = null;
            m_DeleteDelegate = null;
        }
    }
}
