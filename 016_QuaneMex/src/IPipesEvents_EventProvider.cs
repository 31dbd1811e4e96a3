/*
 * Connects .NET handlers for pipe register and unregister notifications to a COM connection point
 * on the object passed to the constructor. The first add finds the connection point through Init.
 * Each add then advises a new IPipesEvents_SinkHelper carrying only that handler and records it in
 * the sink list. Removing a handler unadvises the first sink holding an equal delegate, and
 * removing the final sink releases the connection point so a later add starts fresh. Every add and
 * remove runs under a lock on the provider itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using System.Threading;
using System.Collections;

namespace QuaneMex
{
	internal sealed partial class IPipesEvents_EventProvider: IPipesEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Called under the lock when no connection point is held; the fixed interface ID below
		/// picks the pipe events connection point.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmp = null;
			Guid tmp0 = new Guid(new byte[] {
                        0x92, 0xBC, 0x75, 0xB4, 0xF1, 0x3A, 0xD4, 0x11, 0x9F, 0x66, 0x0, 0x10, 0x5A, 0xE4, 0x28, 0xC3            });
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp0, out tmp);
			this.m_ConnectionPoint = ((IConnectionPoint)(tmp));
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_Register(IPipesEvents_RegisterEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				// Null both before the first add and after the last remove, so this check is what
				// re-creates the subscription after everything was removed.
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				IPipesEvents_SinkHelper tmp = new IPipesEvents_SinkHelper();
				int tmp0 = 0;
				m_ConnectionPoint.Advise(((object)(tmp)), out tmp0);
				tmp.m_dwCookie = tmp0;
				// Only the register delegate is set, so this sink ignores unregister callbacks.
				tmp.m_RegisterDelegate = a;
				this.m_aEventSinkHelpers.Add(((object)(tmp)));
			}
			finally
			{
				if (lockTaken) Monitor.Exit(this);
			}
		}
		public void remove_Register(IPipesEvents_RegisterEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				// A remove before any add, or after all handlers were removed, finds a null list
				// and does nothing.
				if ((this.m_aEventSinkHelpers != null))
				{
					int tmp = this.m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < tmp))
					{
						IPipesEvents_SinkHelper tmp0;
						while (true)
						{
							tmp0 = ((IPipesEvents_SinkHelper)(m_aEventSinkHelpers[i]));
							if (((tmp0.m_RegisterDelegate != null)
										&& tmp0.m_RegisterDelegate.Equals(a)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmp0.m_dwCookie);
								if ((tmp > 1))
								{
									break;
								}
								else
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							i = (i + 1);
							if ((i >= tmp))
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken) Monitor.Exit(this);
			}
		}
		public void add_Unregister(IPipesEvents_UnregisterEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				IPipesEvents_SinkHelper tmp = new IPipesEvents_SinkHelper();
				int tmp0 = 0;
				m_ConnectionPoint.Advise(((object)(tmp)), out tmp0);
				tmp.m_dwCookie = tmp0;
				tmp.m_UnregisterDelegate = a;
				this.m_aEventSinkHelpers.Add(((object)(tmp)));
			}
			finally
			{
				if (lockTaken) Monitor.Exit(this);
			}
		}
		public void remove_Unregister(IPipesEvents_UnregisterEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					int tmp = this.m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < tmp))
					{
						IPipesEvents_SinkHelper tmp0;
						while (true)
						{
							tmp0 = ((IPipesEvents_SinkHelper)(m_aEventSinkHelpers[i]));
							if (((tmp0.m_UnregisterDelegate != null)
										&& tmp0.m_UnregisterDelegate.Equals(a)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmp0.m_dwCookie);
								// Compared with the count read before RemoveAt, so 1 means the
								// list just became empty.
								if ((tmp > 1))
								{
									break;
								}
								else
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
							}
							i = (i + 1);
							if ((i >= tmp))
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken) Monitor.Exit(this);
			}
		}

		public IPipesEvents_EventProvider(object a)
		{
			m_ConnectionPointContainer = ((IConnectionPointContainer)(a));
		}
		/// <summary>
		/// Finalize does the cleanup, and suppressing finalization afterwards keeps the runtime
		/// from running it a second time.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}// QuaneMex
