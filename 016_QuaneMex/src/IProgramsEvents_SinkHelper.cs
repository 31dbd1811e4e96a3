/*
 * Receives the program collection's callbacks from a COM connection point and forwards each to the
 * delegate stored for it, or drops it when that delegate is null. IProgramsEvents_EventProvider
 * fills one delegate per helper and records the Advise cookie.
 */
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class IProgramsEvents_SinkHelper : IProgramsEvents
	{
		public IProgramsEvents_CreateEventHandler m_CreateDelegate;
		public IProgramsEvents_DeleteEventHandler m_DeleteDelegate;
		public IProgramsEvents_AttrChangeEventHandler m_AttrChangeDelegate;
		public IProgramsEvents_SelectEventHandler m_SelectDelegate;
		public IProgramsEvents_RenameEventHandler m_RenameDelegate;
		public IProgramsEvents_SubTypeChangeEventHandler m_SubTypeChangeDelegate;
		public IProgramsEvents_RefreshEventHandler m_RefreshDelegate;
		public IProgramsEvents_RefreshVarsEventHandler m_RefreshVarsDelegate;
		public IProgramsEvents_SubTypeChange2EventHandler m_SubTypeChange2Delegate;
		public int m_dwCookie;

		public void Create(object Program)
		{
			if (m_CreateDelegate != null)
				m_CreateDelegate(Program);
		}

		public void Delete(object Program)
		{
			if (m_DeleteDelegate != null)
				m_DeleteDelegate(Program);
		}

		public void AttrChange(object Program, FREAttributeConstants Attr)
		{
			if (m_AttrChangeDelegate != null)
				m_AttrChangeDelegate(Program, Attr);
		}

		public void Select(object Program)
		{
			if (m_SelectDelegate != null)
				m_SelectDelegate(Program);
		}

		public void Rename(object Program)
		{
			if (m_RenameDelegate != null)
				m_RenameDelegate(Program);
		}

		public void SubTypeChange(object Program)
		{
			if (m_SubTypeChangeDelegate != null)
				m_SubTypeChangeDelegate(Program);
		}

		public void Refresh(object Program)
		{
			if (m_RefreshDelegate != null)
				m_RefreshDelegate(Program);
		}

		public void RefreshVars(object Program)
		{
			if (m_RefreshVarsDelegate != null)
				m_RefreshVarsDelegate(Program);
		}

		public void SubTypeChange2(object Program)
		{
			if (m_SubTypeChange2Delegate != null)
				m_SubTypeChange2Delegate(Program);
		}

		internal IProgramsEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_CreateDelegate = null;
			m_DeleteDelegate = null;
			m_AttrChangeDelegate = null;
			m_SelectDelegate = null;
			m_RenameDelegate = null;
			m_SubTypeChangeDelegate = null;
			m_RefreshDelegate = null;
			m_RefreshVarsDelegate = null;
			m_SubTypeChange2Delegate = null;
		}
	}
}
