/*
 * Represents a process head that holds lens and laser group names. When GatherLensesAndLasers is
 * called with a loaded configuration, it fills its child lens and laser lists from those groups.
 * Each group is looked up by name, ignoring case. An inclusive group adds its listed items in list
 * order, while an exclusionary group adds every candidate it does not list. A missing group or
 * item throws at once. The selected indices raise change notifications but are not checked against
 * the child lists, and the absolute folder lies under the scan pack's Servos folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using SCEmuConfig.ViewModels.Configuration;

namespace SCEmuConfig.ViewModels
{
    [Serializable]
    public class ViewModelProcessHead : ViewModelNamedItem
    {
        #region Fields
        private int selectedLensIndex;
        private int selectedLaserIndex;
        private List<string> laserGroupNames;
        private List<string> lensGroupNames;
        /// <summary>
        /// Only the four-argument constructor creates the child lists; the parameterless one leaves
        /// them and both group name lists null unless they are assigned later.
        /// </summary>
        private BindingList<ViewModelLaser> childLasers;
        private BindingList<ViewModelLens> childLenses;
        #endregion

        #region Constructors

        public ViewModelProcessHead()
        {

        }

        /// <summary>
        /// Starts with empty group name lists, so gathering adds no children until names are
        /// supplied.
        /// </summary>
        public ViewModelProcessHead(string name, string processHeadFolderPath) : this(name, processHeadFolderPath, new List<string>(), new List<string>()) 
        {
        }

        public ViewModelProcessHead(string name, string processHeadFolderPath, List<string> lensGroupNames, List<string> laserGroupNames) : base(name, processHeadFolderPath)
        {
            // The caller's lists are kept by reference, so later changes the caller makes to them
            // show through here.
            this.laserGroupNames = laserGroupNames;
            this.lensGroupNames = lensGroupNames;
            childLenses = new BindingList<ViewModelLens>();
            childLasers = new BindingList<ViewModelLaser>();
        }
        #endregion

        #region Public methods
        public List<string> LaserGroupNames
        {
            get { return this.laserGroupNames; }
            set
            {
                if (this.laserGroupNames != value)
                {
                    this.laserGroupNames = value;
                    OnPropertyChanged("LaserGroupNames");
                }
            }
        }

        public List<string> LensGroupNames
        {
            get { return this.lensGroupNames; }
            set
            {
                if (this.lensGroupNames != value)
                {
                    this.lensGroupNames = value;
                    OnPropertyChanged("LensGroupNames");
                }
            }
        }

        public BindingList<ViewModelLens> ChildLenses
        {
            get { return childLenses; }
            set
            {
                if (childLenses != value)
                {
                    childLenses = value;
                    OnPropertyChanged("ChildLenses");
                }
            }
        }

        public BindingList<ViewModelLaser> ChildLasers
        {
            get { return childLasers; }
            set
            {
                if (childLasers != value)
                {
                    childLasers = value;
                    OnPropertyChanged("ChildLasers");
                }
            }
        }

        public int SelectedLensIndex
        {
            get { return selectedLensIndex; }
            set
            {
                if (selectedLensIndex != value)
                {
                    selectedLensIndex = value;
                    OnPropertyChanged("SelectedLensIndex");
                }
            }
        }

        public int SelectedLaserIndex
        {
            get { return selectedLaserIndex; }
            set
            {
                if (selectedLaserIndex != value)
                {
                    selectedLaserIndex = value;
                    OnPropertyChanged("SelectedLaserIndex");
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Appends to children and never clears it, so each call adds items again, and an item
        /// named by two groups appears twice. Example: with candidates A, B and C, an exclusionary
        /// group listing B adds A then C, and an inclusive group listing C then A adds C then A.
        /// </summary>
        private void GatherItems<T>(BindingList<T> children, ViewModelConfiguration.ItemType itemType, ViewModelConfiguration configurationLoaded, List<T> items, List<string> groupNames) where T : ViewModelNamedItem
        {
            foreach (var groupName in groupNames)
            {
                // When several groups match the name, the first one returned by GroupList is used.
                Group g = configurationLoaded.GroupList(itemType).Where(x => string.Compare(x.Name, groupName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();

                if (g == null) //No isError test here - we wanna explode here immediately.
                {
                    throw new Exception(string.Format("ProcessHead {0} couldn't find {1}Group: {2} - please remedy this before shipping!", Name, itemType, groupName));
                }

                if (g.IsExclusionary == true)
                {
                    foreach (var viewModelT in items)
                    {
                        // A candidate is left out if the group lists either its PrimaryKey or its
                        // Name, ignoring case.
                        if (!g.ItemNames.Any(n => string.Compare(n, viewModelT.PrimaryKey, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(n, viewModelT.Name, StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            children.Add(viewModelT);
                        }
                    }
                }
                else
                {
                    // This method assumes that the folder paths of ViewModels in children is the names of the folders in "Lenses" or "Lasers."  
                    // This should be a very good assumption - we don't expect to change this full path without changing multiple dependent items including these XML files, which our copy process doesn't currently allow
                    foreach (var itemName in g.ItemNames)
                    {
                        // Inclusive groups match on PrimaryKey only: for a lens that is its folder
                        // path, and for a laser its name. The first match in candidate order is
                        // taken.
                        T item = items.Where(x => string.Compare(x.PrimaryKey, itemName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
                        if (item == null) //No isError test here - we wanna explode here immediately.
                        {
                            throw new Exception(string.Format("ProcessHead {0} couldn't find item: {1} in {2}Group: {3} - please remedy this before shipping!", Name, itemName, itemType, groupName));
                        }

                        children.Add(item);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Lens candidates come from the configuration's Lenses list, laser candidates from the
        /// caller's list. Lenses are gathered first, so a failing lens group throws before any
        /// laser is added.
        /// </summary>
        public void GatherLensesAndLasers(ViewModelConfiguration configurationLoaded, List<ViewModelLaser> lasers)
        {
            GatherItems<ViewModelLens>(ChildLenses, ViewModelConfiguration.ItemType.Lenses, configurationLoaded, configurationLoaded.Lenses, lensGroupNames);
            GatherItems<ViewModelLaser>(ChildLasers, ViewModelConfiguration.ItemType.Lasers, configurationLoaded, lasers, laserGroupNames);
        }


        #region Overrides
        public override string AbsoluteFolderPath
        {
            // Resolved under the Servos folder of ViewModelConfigure.ScanPackDefaultFolder on
            // every read.
            get { return System.IO.Path.Combine(ViewModelConfigure.ScanPackDefaultFolder, "Servos", FolderPath); }
        }

        public override string DisplayFolderPath
        {
            get { return this.FolderPath; }
        }
        #endregion
    }
}
