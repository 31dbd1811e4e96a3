/*
 * Forwards the task status change callback from a COM connection point to one delegate, passing
 * the status value through and dropping the call when no delegate is set. The cookie field records
 * the Advise cookie for this helper's single pairing.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace QuaneMex
{
	// Sink helper is a .Net object which implements the IDispatch interface.
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class ITaskEvents_SinkHelper : ITaskEvents
	{
		// Keep a delegate for each possible fired event.
		public ITaskEvents_ChangeEventHandler m_ChangeDelegate;

		// Keep track of the connection point cookie, each sink helper can only be used for 1 implementor <-> connection point pairing
		public int m_dwCookie;

		// If the method is not defined on an implementor, the delegate won't be set on the helper and the event won't be forwarded.

		public void Change(FREStatusTypeConstants status)
		{
			if (m_ChangeDelegate != null)
				m_ChangeDelegate(status);
		}

		internal ITaskEvents_SinkHelper()
		{
			// A null delegate makes the helper ignore Change until one is assigned.
			m_dwCookie = 0;
			m_ChangeDelegate = null;
		}
	}

}
