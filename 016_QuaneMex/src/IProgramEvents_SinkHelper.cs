/*
 * Receives program callbacks from a COM connection point: delete, attribute change, refresh and
 * variable refresh. Each is forwarded to the delegate stored for it, or dropped when that delegate
 * is null. Three callbacks carry no data, and AttrChange passes the attribute value through
 * unchanged. A provider fills one delegate per helper and records the Advise cookie, so each
 * helper serves one handler on one connection point.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace QuaneMex
{
	// Sink helper is a .Net object which implements the IDispatch interface.
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class IProgramEvents_SinkHelper : IProgramEvents
	{
		// Keep a delegate for each possible fired event.
		public IProgramEvents_DeleteEventHandler m_DeleteDelegate;
		public IProgramEvents_AttrChangeEventHandler m_AttrChangeDelegate;
		public IProgramEvents_RefreshEventHandler m_RefreshDelegate;
		public IProgramEvents_RefreshVarsEventHandler m_RefreshVarsDelegate;

		// Keep track of the connection point cookie, each sink helper can only be used for 1 implementor <-> connection point pairing
		public int m_dwCookie;

		// If the method is not defined on an implementor, the delegate won't be set on the helper and the event won't be forwarded.

		public void Delete()
		{
			if (m_DeleteDelegate != null)
				m_DeleteDelegate();
		}

		public void AttrChange(FREAttributeConstants Attr)
		{
			if (m_AttrChangeDelegate != null)
				m_AttrChangeDelegate(Attr);
		}

		public void Refresh()
		{
			if (m_RefreshDelegate != null)
				m_RefreshDelegate();
		}

		public void RefreshVars()
		{
			if (m_RefreshVarsDelegate != null)
				m_RefreshVarsDelegate();
		}

		internal IProgramEvents_SinkHelper()
		{
			// Starting with every delegate null makes an unfilled helper ignore all four
			// callbacks.
			m_dwCookie = 0;
			m_DeleteDelegate = null;
			m_AttrChangeDelegate = null;
			m_RefreshDelegate = null;
			m_RefreshVarsDelegate = null;
		}
	}

}
