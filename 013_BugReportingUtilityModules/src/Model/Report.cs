/*
 * Mutable data holder for one bug report. It holds the text fields, customer and platform details,
 * attachments, an optional exception, and the file names that track where the report was saved.
 * Only two of the setters do any work.
 */
using BugReportingUtilityModules.EventArgsObjects;
using BugReportingUtilityModules.Exceptions;
using BugReportingUtilityModules.Extensions;
using BugReportingUtilitySharedClasses.JSONDataContracts.Responses;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;

namespace BugReportingUtilityModules.Model
{
	public class Report
	{

		#region Private Fields

		private string observedBehavior;
		private string stepsToReproduce;

		#endregion Private Fields

		#region Public Constructors

		/// <summary>
		/// The attachment collection is created here and its setter is private, so callers add to
		/// this one instance. Because the collection is observable, bound views see every change.
		/// </summary>
		public Report(FileOperations fileOperations)
		{
			FileOperations = fileOperations;
			Attachments = new ObservableCollection<ArticulatedFilePath>();
		}

		#endregion Public Constructors

		#region Public Properties

		public FileOperations FileOperations { get; private set; }
		public bool IsSaved { get; set; }
		public bool IsSent { get; set; }
		public string HyperlinkDisplayName { get; set; }
		public string Product { get; set; }
		public string Component { get; set; }
		public string Summary { get; set; }
		public string Version { get; set; }
		public string Description { get; set; }
		public string ObservedBehavior
		{
			get => observedBehavior;
			// The stored text is the result of LimitLineLength(80), so reading the property back
			// can differ from the value that was assigned. StepsToReproduce below follows the same
			// rule.
			set => observedBehavior = value.LimitLineLength(80);
		}

		public string StepsToReproduce
		{
			get => stepsToReproduce;
			set => stepsToReproduce = value.LimitLineLength(80);
		}

		public string CustomerName { get; set; }
		public string CustomerEmail { get; set; }
		public string CustomerCompany { get; set; }
		public string Op_sys { get; set; }
		public string Platform { get; set; }
		public int Priority { get; set; }
		public string Severity { get; set; }
		public string Alias { get; set; }

		public ObservableCollection<ArticulatedFilePath> Attachments { get; private set; }

		/// <summary>
		/// Typed as the base Exception, so a ProvidedException, which overrides Message and
		/// ToString, can be stored here as well.
		/// </summary>
		public Exception ProvidedException { get; set; }

		public string ReportFileName { get; set; }
		public string GeneratedReportFileName { get; set; }
		public string FileNameToWhichTheReportMayHaveBeenMoved { get; set; }
		public string SystemInfo { get; set; }
		#endregion Public Properties
	}
}
