/*
 * Turns .NET subscriptions for I/O configuration create and delete notifications into COM
 * connection-point subscriptions on the object passed to the constructor. The connection point is
 * looked up lazily on the first add. Every add then creates its own sink helper, advises it and
 * keeps it in a list together with its cookie. A remove searches that list for the first sink
 * holding an equal delegate and unadvises it; if that was the last entry, it releases the
 * connection point so the next add starts over with Init. All adds and removes lock on the
 * provider instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using System.Threading;
using System.Collections;

namespace QuaneMex
{
	internal sealed partial class IIOConfigsEvents_EventProvider: IIOConfigsEvents_Event, IDisposable
	{
		/// <summary>
		/// Cast from the constructor argument, so an object that does not implement
		/// IConnectionPointContainer makes the constructor throw InvalidCastException.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per subscription; null until the first add, and null again after
		/// the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Called only under the lock and only when m_ConnectionPoint is null; it fetches the
		/// connection point for the fixed interface ID below and starts an empty sink list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmp = null;
			Guid tmp0 = new Guid(new byte[] {
                        0xE1, 0x8, 0x14, 0x02, 0x79, 0xF8, 0xD0, 0x11, 0xA0, 0x93, 0x0, 0xA0, 0x24, 0x36, 0xCF, 0x7E            });
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp0, out tmp);
			this.m_ConnectionPoint = ((IConnectionPoint)(tmp));
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_Create(IIOConfigsEvents_CreateEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				IIOConfigsEvents_SinkHelper tmp = new IIOConfigsEvents_SinkHelper();
				int tmp0 = 0;
				// Unadvise needs the cookie returned here, so it is stored on the sink that owns
				// the subscription.
				m_ConnectionPoint.Advise(((object)(tmp)), out tmp0);
				tmp.m_dwCookie = tmp0;
				tmp.m_CreateDelegate = a;
				this.m_aEventSinkHelpers.Add(((object)(tmp)));
			}
			finally
			{
				if (lockTaken) Monitor.Exit(this);
			}
		}
		public void remove_Create(IIOConfigsEvents_CreateEventHandler a)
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
						IIOConfigsEvents_SinkHelper tmp0;
						while (true)
						{
							tmp0 = ((IIOConfigsEvents_SinkHelper)(m_aEventSinkHelpers[i]));
							// Delegate equality compares target and method, and only the first
							// equal sink is removed, so a handler added twice needs two removes.
							if (((tmp0.m_CreateDelegate != null)
										&& tmp0.m_CreateDelegate.Equals(a)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmp0.m_dwCookie);
								// tmp is the count read before RemoveAt, so a value of 1 means the
								// list is now empty and the connection point is released.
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
		public void add_Delete(IIOConfigsEvents_DeleteEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				IIOConfigsEvents_SinkHelper tmp = new IIOConfigsEvents_SinkHelper();
				int tmp0 = 0;
				m_ConnectionPoint.Advise(((object)(tmp)), out tmp0);
				tmp.m_dwCookie = tmp0;
				tmp.m_DeleteDelegate = a;
				this.m_aEventSinkHelpers.Add(((object)(tmp)));
			}
			finally
			{
				if (lockTaken) Monitor.Exit(this);
			}
		}
		public void remove_Delete(IIOConfigsEvents_DeleteEventHandler a)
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
						IIOConfigsEvents_SinkHelper tmp0;
						while (true)
						{
							tmp0 = ((IIOConfigsEvents_SinkHelper)(m_aEventSinkHelpers[i]));
							if (((tmp0.m_DeleteDelegate != null)
										&& tmp0.m_DeleteDelegate.Equals(a)))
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

		public IIOConfigsEvents_EventProvider(object a)
		{
			m_ConnectionPointContainer = ((IConnectionPointContainer)(a));
		}
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
} // QuaneMex
