using BugReportingUtilityModules.Model;

namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// An attached file as shown in the attachment list of the report views.
    /// </summary>
    public class ViewModelArticulatedFilePath : ViewModelBase, IArticulatedFilePath
    {
        private readonly ArticulatedFilePath articulatedFilePath;

        public ViewModelArticulatedFilePath(ArticulatedFilePath articulatedFilePath)
        {
            this.articulatedFilePath = articulatedFilePath;
        }

        public string FileName => this.articulatedFilePath.FileName;

        public string FullPath => this.articulatedFilePath.FullPath;
    }
}
