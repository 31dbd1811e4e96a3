/*
 * A disposable scope marker that writes a trace line with its message when it is created and
 * another when it is disposed. A using block therefore brackets its work with "Starting." and
 * "Ending." lines.
 */
using BugReportingUtilityModules.ViewModel;
using NLog;
using System.Diagnostics;

namespace BugReportingUtilityModules.Model
{
	public class TraceWrapper : DisposeImplementation
	{
		#region Private Fields

		private const string traceWrapper = "TraceWrapper: ";
		private bool isDisposed;
		private string message;

		#endregion Private Fields

		#region Public Constructors

		public TraceWrapper(string message)
		{
			this.message = message;
			Trace.WriteLine(traceWrapper + message + " Starting.");
		}

		#endregion Public Constructors

		#region Public Methods

		protected override void Dispose(bool disposing)
		{
			// DisposeImplementation sets isDisposed first, so a second Dispose writes nothing. The
			// ending line is written only when disposing is true, while the base Dispose runs on
			// the first call either way.
			UtilityMethods.DisposeImplementation(disposing, ref isDisposed, () => Trace.WriteLine(traceWrapper + message + " Ending."), () => base.Dispose(disposing));
		}

		#endregion Public Methods
	}
}
