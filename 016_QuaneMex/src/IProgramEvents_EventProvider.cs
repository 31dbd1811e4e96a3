/*
 * Maps .NET add and remove calls for four program events onto one COM connection point. The point
 * is looked up on the source object the first time a handler is added. Each add creates and
 * advises a sink helper holding just that handler, then records it in one list shared by all four
 * events. A remove scans that list for the first helper whose slot for the event holds an equal
 * delegate and unadvises it. When the list becomes empty, the point is released and both fields
 * return to null, so later adds look it up again.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace QuaneMex
{
	// Event wrapper class
	internal sealed partial class IProgramEvents_EventProvider : IProgramEvents_Event, IDisposable
	{
		#region IDisposable Members

		/// <summary>
		/// Calls the finalization cleanup directly, then tells the runtime not to run the finalizer
		/// as well.
		/// </summary>
		public void Dispose()
		{
			this.Finalize();
			GC.SuppressFinalize(this);
		}

		#endregion

		// fields
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Helpers for all four events in add order; null both before any add and after the last
		/// remove.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Held from the first add until the last helper is removed, and null otherwise.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		// initialization
		private void Init()
		{
			IConnectionPoint tmpConnectionPoint = null;
			// Interface id given to FindConnectionPoint to pick the outgoing interface helpers are
			// advised on.
			Guid tmpIID = new Guid(0x18254511, 0xdc4c, 0x11d0, 0xa0, 0x83, 0x00, 0xa0, 0x24, 0x36, 0xcf, 0x7e);
			// If the lookup throws, neither field is set, so the point stays null and a later add
			// retries Init.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
			m_ConnectionPoint = (IConnectionPoint)tmpConnectionPoint;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		 // Event Delete 

		public void add_Delete(IProgramEvents_DeleteEventHandler eventHandler)
		{
			// Locks the instance because every add and remove for any of the four events reads and
			// writes the same two fields.
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				// One helper per handler, so a handler added twice is advised twice and called
				// twice for each Delete.
				IProgramEvents_SinkHelper eventSinkHelper = new IProgramEvents_SinkHelper();
				int cookie;
				// The helper is stored only after Advise succeeds, so a failed advise leaves no
				// orphan entry in the list.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_DeleteDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Unadvises and drops the first helper whose Delete delegate equals the handler; a null
		/// list or no match leaves everything unchanged.
		/// </summary>
		public void remove_Delete(IProgramEvents_DeleteEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					// Read before RemoveAt, so a value of 1 below means the list is now empty.
					int count = m_aEventSinkHelpers.Count;
					IProgramEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IProgramEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Example: with a Delete helper at index 0 and a Refresh helper at index
						// 1, removing the Delete handler matches index 0, count is 2, and the
						// point stays advised for Refresh.
						if (helper.m_DeleteDelegate != null && (helper.m_DeleteDelegate.Equals(eventHandler) == true))
						{
							// if this is the last helper to remove, unadvise the connection point
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// Only when the last helper goes is the connection point released, and
							// the null fields send the next add back through Init.
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Ends after one match, so each duplicate subscription needs its own
							// remove.
							break;
						}
						index++;
					} 
				}
			}
		}

		 // Event AttrChange 

		public void add_AttrChange(IProgramEvents_AttrChangeEventHandler eventHandler)
		{
			// Same sequence as add_Delete, filling only the AttrChange slot so the helper forwards
			// just attribute changes.
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				IProgramEvents_SinkHelper eventSinkHelper = new IProgramEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_AttrChangeDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_AttrChange(IProgramEvents_AttrChangeEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					IProgramEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IProgramEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_AttrChangeDelegate != null && (helper.m_AttrChangeDelegate.Equals(eventHandler) == true))
						{
							// if this is the last helper to remove, unadvise the connection point
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
						index++;
					} 
				}
			}
		}

		 // Event Refresh 

		public void add_Refresh(IProgramEvents_RefreshEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				IProgramEvents_SinkHelper eventSinkHelper = new IProgramEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_RefreshDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_Refresh(IProgramEvents_RefreshEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					IProgramEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IProgramEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_RefreshDelegate != null && (helper.m_RefreshDelegate.Equals(eventHandler) == true))
						{
							// if this is the last helper to remove, unadvise the connection point
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
						index++;
					} 
				}
			}
		}

		 // Event RefreshVars 

		public void add_RefreshVars(IProgramEvents_RefreshVarsEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				IProgramEvents_SinkHelper eventSinkHelper = new IProgramEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_RefreshVarsDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_RefreshVars(IProgramEvents_RefreshVarsEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					IProgramEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IProgramEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_RefreshVarsDelegate != null && (helper.m_RefreshVarsDelegate.Equals(eventHandler) == true))
						{
							// if this is the last helper to remove, unadvise the connection point
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
						index++;
					} 
				}
			}
		}


		// constructor
		public IProgramEvents_EventProvider(System.Object objSource)
		{
			// Casting here makes a source that is not a connection point container fail at
			// construction, before any handler is added.
			m_ConnectionPointContainer = (IConnectionPointContainer)objSource;
		}



	}

}
