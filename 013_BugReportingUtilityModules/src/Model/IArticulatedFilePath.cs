/*
 * Read-only pair made of a file's name and its full path.
 */
namespace BugReportingUtilityModules.Model
{
	public interface IArticulatedFilePath
	{
		string FileName { get; }

		string FullPath { get; }
	}
}
