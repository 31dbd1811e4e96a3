using System.IO;

namespace BugReportingUtilityModules.Model
{
    /// <summary>
    /// A file the user attached to the report.
    /// </summary>
    public class ArticulatedFilePath : IArticulatedFilePath
    {
        public ArticulatedFilePath(string fullPath)
        {
            this.FullPath = fullPath;
            this.FileName = Path.GetFileName(fullPath);
        }

        public string FileName { get; private set; }

        public string FullPath { get; private set; }
    }
}
