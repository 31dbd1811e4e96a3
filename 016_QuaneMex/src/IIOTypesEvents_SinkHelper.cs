/*
 * Receives IIOTypesEvents callbacks from the COM server and forwards each one to its matching
 * delegate, doing nothing when that delegate is unset. Each instance also carries the cookie of
 * one subscription.
 */
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IIOTypesEvents_SinkHelper: IIOTypesEvents
	{
		public IIOTypesEvents_CreateEventHandler m_CreateDelegate;
		public IIOTypesEvents_DeleteEventHandler m_DeleteDelegate;
		public IIOTypesEvents_RefreshEventHandler m_RefreshDelegate;
		/// <summary>
		/// Zero until the provider stores the cookie returned by Advise.
		/// </summary>
		public int m_dwCookie;
		public void Create(FRCUserIOType a)
		{
			if ((m_CreateDelegate != null))
			{
				m_CreateDelegate(a);
				return;
			}
		}
		public void Delete(FRCUserIOType a)
		{
			if ((m_DeleteDelegate != null))
			{
				m_DeleteDelegate(a);
				return;
			}
		}
		public void Refresh()
		{
			if ((m_RefreshDelegate != null))
			{
				m_RefreshDelegate();
				return;
			}
		}

		internal IIOTypesEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_CreateDelegate = null;
			m_DeleteDelegate = null;
			m_RefreshDelegate = null;
		}
	}
} // QuaneMex
