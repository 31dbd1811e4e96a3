using System;

namespace BugReportingUtilityModules.Model
{
	/// <summary>
	/// Used when another assembly throws an exception so we can display the exception in the BugReportGenerator form.
	/// </summary>
	public class ProvidedException : Exception
	{
		private string messageOverride;

		private string stringOverride;

		public ProvidedException(string messageOverride, string stringOverride)
		{
			this.messageOverride = messageOverride != null ? messageOverride : string.Empty;
			this.stringOverride = stringOverride != null ? stringOverride : string.Empty;
		}
		public override string Message
		{
			get
			{
				return messageOverride;
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return messageOverride + "\r\n" + stringOverride;
		}
	}
}
