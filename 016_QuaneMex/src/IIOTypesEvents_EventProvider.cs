/*
 * Maps .NET subscriptions for I/O type create, delete and refresh notifications onto a COM
 * connection point of the object given to the constructor. Each add locks the provider and runs
 * Init if no connection point is held. It then advises a fresh IIOTypesEvents_SinkHelper with only
 * the matching delegate set and appends it to the sink list. Each remove unadvises and drops the
 * first sink whose delegate equals the given one. Removing the last sink releases the connection
 * point and clears the list, so the next add repeats Init.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using System.Threading;
using System.Collections;

namespace QuaneMex
{
	internal sealed partial class IIOTypesEvents_EventProvider: IIOTypesEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point by the fixed interface ID below and creates the sink list,
		/// so both fields become non-null together.
		/// </summary>
		private void Init()
		{
			IConnectionPoint tmp = null;
			Guid tmp0 = new Guid(new byte[] {
                        0x71, 0x3D, 0x3F, 0xB2, 0x6A, 0xF8, 0xD0, 0x11, 0xA0, 0x93, 0x0, 0xA0, 0x24, 0x36, 0xCF, 0x7E            });
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp0, out tmp);
			this.m_ConnectionPoint = ((IConnectionPoint)(tmp));
			m_aEventSinkHelpers = new ArrayList();
		}

		public void add_Create(IIOTypesEvents_CreateEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				// The lockTaken overload lets the finally block release the monitor only if it was
				// actually acquired.
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				IIOTypesEvents_SinkHelper tmp = new IIOTypesEvents_SinkHelper();
				int tmp0 = 0;
				// Advise runs before the delegate is assigned; a callback arriving in between
				// finds a null delegate, and the sink ignores it.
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
		public void remove_Create(IIOTypesEvents_CreateEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null))
				{
					// Count is read once, and the loop stops after the first match or after
					// checking every entry, so an unknown handler leaves everything unchanged.
					int tmp = this.m_aEventSinkHelpers.Count;
					int i = 0;
					if ((0 < tmp))
					{
						IIOTypesEvents_SinkHelper tmp0;
						while (true)
						{
							tmp0 = ((IIOTypesEvents_SinkHelper)(m_aEventSinkHelpers[i]));
							if (((tmp0.m_CreateDelegate != null)
										&& tmp0.m_CreateDelegate.Equals(a)))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(tmp0.m_dwCookie);
								if ((tmp > 1))
								{
									break;
								}
								else
								{
									// With the last subscriber gone, the COM reference is released
									// and both fields are nulled, returning the provider to its
									// state before the first add.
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
		public void add_Delete(IIOTypesEvents_DeleteEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				IIOTypesEvents_SinkHelper tmp = new IIOTypesEvents_SinkHelper();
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
		public void remove_Delete(IIOTypesEvents_DeleteEventHandler a)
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
						IIOTypesEvents_SinkHelper tmp0;
						while (true)
						{
							tmp0 = ((IIOTypesEvents_SinkHelper)(m_aEventSinkHelpers[i]));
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
		public void add_Refresh(IIOTypesEvents_RefreshEventHandler a)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null))
				{
					this.Init();
				}
				IIOTypesEvents_SinkHelper tmp = new IIOTypesEvents_SinkHelper();
				int tmp0 = 0;
				m_ConnectionPoint.Advise(((object)(tmp)), out tmp0);
				tmp.m_dwCookie = tmp0;
				tmp.m_RefreshDelegate = a;
				this.m_aEventSinkHelpers.Add(((object)(tmp)));
			}
			finally
			{
				if (lockTaken) Monitor.Exit(this);
			}
		}
		public void remove_Refresh(IIOTypesEvents_RefreshEventHandler a)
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
						IIOTypesEvents_SinkHelper tmp0;
						while (true)
						{
							tmp0 = ((IIOTypesEvents_SinkHelper)(m_aEventSinkHelpers[i]));
							// Example: adding Refresh handlers A then B gives a list of two.
							// Removing B finds it at index 1 and unadvises its cookie; since the
							// prior count 2 is above 1, the connection point stays open for A.
							if (((tmp0.m_RefreshDelegate != null)
										&& tmp0.m_RefreshDelegate.Equals(a)))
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

		public IIOTypesEvents_EventProvider(object a)
		{
			m_ConnectionPointContainer = ((IConnectionPointContainer)(a));
		}
		/// <summary>
		/// Runs the Finalize cleanup directly, then GC.SuppressFinalize keeps the runtime from
		/// finalizing this object again.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
} // QuaneMex
