/*
 * Receives label create, change and delete callbacks from a COM connection point and passes each
 * label to the delegate stored for that event, dropping the call when that delegate is null. The
 * event provider creates one helper per handler, fills a single delegate and stores the cookie
 * Advise returned so it can unadvise later.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace QuaneMex
{
	// Sink helper is a .Net object which implements the IDispatch interface.
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class ITPLabelsEvents_SinkHelper : ITPLabelsEvents
	{
		// Keep a delegate for each possible fired event.
		public ITPLabelsEvents_CreateEventHandler m_CreateDelegate;
		public ITPLabelsEvents_ChangeEventHandler m_ChangeDelegate;
		public ITPLabelsEvents_DeleteEventHandler m_DeleteDelegate;

		// Keep track of the connection point cookie, each sink helper can only be used for 1 implementor <-> connection point pairing
		public int m_dwCookie;

		// If the method is not defined on an implementor, the delegate won't be set on the helper and the event won't be forwarded.

		public void Create(FRCTPLabel pLabel)
		{
			if (m_CreateDelegate != null)
				m_CreateDelegate(pLabel);
		}

		public void Change(FRCTPLabel pLabel)
		{
			if (m_ChangeDelegate != null)
				m_ChangeDelegate(pLabel);
		}

		public void Delete(FRCTPLabel pLabel)
		{
			if (m_DeleteDelegate != null)
				m_DeleteDelegate(pLabel);
		}

		internal ITPLabelsEvents_SinkHelper()
		{
			// A zero cookie and null delegates make a helper that forwards nothing until the
			// provider fills them in.
			m_dwCookie = 0;
			m_CreateDelegate = null;
			m_ChangeDelegate = null;
			m_DeleteDelegate = null;
		}
	}

}
