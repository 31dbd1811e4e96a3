/*
 * Builds a directory row with class "d": a linked name with a trailing slash, the UTC write time,
 * a blank size and the type "Directory".
 */
using System.IO;

namespace ScanControllerEmulator.ViewModels
{
	public class HTMLRecordDirectory : HTMLRecord
	{
		protected override string ClassSignifierRecord => " class=\"d\"";
		public HTMLRecordDirectory(string fullPath) : base(fullPath)
		{
			DirectoryInfo newDirectory = new DirectoryInfo(fullPath);
			Name = new HTMLDatumLink(newDirectory.Name, true);
			LastModified = new HTMLDatumTime(newDirectory.LastWriteTimeUtc);
			Size = new HTMLDatumSize();
			Type = new HTMLDatumType("Directory");
		}
	}
}
