/*
 * A static logging front end over a single TraceSource. Initialize creates the source at the given
 * levels and attaches a LogListener for a log folder, which gets its column header from GetHeader.
 * Each Trace method builds a _LogEntry with a fixed event type and EventID, sets its message and
 * calls Trace. Trace writes a "category, Class::Method(), message" line through the shared format
 * string. Initialize must run before AddListener, RemoveListener or Close, because these use
 * m_Source directly; trace calls made before then write nothing, since Trace skips a null source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace PriraTor.EVRARIACommon.Logs
{
	public static class Logger
	{
		/// <summary>
		/// Each value is cast to int and becomes the numeric trace event id, so Information is 0,
		/// AppStart 1 and so on. Inserting a member shifts the id of every member after it.
		/// </summary>
		public enum EventID
		{
			Information = 0,
			AppStart,
			AppStop,
			ObjectCreated,
			ObjectDisposed,
			EventPosted,
			EventReceived,
			LocalEventPosted,
			LocalEventReceived,
			FiredCallback,
			StateChange,
			DeviceComIncoming,
			DeviceComOutgoing,
			EnterMethod,
			ExitMethod,
			Pause,
			Abort,
			Resume,
			Exception,
			Alarm,
			ActionFailed,
            FileError,
            CommandExecution, 
            VerificationError,
            InProcess,
            Processed,
            JobStart,
            JobComplete,
        }

		private class _LogEntry
		{
			private class _LogFields
			{
				private static readonly string[] Fields = { "Category", "Method", "Message" };
				/// <summary>
				/// Widths are matched to Fields by index. The last field is never padded, so only
				/// the widths before it take effect: 10 for Category and 60 for Method.
				/// </summary>
				private static readonly int[] FieldSize = { 10, 60, 50, 5, 75, 75, 75, 10, 0 };
				public static string Header { get { return m_Header; } }
				public static string Format { get { return m_Format; } }

				private static string CreateHeader()
				{
					var sb = new StringBuilder();
					for (var i = 0; i < Fields.Length; i++)
					{
						sb.Append(string.Format(GetFormatString(i), Fields[i]));
					}

					return sb.ToString();
				}

				/// <summary>
				/// Every field except the last gets a left-aligned padded placeholder followed by
				/// ", ". For example, index 0 gives "{0,-10:G}, ", which turns "Category" into
				/// "Category  , ". The last field gets a bare "{0}".
				/// </summary>
				private static string GetFormatString(int index)
				{
					if (index < Fields.Length - 1)
					{
						return string.Format("{{0,-{0}:G}}, ", FieldSize[index]);
					}

					return string.Format("{{0}}");
				}

				/// <summary>
				/// Builds a single format with numbered slots, "{0,-10:G}, {1,-60:G}, {2}". These
				/// match the three arguments Trace passes: category, source and message.
				/// </summary>
				private static string CreateFormat()
				{
					var sb = new StringBuilder();
					for (var i = 0; i < Fields.Length - 1; i++)
					{
						sb.Append(string.Format("{{{0},-{1}:G}}, ", i, FieldSize[i]));
					}

					sb.Append(string.Format("{{{0}}}", (Fields.Length - 1)));
					return sb.ToString();
				}

				/// <summary>
				/// Static initializers run in textual order, so these two must stay below Fields
				/// and FieldSize, which CreateHeader and CreateFormat read.
				/// </summary>
				private static readonly string m_Header = CreateHeader();
				private static readonly string m_Format = CreateFormat();
			}

			private TraceSource Source { get; set; }
			public TraceEventType EventType { get; set; }
			public string Message { get; set; }
			public object LogSource { get; set; }
			public string MethodName { get; set; }
			public string DelegateInfo { get; set; }
			public EventID EventCode { get; set; }

			public static string GetHeader()
			{
				return _LogFields.Header;
			}

			public _LogEntry(TraceSource source, object sender, string methodName, TraceEventType eventType, EventID eventCode)
			{
				Source = source;
				EventCode = eventCode;
				EventType = eventType;
				LogSource = sender;
				MethodName = methodName;
			}

			/// <summary>
			/// The source column is "Method()" when there is no sender and
			/// "SenderTypeName::Method()" otherwise, using the runtime type's short name.
			/// </summary>
			public void Trace()
			{
				var eventType = EventTypeToString(EventType);
				string source = null;
				if (LogSource == null)
				{
					source = string.Format("{0}()", MethodName);
				}
				else
				{
					source = string.Format("{0}::{1}()", LogSource.GetType().Name, MethodName);
				}

				var message = string.Empty;
				if (!string.IsNullOrEmpty(message))
				{
					message = message + " " + Message;
				}
				else
				{
					message = Message;
				}

				if (Source != null)
				{
#pragma warning disable 612
					// EventCode becomes the trace id, and the source's listeners apply
					// _LogFields.Format to the category, source and message.
					Source.TraceEvent(EventType, (int)EventCode, _LogFields.Format, eventType, source, message);
#pragma warning restore 612
				}
			}

			/// <summary>
			/// Critical and Error both map to "ERROR". Verbose and any other type give an empty
			/// category column.
			/// </summary>
			private string EventTypeToString(TraceEventType type)
			{
				string eventType;
				switch (type)
				{
					case TraceEventType.Error:      // 2
					case TraceEventType.Critical:   // 1
						eventType = "ERROR";
						break;
					case TraceEventType.Warning:
						eventType = "WARNING";
						break;
					case TraceEventType.Information:
						eventType = "Information";
						break;
					default:
						eventType = string.Empty;
						break;
				}
				return eventType;
			}
		}

		/// <summary>
		/// Initialize sets this flag and Close clears it; reads go through m_LockObj.
		/// </summary>
		private static bool m_Initialized = false;
		private static object m_LockObj = new object();
		private static TraceSource m_Source;

		/// <summary>
		/// Each call creates a new TraceSource and listener and replaces m_Source. The folder
		/// reaches the listener as the init string "folderName=&lt;logFolder&gt;".
		/// </summary>
		public static void Initialize(string sourceName, SourceLevels levels, string logFolder)
		{
			lock (m_LockObj)
			{
				m_Source = new TraceSource(sourceName, levels);

				var listener = new LogListener(string.Format("folderName={0}", logFolder));
				// Lets the listener obtain the column header line from GetHeader.
				listener.ColumnHeaderFunc += GetHeader;
				AddListener(listener);

				m_Initialized = true;
			}
		}

		public static void Close()
		{
			lock (m_LockObj)
			{
				// Flushes first so that buffered entries reach the listeners before the source
				// closes.
				m_Source.Flush();
				m_Source.Close();
				m_Initialized = false;
			}
		}

		private static bool Initialized
		{
			get
			{
				lock (m_LockObj)
				{
					return m_Initialized;
				}
			}
		}

		/// <summary>
		/// Needs Initialize to have run, because m_Source stays null until then.
		/// </summary>
		public static void AddListener(TraceListener listener)
		{
			m_Source.Listeners.Add(listener);
		}

		/// <summary>
		/// Removes a listener by its Name.
		/// </summary>
		public static void RemoveListener(string name)
		{
			m_Source.Listeners.Remove(name);
		}

		public static void TraceInformation(object sender, string methodName, string message)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Information, EventID.Information);
			entry.Message = message;
			entry.Trace();
		}

		public static void TraceEvent(object sender, string methodName, TraceEventType eventType, EventID eventID, string message)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, eventType, eventID);
			entry.Message = message;
			entry.Trace();
		}

		public static void TraceEventPost(object sender, string methodName, string message)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Information, EventID.EventPosted);
			entry.Message = message;
			entry.Trace();
		}

		public static void TraceEventReceipt(object sender, string methodName, string message)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Information, EventID.EventReceived);
			entry.Message = message;
			entry.Trace();
		}

		/// <summary>
		/// Logged at Verbose with no message, so it appears only if the source levels include
		/// Verbose.
		/// </summary>
		public static void TraceFireCallback(object sender, string methodName)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Verbose, EventID.FiredCallback);
			entry.Trace();
		}

		public static void TraceComSend(object sender, string methodName, string portName, string data)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Information, EventID.DeviceComOutgoing);
			// For example, port "COM1" and data "X" give "COM1 <<< X"; incoming traffic uses ">>>"
			// instead.
			entry.Message = string.Format("{0} <<< {1}", portName, data);
			entry.Trace();
		}

		public static void TraceComReceive(object sender, string methodName, string portName, string data)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Information, EventID.DeviceComIncoming);
			entry.Message = string.Format("{0} >>> {1}", portName, data);
			entry.Trace();
		}

		public static void TraceError(object sender, string methodName, EventID eventID, string errorMsg)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Error, eventID);
			entry.Message = errorMsg;
			entry.Trace();
		}

		public static void TraceException(object sender, string methodName, Exception ex, string message)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Error, EventID.Exception);
			// For example, an InvalidOperationException with message "bad" and info "step 2" gives
			// "InvalidOperationException::bad Info: step 2".
			entry.Message = string.Format("{0}::{1} Info: {2}", ex.GetType().Name, ex.Message, message);
			entry.Trace();            
		}

		public static void TraceAlarm(object sender, string methodName, string alid, string supplementaryInfo)
		{
			var entry = new _LogEntry(m_Source, sender, methodName, TraceEventType.Error, EventID.Alarm);
			// Both alarm values go into one Error entry, e.g. "ALID:12 Supplementary Info:door
			// open".
			entry.Message = string.Format("ALID:{0} Supplementary Info:{1}", alid, supplementaryInfo);
			entry.Trace();
		}

		public static string GetHeader()
		{
			return _LogEntry.GetHeader();
		}
	}

	/// <summary>
	/// Adds DateTime to the base listener's output options, which requests a time for each entry on
	/// top of the options set by the base constructor.
	/// </summary>
	public class LogListener : CyclicLogTraceListener
	{
		public LogListener(string initializeData)
			: base(initializeData)
		{
			TraceOutputOptions |= TraceOptions.DateTime;
		}
	}
}
