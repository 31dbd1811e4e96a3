/*
 * Represents a named robot transform item. Its absolute folder is always the fixed Robot subfolder
 * of a hard-coded default data folder, and its display path reuses the inherited FolderPath.
 */
using Utilities;
using System.IO;

namespace SCEmuConfig.ViewModels
{
    public class ViewModelRobotTransform : ViewModelNamedItem
    {
        public ViewModelRobotTransform(string name) : base(name, string.Empty) { }

        public override string AbsoluteFolderPath
        {
            get
            {
                // The Robot folder of the default ScanPack folder.
                return Path.Combine(ViewModelConfigure.ScanPackDefaultFolder, "Robot");
            }
        }

        public override string DisplayFolderPath { get { return FolderPath; } }

    }   // end of class ViewModelRobotTransform

}   // end of namespace SCEmuConfig.ViewModels
