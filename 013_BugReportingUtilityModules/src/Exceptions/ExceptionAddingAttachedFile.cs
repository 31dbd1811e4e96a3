/*
 * Exception raised when adding an attached file fails. Every constructor chains to the
 * message-and-inner form, which defaults to an empty message and a null inner exception.
 */
using BugReportingUtilityModules.Model;
using BugReportingUtilityModules.ViewModel;
using NLog;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BugReportingUtilityModules.Exceptions
{
	public class ExceptionAddingAttachedFile : Exception
	{
		#region Public Constructors

		public ExceptionAddingAttachedFile() : this(string.Empty)
		{
		}

		public ExceptionAddingAttachedFile(string message) : this(message, null)
		{
		}

		public ExceptionAddingAttachedFile(string message, Exception inner) : base(message, inner)
		{
		}

		#endregion Public Constructors
	}
}
