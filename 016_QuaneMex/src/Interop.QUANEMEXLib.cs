/*
 * These classes relay events from the controller's COM objects to .NET delegates through the
 * standard connection-point mechanism. Each provider wraps an object that exposes
 * IConnectionPointContainer, looks up one connection point on the first subscription, and advises
 * a new sink helper for every handler added. A sink helper implements the controller's event
 * interface and forwards each call to whichever delegate it holds. Each provider keeps one list of
 * sinks and their cookies, shared by all of its events, so removal can unadvise the right sink.
 * The connection point is released only when the last sink in that list goes.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace QuaneMex
{
	/// <summary>
	/// Sink that the controller calls through the connection point. ClassInterface None means COM
	/// reaches it only through the event interface it implements. Providers create one per
	/// subscribed handler.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class IIndPositionEvents_SinkHelper : IIndPositionEvents
	{
		/// <summary>
		/// Handler to run when the controller raises Change. The provider sets it right after
		/// Advise, so it is null only if a null handler was subscribed.
		/// </summary>
		public IIndPositionEvents_ChangeEventHandler m_ChangeDelegate;
		/// <summary>
		/// Cookie returned by Advise. It stays 0 until the provider stores it, and the provider
		/// passes it back to Unadvise when this sink is removed.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Called by the controller. It forwards the index unchanged, and the null check turns the
		/// call into a no-op when no handler is set.
		/// </summary>
		public void Change(short Index)
		{
			if (m_ChangeDelegate != null)
			{
				m_ChangeDelegate(Index);
			}
		}

		/// <summary>
		/// Internal, so only providers in this assembly create sinks, and each starts with no
		/// cookie and no handler.
		/// </summary>
		internal IIndPositionEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ChangeDelegate = null;
		}
	}

	internal sealed partial class IIndPositionEvents_EventProvider : IIndPositionEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor and read only by Init to look up the connection point.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Active sinks, in the order they were added. It is null before the first add and again
		/// after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// A null value means not connected. The add methods check it to decide whether Init must
		/// run first.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Always runs under the caller's lock. It looks up the connection point for this
		/// provider's event interface by its fixed id, then starts an empty sink list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid uuid = new Guid(new byte[] {
				228,
				165,
				114,
				8,
				140,
				57,
				163,
				70,
				152,
				157,
				30,
				155,
				27,
				202,
				114,
				220
			});
			m_ConnectionPointContainer.FindConnectionPoint(ref uuid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Connects lazily, then advises a brand-new sink for each handler. Three handlers
		/// therefore mean three Advise calls, three cookies and three callbacks from the controller
		/// per event.
		/// </summary>
		public void add_Change(IIndPositionEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IIndPositionEvents_SinkHelper iIndPositionEvents_SinkHelper = new IIndPositionEvents_SinkHelper();
				int pdwCookie = 0;
				// Advise must come before the cookie is stored, because the cookie is only known
				// once Advise returns.
				m_ConnectionPoint.Advise(iIndPositionEvents_SinkHelper, out pdwCookie);
				iIndPositionEvents_SinkHelper.m_dwCookie = pdwCookie;
				// Combining a null field with the handler yields the handler itself, so the field
				// holds exactly the object that remove_Change later compares with Equals. A null
				// handler leaves the field null, and the remove search skips that sink.
				iIndPositionEvents_SinkHelper.m_ChangeDelegate = (IIndPositionEvents_ChangeEventHandler)Delegate.Combine(iIndPositionEvents_SinkHelper.m_ChangeDelegate, value);
				// The sink joins the list only after Advise succeeds, so every listed sink has a
				// valid cookie.
				m_aEventSinkHelpers.Add(iIndPositionEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Searches the sinks in order and removes the first one whose Change delegate equals the
		/// handler. If the same handler was added twice, the earlier sink goes first. It returns
		/// without change when the list is null or nothing matches.
		/// </summary>
		public void remove_Change(IIndPositionEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					// Captured before RemoveAt, so it still holds the pre-removal size when the
					// last-sink check runs.
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						IIndPositionEvents_SinkHelper iIndPositionEvents_SinkHelper;
						while (true)
						{
							iIndPositionEvents_SinkHelper = (IIndPositionEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iIndPositionEvents_SinkHelper.m_ChangeDelegate != null)
							{
								if (iIndPositionEvents_SinkHelper.m_ChangeDelegate.Equals(value))
								{
									break;
								}
							}
							// A checked increment, but num never passes count, so it cannot
							// overflow.
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						// Example: with three sinks and a match at index 1, the loop breaks with
						// num 1, sink 1 is removed and unadvised, and count 3 keeps the connection
						// open.
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iIndPositionEvents_SinkHelper.m_dwCookie);
						// A count of at most 1 means the removed sink was the only one. The
						// connection point is released and both fields are nulled, so the next add
						// runs Init again.
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// The cast throws if the wrapped object lacks IConnectionPointContainer. No connection is
		/// made until the first handler is added.
		/// </summary>
		public IIndPositionEvents_EventProvider(object RCWofConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWofConnectionPointContainer;
		}

		/// <summary>
		/// Runs the finalizer's cleanup now, then tells the GC to skip finalization so that cleanup
		/// does not run a second time.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Sink for an interface with two index-carrying events. Each instance gets only the delegate
	/// for the event whose add method created it, so the other callback on that sink does nothing.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class ISysPositionsEvents_SinkHelper : ISysPositionsEvents
	{
		/// <summary>
		/// Set only when add_Change creates this sink.
		/// </summary>
		public ISysPositionsEvents_ChangeEventHandler m_ChangeDelegate;
		/// <summary>
		/// Set only when add_CommentChange creates this sink.
		/// </summary>
		public ISysPositionsEvents_CommentChangeEventHandler m_CommentChangeDelegate;
		public int m_dwCookie;

		public void Change(int Id, short GroupNum)
		{
			if (m_ChangeDelegate != null)
			{
				m_ChangeDelegate(Id, GroupNum);
			}
		}

		/// <summary>
		/// The controller calls this on every advised sink, including ones created for Change. The
		/// null check drops it on those.
		/// </summary>
		public void CommentChange(int Id, short GroupNum)
		{
			if (m_CommentChangeDelegate != null)
			{
				m_CommentChangeDelegate(Id, GroupNum);
			}
		}

		internal ISysPositionsEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ChangeDelegate = null;
			m_CommentChangeDelegate = null;
		}
	}

	internal sealed partial class ISysPositionsEvents_EventProvider : ISysPositionsEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One list serves both Change and CommentChange subscriptions, and each sink is tagged
		/// only by which delegate field is non-null.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Same lazy lookup as the other providers, but against this interface's own id. It must
		/// run before any Advise.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid uuid = new Guid(new byte[] {
				231,
				124,
				245,
				148,
				27,
				56,
				209,
				17,
				182,
				254,
				0,
				192,
				79,
				185,
				231,
				107
			});
			m_ConnectionPointContainer.FindConnectionPoint(ref uuid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each Change handler gets its own advised sink, which is added to the list shared with
		/// CommentChange sinks.
		/// </summary>
		public void add_Change(ISysPositionsEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISysPositionsEvents_SinkHelper iSysPositionsEvents_SinkHelper = new ISysPositionsEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSysPositionsEvents_SinkHelper, out pdwCookie);
				iSysPositionsEvents_SinkHelper.m_dwCookie = pdwCookie;
				iSysPositionsEvents_SinkHelper.m_ChangeDelegate = (ISysPositionsEvents_ChangeEventHandler)Delegate.Combine(iSysPositionsEvents_SinkHelper.m_ChangeDelegate, value);
				m_aEventSinkHelpers.Add(iSysPositionsEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Compares only Change delegates, so sinks created for CommentChange are never matched
		/// here, even if they hold the same handler.
		/// </summary>
		public void remove_Change(ISysPositionsEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ISysPositionsEvents_SinkHelper iSysPositionsEvents_SinkHelper;
						while (true)
						{
							iSysPositionsEvents_SinkHelper = (ISysPositionsEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iSysPositionsEvents_SinkHelper.m_ChangeDelegate != null)
							{
								if (iSysPositionsEvents_SinkHelper.m_ChangeDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iSysPositionsEvents_SinkHelper.m_dwCookie);
						// Because the list is shared, the connection is released only when the
						// last sink of either event goes. For example, with one Change and one
						// CommentChange sink, removing the Change sink sees count 2 and keeps the
						// connection.
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors add_Change but fills the comment delegate, leaving the Change delegate null on
		/// this sink.
		/// </summary>
		public void add_CommentChange(ISysPositionsEvents_CommentChangeEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISysPositionsEvents_SinkHelper iSysPositionsEvents_SinkHelper = new ISysPositionsEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSysPositionsEvents_SinkHelper, out pdwCookie);
				iSysPositionsEvents_SinkHelper.m_dwCookie = pdwCookie;
				iSysPositionsEvents_SinkHelper.m_CommentChangeDelegate = (ISysPositionsEvents_CommentChangeEventHandler)Delegate.Combine(iSysPositionsEvents_SinkHelper.m_CommentChangeDelegate, value);
				m_aEventSinkHelpers.Add(iSysPositionsEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Finds the first sink whose comment delegate equals the handler. Change sinks are skipped
		/// because their comment delegate is null.
		/// </summary>
		public void remove_CommentChange(ISysPositionsEvents_CommentChangeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ISysPositionsEvents_SinkHelper iSysPositionsEvents_SinkHelper;
						while (true)
						{
							iSysPositionsEvents_SinkHelper = (ISysPositionsEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iSysPositionsEvents_SinkHelper.m_CommentChangeDelegate != null)
							{
								if (iSysPositionsEvents_SinkHelper.m_CommentChangeDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						// The sink is unadvised with the cookie saved when it was added.
						m_ConnectionPoint.Unadvise(iSysPositionsEvents_SinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only stores the container. Lookup and Advise wait until a handler is added.
		/// </summary>
		public ISysPositionsEvents_EventProvider(object RCWofConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWofConnectionPointContainer;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Like the positions sink, but its two events carry no index, so the handlers take no
	/// arguments.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class ISysGroupPositionEvents_SinkHelper : ISysGroupPositionEvents
	{
		public ISysGroupPositionEvents_ChangeEventHandler m_ChangeDelegate;
		public ISysGroupPositionEvents_CommentChangeEventHandler m_CommentChangeDelegate;
		public int m_dwCookie;

		/// <summary>
		/// Runs the Change handler if this sink was created by add_Change, and otherwise does
		/// nothing.
		/// </summary>
		public void Change()
		{
			if (m_ChangeDelegate != null)
			{
				m_ChangeDelegate();
			}
		}

		public void CommentChange()
		{
			if (m_CommentChangeDelegate != null)
			{
				m_CommentChangeDelegate();
			}
		}

		internal ISysGroupPositionEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ChangeDelegate = null;
			m_CommentChangeDelegate = null;
		}
	}

	internal sealed partial class ISysGroupPositionEvents_EventProvider : ISysGroupPositionEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Shared by Change and CommentChange sinks, so its count covers both events.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid uuid = new Guid(new byte[] {
				173,
				212,
				167,
				110,
				28,
				56,
				209,
				17,
				182,
				254,
				0,
				192,
				79,
				185,
				231,
				107
			});
			m_ConnectionPointContainer.FindConnectionPoint(ref uuid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Same pattern as the other add methods: connect on demand, advise a new sink, store its
		/// cookie, attach the handler, then record the sink.
		/// </summary>
		public void add_Change(ISysGroupPositionEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISysGroupPositionEvents_SinkHelper iSysGroupPositionEvents_SinkHelper = new ISysGroupPositionEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSysGroupPositionEvents_SinkHelper, out pdwCookie);
				iSysGroupPositionEvents_SinkHelper.m_dwCookie = pdwCookie;
				iSysGroupPositionEvents_SinkHelper.m_ChangeDelegate = (ISysGroupPositionEvents_ChangeEventHandler)Delegate.Combine(iSysGroupPositionEvents_SinkHelper.m_ChangeDelegate, value);
				m_aEventSinkHelpers.Add(iSysGroupPositionEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Matches only on the Change delegate and unadvises only that one sink.
		/// </summary>
		public void remove_Change(ISysGroupPositionEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ISysGroupPositionEvents_SinkHelper iSysGroupPositionEvents_SinkHelper;
						while (true)
						{
							iSysGroupPositionEvents_SinkHelper = (ISysGroupPositionEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iSysGroupPositionEvents_SinkHelper.m_ChangeDelegate != null)
							{
								if (iSysGroupPositionEvents_SinkHelper.m_ChangeDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iSysGroupPositionEvents_SinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// The new sink's Change delegate stays null, so controller Change calls on it are ignored.
		/// </summary>
		public void add_CommentChange(ISysGroupPositionEvents_CommentChangeEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISysGroupPositionEvents_SinkHelper iSysGroupPositionEvents_SinkHelper = new ISysGroupPositionEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSysGroupPositionEvents_SinkHelper, out pdwCookie);
				iSysGroupPositionEvents_SinkHelper.m_dwCookie = pdwCookie;
				iSysGroupPositionEvents_SinkHelper.m_CommentChangeDelegate = (ISysGroupPositionEvents_CommentChangeEventHandler)Delegate.Combine(iSysGroupPositionEvents_SinkHelper.m_CommentChangeDelegate, value);
				m_aEventSinkHelpers.Add(iSysGroupPositionEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes the earliest sink holding this comment handler.
		/// </summary>
		public void remove_CommentChange(ISysGroupPositionEvents_CommentChangeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ISysGroupPositionEvents_SinkHelper iSysGroupPositionEvents_SinkHelper;
						while (true)
						{
							iSysGroupPositionEvents_SinkHelper = (ISysGroupPositionEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iSysGroupPositionEvents_SinkHelper.m_CommentChangeDelegate != null)
							{
								if (iSysGroupPositionEvents_SinkHelper.m_CommentChangeDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iSysGroupPositionEvents_SinkHelper.m_dwCookie);
						// The connection is released only if this was the last sink of either
						// event.
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// The caller supplies the controller's COM wrapper, and the cast fixes its container
		/// interface for later lookups.
		/// </summary>
		public ISysGroupPositionEvents_EventProvider(object RCWofConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWofConnectionPointContainer;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Sink for the line events: CurChange has no argument, and the other four pass the affected
	/// line number through unchanged. Only one of the five delegates is ever set on a given
	/// instance.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class ITPLinesEvents_SinkHelper : ITPLinesEvents
	{
		public ITPLinesEvents_CurChangeEventHandler m_CurChangeDelegate;
		public ITPLinesEvents_CreateEventHandler m_CreateDelegate;
		public ITPLinesEvents_ChangeEventHandler m_ChangeDelegate;
		public ITPLinesEvents_DeleteEventHandler m_DeleteDelegate;
		public ITPLinesEvents_ReplaceEventHandler m_ReplaceDelegate;
		/// <summary>
		/// Cookie needed to unadvise this sink, whichever of the five events it serves.
		/// </summary>
		public int m_dwCookie;

		public void CurChange()
		{
			if (m_CurChangeDelegate != null)
			{
				m_CurChangeDelegate();
			}
		}

		/// <summary>
		/// Forwards the line number only when this sink was created by add_Create.
		/// </summary>
		public void Create(int Line)
		{
			if (m_CreateDelegate != null)
			{
				m_CreateDelegate(Line);
			}
		}

		public void Change(int Line)
		{
			if (m_ChangeDelegate != null)
			{
				m_ChangeDelegate(Line);
			}
		}

		public void Delete(int Line)
		{
			if (m_DeleteDelegate != null)
			{
				m_DeleteDelegate(Line);
			}
		}

		public void Replace(int Line)
		{
			if (m_ReplaceDelegate != null)
			{
				m_ReplaceDelegate(Line);
			}
		}

		/// <summary>
		/// Starts with all five delegates null, so every callback is a no-op until a provider sets
		/// one.
		/// </summary>
		internal ITPLinesEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_CurChangeDelegate = null;
			m_CreateDelegate = null;
			m_ChangeDelegate = null;
			m_DeleteDelegate = null;
			m_ReplaceDelegate = null;
		}
	}

	internal sealed partial class ITPLinesEvents_EventProvider : ITPLinesEvents_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One list for all five line events. The connection is dropped only when it empties.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
		private void Init()
		{
			IConnectionPoint pCP = null;
			Guid uuid = new Guid(new byte[] {
				113,
				136,
				159,
				45,
				218,
				220,
				208,
				17,
				160,
				131,
				0,
				160,
				36,
				54,
				207,
				126
			});
			m_ConnectionPointContainer.FindConnectionPoint(ref uuid, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Connects on first use, then advises a sink that answers only CurChange.
		/// </summary>
		public void add_CurChange(ITPLinesEvents_CurChangeEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper = new ITPLinesEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iTPLinesEvents_SinkHelper, out pdwCookie);
				iTPLinesEvents_SinkHelper.m_dwCookie = pdwCookie;
				iTPLinesEvents_SinkHelper.m_CurChangeDelegate = (ITPLinesEvents_CurChangeEventHandler)Delegate.Combine(iTPLinesEvents_SinkHelper.m_CurChangeDelegate, value);
				m_aEventSinkHelpers.Add(iTPLinesEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Searches by the CurChange delegate alone. Sinks for the other four events are skipped
		/// because that field is null on them.
		/// </summary>
		public void remove_CurChange(ITPLinesEvents_CurChangeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper;
						while (true)
						{
							iTPLinesEvents_SinkHelper = (ITPLinesEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iTPLinesEvents_SinkHelper.m_CurChangeDelegate != null)
							{
								if (iTPLinesEvents_SinkHelper.m_CurChangeDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iTPLinesEvents_SinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Advises a sink whose only active callback is Create.
		/// </summary>
		public void add_Create(ITPLinesEvents_CreateEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper = new ITPLinesEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iTPLinesEvents_SinkHelper, out pdwCookie);
				iTPLinesEvents_SinkHelper.m_dwCookie = pdwCookie;
				iTPLinesEvents_SinkHelper.m_CreateDelegate = (ITPLinesEvents_CreateEventHandler)Delegate.Combine(iTPLinesEvents_SinkHelper.m_CreateDelegate, value);
				m_aEventSinkHelpers.Add(iTPLinesEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes the first sink whose Create delegate equals the handler, and returns early if
		/// none does.
		/// </summary>
		public void remove_Create(ITPLinesEvents_CreateEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper;
						while (true)
						{
							iTPLinesEvents_SinkHelper = (ITPLinesEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iTPLinesEvents_SinkHelper.m_CreateDelegate != null)
							{
								if (iTPLinesEvents_SinkHelper.m_CreateDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iTPLinesEvents_SinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Advises a sink whose only active callback is Change.
		/// </summary>
		public void add_Change(ITPLinesEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper = new ITPLinesEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iTPLinesEvents_SinkHelper, out pdwCookie);
				iTPLinesEvents_SinkHelper.m_dwCookie = pdwCookie;
				iTPLinesEvents_SinkHelper.m_ChangeDelegate = (ITPLinesEvents_ChangeEventHandler)Delegate.Combine(iTPLinesEvents_SinkHelper.m_ChangeDelegate, value);
				m_aEventSinkHelpers.Add(iTPLinesEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Unadvises the first matching Change sink. Other events keep their own sinks.
		/// </summary>
		public void remove_Change(ITPLinesEvents_ChangeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper;
						while (true)
						{
							iTPLinesEvents_SinkHelper = (ITPLinesEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iTPLinesEvents_SinkHelper.m_ChangeDelegate != null)
							{
								if (iTPLinesEvents_SinkHelper.m_ChangeDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iTPLinesEvents_SinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Advises a sink whose only active callback is Delete.
		/// </summary>
		public void add_Delete(ITPLinesEvents_DeleteEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper = new ITPLinesEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iTPLinesEvents_SinkHelper, out pdwCookie);
				iTPLinesEvents_SinkHelper.m_dwCookie = pdwCookie;
				iTPLinesEvents_SinkHelper.m_DeleteDelegate = (ITPLinesEvents_DeleteEventHandler)Delegate.Combine(iTPLinesEvents_SinkHelper.m_DeleteDelegate, value);
				m_aEventSinkHelpers.Add(iTPLinesEvents_SinkHelper);
			}
		}

		/// <summary>
		/// A match removes that sink from the list before unadvising it.
		/// </summary>
		public void remove_Delete(ITPLinesEvents_DeleteEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper;
						while (true)
						{
							iTPLinesEvents_SinkHelper = (ITPLinesEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iTPLinesEvents_SinkHelper.m_DeleteDelegate != null)
							{
								if (iTPLinesEvents_SinkHelper.m_DeleteDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iTPLinesEvents_SinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Advises a sink whose only active callback is Replace.
		/// </summary>
		public void add_Replace(ITPLinesEvents_ReplaceEventHandler value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper = new ITPLinesEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iTPLinesEvents_SinkHelper, out pdwCookie);
				iTPLinesEvents_SinkHelper.m_dwCookie = pdwCookie;
				iTPLinesEvents_SinkHelper.m_ReplaceDelegate = (ITPLinesEvents_ReplaceEventHandler)Delegate.Combine(iTPLinesEvents_SinkHelper.m_ReplaceDelegate, value);
				m_aEventSinkHelpers.Add(iTPLinesEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Last of the five removers, with the same rule: the connection point is released only
		/// when this removal empties the shared list.
		/// </summary>
		public void remove_Replace(ITPLinesEvents_ReplaceEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (num < count)
					{
						ITPLinesEvents_SinkHelper iTPLinesEvents_SinkHelper;
						while (true)
						{
							iTPLinesEvents_SinkHelper = (ITPLinesEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (iTPLinesEvents_SinkHelper.m_ReplaceDelegate != null)
							{
								if (iTPLinesEvents_SinkHelper.m_ReplaceDelegate.Equals(value))
								{
									break;
								}
							}
							num = checked(num + 1);
							if (num >= count)
							{
								return;
							}
						}
						m_aEventSinkHelpers.RemoveAt(num);
						m_ConnectionPoint.Unadvise(iTPLinesEvents_SinkHelper.m_dwCookie);
						// Count is the pre-removal size, so 1 here means the list is now empty.
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Needs an object exposing IConnectionPointContainer. Nothing connects until a handler is
		/// added.
		/// </summary>
		public ITPLinesEvents_EventProvider(object RCWofConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWofConnectionPointContainer;
		}

		/// <summary>
		/// Runs the finalizer's cleanup directly and suppresses the later finalizer call.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Sink for the input/output configuration interface, which has a single argument-free Delete
	/// event.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class IIOConfigEvents_SinkHelper : IIOConfigEvents
	{
		public IIOConfigEvents_DeleteEventHandler m_DeleteDelegate;
		public int m_dwCookie;

		/// <summary>
		/// Called by the controller. It runs the handler if one is set.
		/// </summary>
		public void Delete()
		{
			if (m_DeleteDelegate != null)
			{
				m_DeleteDelegate();
			}
		}

		/// <summary>
		/// Starts with no cookie and no handler until a provider advises it.
		/// </summary>
		internal IIOConfigEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_DeleteDelegate = null;
		}
	}
}
