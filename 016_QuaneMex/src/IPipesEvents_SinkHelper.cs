/*
 * Forwards pipe register and unregister callbacks from the COM server to whichever delegate the
 * provider set on this instance, ignoring callbacks whose delegate is null.
 */
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IPipesEvents_SinkHelper: IPipesEvents
	{
		public IPipesEvents_RegisterEventHandler m_RegisterDelegate;
		public IPipesEvents_UnregisterEventHandler m_UnregisterDelegate;
		/// <summary>
		/// Cookie returned by Advise, which the provider passes to Unadvise to drop this sink.
		/// </summary>
		public int m_dwCookie;
		public void Register(FRCPipe a)
		{
			if ((m_RegisterDelegate != null))
			{
				m_RegisterDelegate(a);
				return;
			}
		}
		public void Unregister(FRCPipe a)
		{
			if ((m_UnregisterDelegate != null))
			{
				m_UnregisterDelegate(a);
				return;
			}
		}

		internal IPipesEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_RegisterDelegate = null;
			m_UnregisterDelegate = null;
		}
	}
} // QuaneMex
