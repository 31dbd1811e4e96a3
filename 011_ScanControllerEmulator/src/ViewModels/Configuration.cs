/*
 * Base for a configuration found as a data folder: Init stores the folder and caches its full path
 * and its name. Init writes the fields directly, so it raises no change notifications; later
 * assignments to Path or Name do, and only when the value differs.
 */
using System.IO;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    public abstract class Configuration : ViewModelBaseDispatcher
    {
        private DirectoryInfo directoryInfo = null;
        private string name = null;
        private string path = null;

        // Existing lens configurations are lens directories
        public virtual void Init(DirectoryInfo directoryInfo)
        {
            // Store the DirectoryInfo.
            this.directoryInfo = directoryInfo;
            // Cache the directory path.
            path = directoryInfo.FullName;
            // Cache the lens value, the directory name.
            name = directoryInfo.Name;
        }

        public string Path { get => path; set { if (path != value) { path = value; OnPropertyChanged(nameof(Path)); } } }
        public string Name { get => name; set { if (name != value) { name = value; OnPropertyChanged(nameof(Name)); } } }
    }
}
