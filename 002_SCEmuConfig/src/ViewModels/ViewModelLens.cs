/*
 * Represents a lens identified by a folder name under the scan pack's Lenses folder, with optional
 * field-of-view text appended to its shown name. The folder path also serves as the primary key.
 * The single-argument constructor therefore gives a placeholder lens the fixed
 * UnavailableLensPrimaryKey as both its folder and its key. Changes to the field of view raise
 * property-change notifications.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace SCEmuConfig.ViewModels
{
    [Serializable]
    public class ViewModelLens : ViewModelNamedItem
    {
        #region Fields
        /// <summary>
        /// Stored as the folder path of a lens built with only a name, so that lens's PrimaryKey
        /// returns this text.
        /// </summary>
        public const string UnavailableLensPrimaryKey = "PrivateKeyForTheUnavailableLens";
        private string fieldOfView;
        #endregion

        #region Constructors

        public ViewModelLens()
        { 
        }

        public ViewModelLens(string name) : base(name, UnavailableLensPrimaryKey)
        {
        }

        public ViewModelLens(string name, string lensFolder) : this(name, lensFolder, string.Empty)
        {

        }

        public ViewModelLens(string name, string lensFolder, string fieldOfView) : base(name, lensFolder)
        {
            this.fieldOfView = fieldOfView;
        }

        #endregion

        #region Properties
        public string FieldOfView
        {
            get { return this.fieldOfView; }
            set
            {
                if (fieldOfView != value)
                {
                    fieldOfView = value;
                    OnPropertyChanged("FieldOfView");
                }
            }
        }

        /// <summary>
        /// Returns the same text as ToString.
        /// </summary>
        public string NameAndFieldOfView
        {
            get { return ToString(); }
        }
        #endregion


        #region public ovveride methods
        /// <summary>
        /// For name "Wide" and field of view "90" this returns "Wide (90)". With an empty or null
        /// field of view only the base name comes back.
        /// </summary>
        public override string ToString()
        {
            string toStringValue = base.ToString();
            if (String.IsNullOrEmpty(FieldOfView))
            {
                return toStringValue;
            }
            else
            {
                return toStringValue + " (" + FieldOfView + ")";
            }
        }
        #endregion

        #region Overrides
        public override string AbsoluteFolderPath
        {
            // Resolved against ViewModelConfigure.ScanPackDefaultFolder on every read. FolderPath
            // is combined as a name within Lenses; a rooted FolderPath would make Path.Combine
            // drop the earlier parts.
            get { return Path.Combine(ViewModelConfigure.ScanPackDefaultFolder, "Lenses", FolderPath); }
        }

        /// <summary>
        /// Replaces the base class's name-based key with the folder path, which
        /// ViewModelProcessHead.GatherItems matches against group item names.
        /// </summary>
        public override string PrimaryKey
        {
            get
            {
                return this.FolderPath;
            }
        }

        public override string DisplayFolderPath
        {
            get { return this.FolderPath; }
        }
        #endregion


    }
}
