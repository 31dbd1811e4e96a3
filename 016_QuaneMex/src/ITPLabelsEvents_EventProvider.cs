/*
 * Lets .NET code add and remove handlers for label create, change and delete events. It does this
 * by advising sink helpers on one COM connection point found lazily on the source object. Each add
 * advises a new helper carrying that handler alone, and all helpers go into one shared list. A
 * remove unadvises the first helper whose delegate for that event matches. When the list empties,
 * the point is released and both fields are reset to null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace QuaneMex
{
	// Event wrapper class
	internal sealed partial class ITPLabelsEvents_EventProvider : ITPLabelsEvents_Event, IDisposable
	{
		#region IDisposable Members

		/// <summary>
		/// Performs the finalization cleanup now and keeps the finalizer from running it a second
		/// time.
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
		/// Shared by all three events; null until the first add and after the last helper goes.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		// initialization
		private void Init()
		{
			IConnectionPoint tmpConnectionPoint = null;
			// Interface id handed to FindConnectionPoint to select which outgoing interface the
			// helpers are advised on.
			Guid tmpIID = new Guid(0x90e827a1, 0xdcdb, 0x11d0, 0xa0, 0x83, 0x00, 0xa0, 0x24, 0x36, 0xcf, 0x7e);
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
			m_ConnectionPoint = (IConnectionPoint)tmpConnectionPoint;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		 // Event Create 

		public void add_Create(ITPLabelsEvents_CreateEventHandler eventHandler)
		{
			lock(this)
			{
				// Init runs only when no point is held, so the lookup happens once per span of
				// subscriptions, not once per add.
				if (m_ConnectionPoint == null)
					Init();
				// Only the Create slot is set, so this helper forwards nothing for Change or
				// Delete.
				ITPLabelsEvents_SinkHelper eventSinkHelper = new ITPLabelsEvents_SinkHelper();
				int cookie;
				// The returned cookie is the only handle Unadvise accepts for this helper, so it
				// is kept on the helper itself.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_CreateDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Finds the first helper whose Create delegate equals the handler, unadvises it and drops
		/// it; nothing happens when the list is null or nothing matches.
		/// </summary>
		public void remove_Create(ITPLabelsEvents_CreateEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					// Taken before RemoveAt, so 1 means this was the only helper left.
					int count = m_aEventSinkHelpers.Count;
					ITPLabelsEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (ITPLabelsEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Helpers added for Change or Delete have a null Create slot and are
						// skipped here.
						if (helper.m_CreateDelegate != null && (helper.m_CreateDelegate.Equals(eventHandler) == true))
						{
							// if this is the last helper to remove, unadvise the connection point
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// Example: helpers for Create and Delete give count 2, so the point
							// stays advised for Delete; removing that last one later sees count 1
							// and releases it.
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// One match per call, so duplicate subscriptions are removed one at a
							// time.
							break;
						}
						index++;
					} 
				}
			}
		}

		 // Event Change 

		public void add_Change(ITPLabelsEvents_ChangeEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				ITPLabelsEvents_SinkHelper eventSinkHelper = new ITPLabelsEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ChangeDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_Change(ITPLabelsEvents_ChangeEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					ITPLabelsEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (ITPLabelsEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_ChangeDelegate != null && (helper.m_ChangeDelegate.Equals(eventHandler) == true))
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

		 // Event Delete 

		public void add_Delete(ITPLabelsEvents_DeleteEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				ITPLabelsEvents_SinkHelper eventSinkHelper = new ITPLabelsEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_DeleteDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_Delete(ITPLabelsEvents_DeleteEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					ITPLabelsEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (ITPLabelsEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_DeleteDelegate != null && (helper.m_DeleteDelegate.Equals(eventHandler) == true))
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
		public ITPLabelsEvents_EventProvider(System.Object objSource)
		{
			// Only casts the source; an object that is not a connection point container makes the
			// constructor throw.
			m_ConnectionPointContainer = (IConnectionPointContainer)objSource;
		}



	}

}
