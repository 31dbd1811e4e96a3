/*
 * Lets .NET handlers subscribe to the robot controller's COM event interface through a single
 * connection point. The first add looks that point up on the source object. Every add then advises
 * a new sink helper holding one delegate and keeps it in a list. All four event pairs share that
 * list and that point under a lock on the instance. Removing the last helper unadvises and
 * releases the point and clears both fields, so a later add starts again from the lookup.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace QuaneMex
{
	// Event wrapper class
	internal sealed partial class IRobManProxyEvents_EventProvider : IRobManProxyEvents_Event, IDisposable
	{
		#region IDisposable Members

		/// <summary>
		/// Runs the finalization cleanup at once, then suppresses the finalizer so that cleanup is
		/// not repeated at collection.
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
		/// Holds one sink helper per successful add, whatever the event, in the order added; it is
		/// null before the first add and again after the last removal.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not looked up yet or already released, and this is the test every add uses to
		/// decide whether to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		// initialization
		private void Init()
		{
			IConnectionPoint tmpConnectionPoint = null;
			// Passed to FindConnectionPoint as the id of the outgoing interface whose connection
			// point is wanted.
			Guid tmpIID = new Guid(0x53d6e5d3, 0xf5e2, 0x11d3, 0x9f, 0x35, 0x00, 0x50, 0x04, 0x09, 0xff, 0x06);
			// A failed lookup throws here, before either field is assigned, so m_ConnectionPoint
			// stays null and the next add tries Init again.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
			m_ConnectionPoint = (IConnectionPoint)tmpConnectionPoint;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		 // Event TerminateRobot 

		public void add_TerminateRobot(IRobManProxyEvents_TerminateRobotEventHandler eventHandler)
		{
			// The instance lock serialises every add and remove on this provider, because they all
			// share the same list and connection point.
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				// A new helper per handler, each with its own advise, so adding the same handler
				// twice advises twice and the handler runs twice per event.
				IRobManProxyEvents_SinkHelper eventSinkHelper = new IRobManProxyEvents_SinkHelper();
				int cookie;
				// Advise runs before the helper is stored, so if it throws the list is left
				// unchanged.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_TerminateRobotDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Removes only the first helper whose TerminateRobot delegate equals the handler; a
		/// handler added twice needs two removes, and an unknown handler or empty provider is
		/// ignored.
		/// </summary>
		public void remove_TerminateRobot(IRobManProxyEvents_TerminateRobotEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					// Count is read before removal, so a value of 1 below means the list held only
					// this helper and is now empty.
					int count = m_aEventSinkHelpers.Count;
					IRobManProxyEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IRobManProxyEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Delegate equality compares target and method, so a separately built
						// delegate for the same method on the same object still matches.
						if (helper.m_TerminateRobotDelegate != null && (helper.m_TerminateRobotDelegate.Equals(eventHandler) == true))
						{
							// if this is the last helper to remove, unadvise the connection point
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// Example: with one Connect helper and this one, count is 2 and the
							// point stays advised for Connect; with this one alone, count is 1 and
							// the point is released.
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Leaving the loop here also avoids reading the shortened list with
							// indexes that no longer match count.
							break;
						}
						index++;
					} 
				}
			}
		}

		 // Event Connect 

		public void add_Connect(IRobManProxyEvents_ConnectEventHandler eventHandler)
		{
			// Same steps as add_TerminateRobot, but only the new helper's Connect slot is filled.
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				IRobManProxyEvents_SinkHelper eventSinkHelper = new IRobManProxyEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ConnectDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_Connect(IRobManProxyEvents_ConnectEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					IRobManProxyEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IRobManProxyEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_ConnectDelegate != null && (helper.m_ConnectDelegate.Equals(eventHandler) == true))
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

		 // Event Disconnect 

		public void add_Disconnect(IRobManProxyEvents_DisconnectEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				IRobManProxyEvents_SinkHelper eventSinkHelper = new IRobManProxyEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_DisconnectDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_Disconnect(IRobManProxyEvents_DisconnectEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					IRobManProxyEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IRobManProxyEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_DisconnectDelegate != null && (helper.m_DisconnectDelegate.Equals(eventHandler) == true))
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

		 // Event Error 

		public void add_Error(IRobManProxyEvents_ErrorEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null)
					Init();
				IRobManProxyEvents_SinkHelper eventSinkHelper = new IRobManProxyEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ErrorDelegate = eventHandler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		public void remove_Error(IRobManProxyEvents_ErrorEventHandler eventHandler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers!=null)
				{
					int index = 0;
					int count = m_aEventSinkHelpers.Count;
					IRobManProxyEvents_SinkHelper helper;

					while(index < count)
					{
						helper = (IRobManProxyEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_ErrorDelegate != null && (helper.m_ErrorDelegate.Equals(eventHandler) == true))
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
		public IRobManProxyEvents_EventProvider(System.Object objSource)
		{
			// The cast throws unless the source implements IConnectionPointContainer; nothing is
			// advised until the first add.
			m_ConnectionPointContainer = (IConnectionPointContainer)objSource;
		}



	}

}
