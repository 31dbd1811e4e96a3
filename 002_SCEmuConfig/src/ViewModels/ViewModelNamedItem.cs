/*
 * Base for configurable items that carry a name and a folder path and raise property-change
 * notifications when either changes. Subclasses decide how the folder path maps to an absolute
 * folder and a display path, and they may replace the name-based PrimaryKey. IsConfiguredItem
 * compares the files directly inside that absolute folder with files of the same name in a machine
 * folder. It reports whether this item matches what is installed there.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Utilities;
using System.IO;

namespace SCEmuConfig.ViewModels
{
    [Serializable]
    public abstract class ViewModelNamedItem : ViewModelBaseControlBased
    {
        #region Fields

        private string name;
        private string folderPath;

        #endregion
        #region Properties
        public abstract string AbsoluteFolderPath { get; }
        public abstract string DisplayFolderPath { get; }

        #endregion
        #region Constructors
        /// <summary>
        /// Leaves name and folder path null until they are set through the properties.
        /// </summary>
        public ViewModelNamedItem()
        {
        }

        public ViewModelNamedItem(string name, string folderPath)
        {
            this.name = name;
            this.folderPath = folderPath;
        }

        #endregion
        #region Public Methods
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        public string FolderPath
        {
            get { return folderPath; }
            set
            {
                if (folderPath != value)
                {
                    folderPath = value;
                    OnPropertyChanged("FolderPath");
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public bool IsAvailable
        {
            // Uses an ordinal comparison, so only the exact text "Not Available" marks an item
            // unavailable. Other casing, or a null name, counts as available.
            get { return String.CompareOrdinal(name, "Not Available") != 0; }
        }

        /// <summary>
        /// Returns true only when the absolute folder holds at least one file and every top-level
        /// file in it passes CompareFiles against the same-named file in pathToMachineFiles. An
        /// empty folder returns false, extra files in the machine folder are ignored, and a missing
        /// folder makes EnumerateFiles throw.
        /// </summary>
        public bool IsConfiguredItem(string pathToMachineFiles)
        {
            //MachineFiles (the machine's installation) holds all possible files, not "what they were" from a given configuration.
            //For this method to return true, the MachineFiles must contain this ViewModelNamedItem's folderPath's contents identically.
            bool containsAtleastOneFile = false;
            DirectoryInfo di = new DirectoryInfo(AbsoluteFolderPath);
            foreach (var fileInFolder in di.EnumerateFiles())
            {
                containsAtleastOneFile = true;
                string pathToCompare = Path.Combine(pathToMachineFiles, fileInFolder.Name);
                if (fileInFolder.FullName.CompareFiles(pathToCompare) == false)
                {
                    // Resetting the flag ensures that a mismatch after earlier matching files
                    // still yields false.
                    containsAtleastOneFile = false;
                    break; //once you find one null compare, outta here - "fully enclosing directory" assumption can be broken...dont waste cycles.
                }
            }

            return containsAtleastOneFile;
        }

        /// <summary>
        /// Key used to match items against group item names; ViewModelLens overrides it with its
        /// folder path.
        /// </summary>
        public virtual string PrimaryKey
        {
            get { return name; }
        }
        #endregion


    }
}
