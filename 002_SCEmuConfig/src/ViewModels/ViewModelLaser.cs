/*
 * Represents a laser whose folder path is stored as given and used unchanged as its absolute path.
 * Its display path is cut down to the text after the last backslash.
 */
using System;
using System.Xml.Serialization;


namespace SCEmuConfig.ViewModels
{
    public class ViewModelLaser : ViewModelNamedItem
    {
        #region Fields
        private string displayFolderPath;
        #endregion
        #region Constructors
        /// <summary>
        /// Needed to deserialize
        /// </summary>
        public ViewModelLaser()
        {

        }

        public ViewModelLaser(string name, string laserFolderPath) : base(name, laserFolderPath)
        {
            // For "C:\Packs\Lasers\Blue" the last backslash is at index 15, so the display path
            // starts at 16 and is "Blue". A path with no backslash, or one ending in a backslash,
            // gets an empty display path.
            int directoryNameBeforeLaserNameIndex = this.FolderPath.LastIndexOf("\\");
            int displayPathStartIndex = directoryNameBeforeLaserNameIndex + 1;
            this.displayFolderPath = (directoryNameBeforeLaserNameIndex >= 0 && displayPathStartIndex < laserFolderPath.Length) ? laserFolderPath.Substring(displayPathStartIndex) : string.Empty;
        }
        #endregion

        public override string AbsoluteFolderPath
        {
            get { return this.FolderPath; }
        }

        public override string DisplayFolderPath
        {
            get { return this.displayFolderPath; }
        }
    }
}
