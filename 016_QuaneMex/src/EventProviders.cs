/*
 * Finalize of the event providers, which each provider's Dispose calls: under the provider's lock
 * it unadvises every sink helper still advised and releases the connection point, so the next add
 * starts over through Init.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace QuaneMex
{
    internal static class EventProviders
    {
        internal static void Release<T>(object provider, ref IConnectionPoint connectionPoint, ArrayList sinkHelpers, Func<T, int> cookie)
        {
            lock (provider)
            {
                if (connectionPoint == null)
                    return;
                foreach (T sinkHelper in sinkHelpers)
                    connectionPoint.Unadvise(cookie(sinkHelper));
                Marshal.ReleaseComObject(connectionPoint);
                connectionPoint = null;
            }
        }
    }

    internal sealed partial class IIOConfigEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IIOConfigEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IIOConfigsEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IIOConfigsEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IIOSignalEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IIOSignalEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IIOSignalsEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IIOSignalsEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IIOTypesEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IIOTypesEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IIndPositionEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IIndPositionEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IKARELProgramEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IKARELProgramEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IPipeEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IPipeEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IPipesEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IPipesEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IProgramEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IProgramEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IProgramsEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IProgramsEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IRobManProxyEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IRobManProxyEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ISelectedLinesEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ISelectedLinesEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ISysGroupPositionEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ISysGroupPositionEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ISysPositionEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ISysPositionEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ISysPositionsEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ISysPositionsEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ITPLabelsEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ITPLabelsEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ITPLinesEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ITPLinesEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ITPPositionsEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ITPPositionsEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class ITasksEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (ITasksEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IUserIOTypeEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IUserIOTypeEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IVarEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IVarEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

    internal sealed partial class IVarsEvents_EventProvider
    {
        public void Finalize()
        {
            EventProviders.Release(this, ref m_ConnectionPoint, m_aEventSinkHelpers, (IVarsEvents_SinkHelper s) => s.m_dwCookie);
        }
    }

}
