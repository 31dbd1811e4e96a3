/*
 * Event data that records whether an archive was produced; the value is fixed at construction.
 */
using System;

namespace BugReportingUtilityModules.Events
{
	public class EventArgsArchiveGenerated : EventArgs
	{
		public bool ArchiveGenerated { get; private set; }

		public EventArgsArchiveGenerated(bool archiveGenerated)
		{
			ArchiveGenerated = archiveGenerated;
		}
	}
}
