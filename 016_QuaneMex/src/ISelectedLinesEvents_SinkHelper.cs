/*
 * Receives program line copy, cut and paste callbacks from the COM server, with cut and paste each
 * reported as separate begin and end calls. Each callback is forwarded to its delegate if that
 * delegate is set. The constructor leaves every delegate null and the cookie zero, so only the
 * delegates assigned afterwards decide which callbacks reach a handler; the rest return without
 * effect.
 */
using System.Runtime.InteropServices;

namespace QuaneMex
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class ISelectedLinesEvents_SinkHelper: ISelectedLinesEvents
	{
		public ISelectedLinesEvents_CopyEventHandler m_CopyDelegate;
		public ISelectedLinesEvents_BeginCutEventHandler m_BeginCutDelegate;
		public ISelectedLinesEvents_EndCutEventHandler m_EndCutDelegate;
		public ISelectedLinesEvents_BeginPasteEventHandler m_BeginPasteDelegate;
		public ISelectedLinesEvents_EndPasteEventHandler m_EndPasteDelegate;
		/// <summary>
		/// Zero until a subscription cookie is stored here.
		/// </summary>
		public int m_dwCookie;
		public void Copy()
		{
			if ((m_CopyDelegate != null))
			{
				m_CopyDelegate();
				return;
			}
		}
		public void BeginCut()
		{
			if ((m_BeginCutDelegate != null))
			{
				m_BeginCutDelegate();
				return;
			}
		}
		public void EndCut()
		{
			if ((m_EndCutDelegate != null))
			{
				m_EndCutDelegate();
				return;
			}
		}
		public void BeginPaste()
		{
			if ((m_BeginPasteDelegate != null))
			{
				m_BeginPasteDelegate();
				return;
			}
		}
		public void EndPaste()
		{
			if ((m_EndPasteDelegate != null))
			{
				m_EndPasteDelegate();
				return;
			}
		}

		internal ISelectedLinesEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_CopyDelegate = null;
			m_BeginCutDelegate = null;
			m_EndCutDelegate = null;
			m_BeginPasteDelegate = null;
			m_EndPasteDelegate = null;
		}
	}
} // QuaneMex
