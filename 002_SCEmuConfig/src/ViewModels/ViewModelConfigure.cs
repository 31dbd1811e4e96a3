/*
 * View model for an emulator configuration screen. It reads a list of process heads from a
 * selectable-configurations XML file and scans the ScanPack folders for lens and laser folders.
 * The user picks a process head, lens and laser, and the files of each chosen folder are copied
 * into the emulator's home folder. Initialize must run first: it loads the XML, fills
 * ProcessHeads, lets each head gather its lenses and lasers, then restores the selection saved for
 * this machine. The Selected* setters keep the bound lists, each head's remembered indices and the
 * status text in step, and ConfigureEmulator applies the selection and then cycles the scan
 * controller connection.
 */
using SCEmuConfig.Events;
using SCEmuConfig.Interfaces;
using SCEmuConfig.Resources;
using SCEmuConfig.ViewModels.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Utilities;
using static SCEmuConfig.Extensions;

namespace SCEmuConfig.ViewModels
{
    public class ViewModelConfigure
        : ViewModelBaseControlBased
    {
        /// <summary>
        /// Set to true only when LoadCurrentConfigurationDescriptions restores a saved selection;
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool isConfiguredFromCurrentConfiguration;
        private string machineName;
        private bool isFunctionAuthorizedConfigureEmulator;
        private bool configurationInProgress;
        /// <summary>
        /// True while Lenses and Lasers are being refilled. The SelectedLens and SelectedLaser
        /// setters check it so that the Clear/Add churn does not overwrite the process head's
        /// remembered lens and laser indices.
        /// </summary>
        private bool rebuildingLensAnsLasersLists;
        private IScanControllersUserControl scanControllers;
        private IEmulatorConfigurationLogger logger;
        private string configurationStatus;
        /// <summary>
        /// Every laser folder found under the default Lasers folder; each process head receives
        /// this list in BuildLensesAndLasers.
        /// </summary>
        List<ViewModelLaser> loadedLasers;
        /// <summary>
        /// Display strings of the items last applied. They come from the saved
        /// CurrentConfiguration.xml or from the UI actions run after a successful copy.
        /// </summary>
        private string currentConfigurationProcessHead;
        private string currentConfigurationLens;
        private string currentConfigurationLaser;
        /// <summary>
        /// Deserialized selectable configuration; Initialize copies its ProcessHeads into the bound
        /// list and hands it to each head when gathering lenses and lasers.
        /// </summary>
        private ViewModelConfiguration configurationLoaded;
        /// <summary>
        /// These binding lists are created once in the constructor and then refilled in place by
        /// Update, so controls bound to them keep the same instances.
        /// </summary>
        private BindingList<ViewModelProcessHead> processHeads;
        private BindingList<ViewModelLens> lenses;
        private BindingList<ViewModelLaser> lasers;
        private ViewModelProcessHead selectedProcessHead;
        private ViewModelLens selectedLens;
        private ViewModelLaser selectedLaser;
        private ViewModelRobotTransform selectedRobotTransform;
        /// <summary>
        /// Items last written to the emulator. SetConfigurationStatus compares them by reference
        /// with the selected items to decide IsConfigured.
        /// </summary>
        private ViewModelProcessHead configuredProcessHead;
        private ViewModelLens configuredLens;
        private ViewModelLaser configuredLaser;
        private bool isConfigured;
        private bool isConfiguring;
        private bool isButtonConfigureEnabled;
        private bool isButtonExitEnabled;
        /// <summary>
        /// Composite format strings; BuildConfigurationStatus passes the selected item as argument
        /// {0}.
        /// </summary>
        private string processHeadFormat;
        private string lensFormat;
        private string laserFormat;
        /// <summary>
        /// Text TranslateConfigurationViaModel returns when no item matches the emulator folder.
        /// </summary>
        private string configurationNotFound;
        /// <summary>
        /// Reconnect timing: up to 7 Connect calls, 5000 ms before the first and 1000 ms between
        /// failed ones, so at most 5000 + 6 × 1000 = 11000 ms of sleeping plus the time spent in
        /// Connect.
        /// </summary>
        private const int MAX_CONFIGURE_EMULATOR_CONNECTION_ATTEMPTS = 7;
        private const int CONFIGURE_EMULATOR_REESTABLISH_CONNECTION_BEFORE_FIRST_ATTEMPT_DELAY_MS = 5 * 1000;
        private const int CONFIGURE_EMULATOR_REESTABLISH_CONNECTION_INTER_ATTEMPT_DELAY_MS = 1 * 1000;
        public const string midPowerMarkerServoFolderName = "12mm6220";

        /// <summary>
        /// Raised at the end of every SetConfigurationStatus call, even when the text has not
        /// changed.
        /// </summary>
        public event EventHandler<EventArgsConfigurationStatusChanged> ConfigurationStatusChanged;
        /// <summary>
        /// Raised by the SelectedProcessHead setter with a null head argument, and by
        /// LoadCurrentConfigurationDescriptions with the restored head.
        /// </summary>
        public event EventHandler<EventArgsSelectedProcessHeadChanged> SelectedProcessHeadChanged;
        /// <summary>
        /// Raised with true when ConfigureEmulator starts copying and with false in its finally
        /// block.
        /// </summary>
        public event EventHandler<EventArgsUseWaitCursor> UseWaitCursor;
        public event EventHandler<EventArgsConfigurationErrorOccurred> ConfigurationErrorOccurred;
        /// <summary>
        /// Names of files that failed to copy during the current ConfigureEmulator run; it is
        /// cleared at the start of each run and read by ConstructConfigureEmulatorErrorText.
        /// </summary>
        private List<string> emulatorConfigurationFileFailureBucket;
        /// <summary>
        /// Appended to the computer name in the constructor to form machineName, which is used for
        /// the per-machine folder and for scan controller calls.
        /// </summary>
        public const string LocalExtension = ".local."; 
        public const string SignatureFileName = @"Signature.txt";
        public const string StoredConfigurationFilename = @"CurrentConfiguration.xml";
        // Rooted at the common application data folder (C:\ProgramData on Windows), joined with the
        // system's separator, so that the folders are the same ones under Mono.
        public static readonly string ScanPackFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZALMETO", "ScanPack") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Root of the Lasers, Lenses and Servos folder trees scanned by BuildItemsAtPath; it ends
        /// in a separator, so plain concatenation works.
        /// </summary>
        public static readonly string ScanPackDefaultFolder = ScanPackFolder + "Default" + Path.DirectorySeparatorChar;
        public const string ScanPackLasersSubFolder = "Lasers";
        public const string ScanPackLensesSubFolder = "Lenses";
        public const string ScanPackServosSubFolder = "Servos";
        public const string ScanPackRobotSubFolder = "Robot";
        /// <summary>
        /// Folder holding SelectableConfigurations.xml; Initialize creates it when missing. Unlike
        /// the other roots it has no trailing separator and is joined with Path.Combine.
        /// </summary>
        private static readonly string ConfigurationsSelectableFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZALMETO", "EVRARIAScan");
        private const string ConfigurationsSelectableFile = @"SelectableConfigurations.xml";
        /// <summary>
        /// A subfolder is taken as a laser, lens or process head exactly when it directly contains
        /// the matching one of these three files.
        /// </summary>
        private const string LaserSpecificationsFileName = @"LaserSpecifications.xml";
        private const string LensSpecificationsFileName = @"Calibration_1.xml";
        private const string ProcessHeadSpecificationsFileName = @"ServoParams.xml";
        public static string SelectedProcessHeadFieldName = "SelectedProcessHead";
        public static string SelectedLensFieldName = "SelectedLens";
        public static string SelectedLaserFieldName = "SelectedLaser";
        /// <summary>
        /// Folder that selected items are copied into. It ends with a separator because
        /// ConfigureEmulator appends file names with +.
        /// </summary>
        public static readonly string EmulatorDestinationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZALMETO", "ScanControllerEmulator", "home", "laser") + Path.DirectorySeparatorChar;

        /// <summary>
        /// Returns the position of selectedItem by reference equality. It returns 0 when either
        /// argument is null and items.Count when the item is absent; for example, an item missing
        /// from a 3-element list gives 3.
        /// </summary>
        private int FindSelectedItemIndex<T>(T selectedItem, BindingList<T> items)
            where T : class
        {
            var index = 0;

            if (selectedItem != null && items != null)
            {
                foreach (var item in items)
                {
                    if (item == selectedItem)
                    {
                        return index;
                    }

                    index++;
                }
            }

            return index;
        }

        /// <summary>
        /// Returns the last path segment, for example "...\Lenses\F254" becomes "F254". It returns
        /// the whole path when it has no separator or ends with one.
        /// </summary>
        string TranslatedItemName(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                return folderPath;
            }

            // The variable name aside, this is the index of the last directory separator.
            var squareBracketIndex = folderPath.LastIndexOf(Path.DirectorySeparatorChar);

            if (squareBracketIndex < 0
                ||
                squareBracketIndex + 1 >= folderPath.Length)
            {
                return folderPath;
            }

            return folderPath.Substring(squareBracketIndex + 1);
        }

        /// <summary>
        /// Turns the last path segment into a display name: the first '_' fragment, then the
        /// remaining fragments in parentheses joined by spaces. For example "Alpha_20W_Pulsed"
        /// becomes "Alpha (20W Pulsed)", and a segment with no '_' is returned unchanged.
        /// </summary>
        string TranslatedLaserName(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                return folderPath;
            }

            var squareBracketIndex = folderPath.LastIndexOf(Path.DirectorySeparatorChar);
            var innerPath = squareBracketIndex >= 0 && squareBracketIndex + 1 < folderPath.Length ? folderPath.Substring(squareBracketIndex + 1) : folderPath; 
            var fragments = innerPath.Split('_');

            var fragmentCount = fragments.Count();
            var translated = new StringBuilder();

            // String.Split always returns at least one element, so this branch always runs for a
            // non-empty path.
            if (fragmentCount > 0)
            {
                translated.Append(fragments[0]);
            }

            if (fragmentCount > 1)
            {
                translated.Append(" (");
                var firstSeparator = true;

                for (var i = 1; i < fragmentCount; ++i)
                {
                    if (firstSeparator == false)
                    {
                        translated.Append(" ");
                    }

                    translated.Append(fragments[i]);
                    firstSeparator = false;
                }

                translated.Append(")");
            }

            return translated.ToString();
        }

        /// <summary>
        /// Depth-first search. A directory that directly contains characteristicFileName becomes
        /// one item (display name from translationFunc, full path as folder) and is not searched
        /// further; any other directory is searched recursively. Directory.EnumerateDirectories
        /// throws when folderPath does not exist, so a missing root propagates to the caller.
        /// </summary>
        void BuildItemsAtPath<T>(List<T> sink,
                            string folderPath,
                            string characteristicFileName,
                            Func<string, string, T> instantiationFunc,
                            Func<string, string> translationFunc)
            where T : ViewModelNamedItem
        {
            foreach (var laserFolderPath in Directory.EnumerateDirectories(folderPath))
            {
                var specificationFilePath = Path.Combine(laserFolderPath, characteristicFileName);
                var specificationFile = new FileInfo(specificationFilePath);

                if (specificationFile.Exists)
                {
                    sink.Add(instantiationFunc(
                                translationFunc(laserFolderPath),
                                laserFolderPath)
                             );
                }
                else
                {
                    BuildItemsAtPath(sink, laserFolderPath, characteristicFileName, instantiationFunc, translationFunc);
                }
            }
        }

        /// <summary>
        /// Must run after ProcessHeads is filled. Each head chooses its own lenses and lasers from
        /// configurationLoaded and the shared loadedLasers list, and those become the ChildLenses
        /// and ChildLasers copied into the bound lists later.
        /// </summary>
        private void BuildLensesAndLasers()
        {
            loadedLasers = new List<ViewModelLaser>();
            BuildItemsAtPath(loadedLasers,
                                Path.Combine(ScanPackDefaultFolder, ScanPackLasersSubFolder),
                                LaserSpecificationsFileName,
                                (n, f) => { return new ViewModelLaser(n, f); },
                                laserName => { return TranslatedLaserName(laserName); }
                            );

            foreach (var processHead in this.ProcessHeads)
            {
                processHead.GatherLensesAndLasers(configurationLoaded, loadedLasers);
            }
        }

        /// <summary>
        /// Returns the first item whose IsConfiguredItem accepts the emulator path, or null when
        /// none does or the list is empty.
        /// </summary>
        T FetchCurrentConfiguration<T>(List<T> items, string emulatorConfigurationPath)
            where T : ViewModelNamedItem
        {
            T foundItem = null;

            foreach (var item in items)
            {
                if (item.IsConfiguredItem(emulatorConfigurationPath))
                {
                    foundItem = item;
                    break;
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Builds a display string for whichever item is currently in the emulator folder. The
        /// translator's result is used if it is non-empty; otherwise the loaded item whose
        /// FolderPath equals the fetched Name is used.
        /// </summary>
        private string TranslateConfigurationViaModel<T>(List<T> items, List<T> configurationLoadedItems, Func<T, string> translatorHardwire)
            where T : ViewModelNamedItem
        {
            var translation = string.Empty;
            var itemFetched = this.FetchCurrentConfiguration(items, EmulatorDestinationFolder);

            if (itemFetched != null
                &&
                string.IsNullOrEmpty(itemFetched.FolderPath) == false)
            {
                var itemXlate = translatorHardwire?.Invoke(itemFetched);

                if (string.IsNullOrEmpty(itemXlate))
                {
                    foreach (var item in configurationLoadedItems)
                    {
                        if (string.CompareOrdinal(item.FolderPath, itemFetched.Name) == 0)
                        {
                            translation = item.ToString();
                            break;
                        }
                    }
                }
                else
                {
                    translation = itemXlate;
                }
            }

            // Fallback order: the translation, then the fetched item's Name, then
            // ConfigurationNotFound when nothing was fetched.
            return !string.IsNullOrEmpty(translation) ? translation : itemFetched != null ? itemFetched.Name : this.ConfigurationNotFound;
        }

        /// <summary>
        /// Per-machine file ScanPackFolder\&lt;machine&gt;\CurrentConfiguration.xml. This is the
        /// same machine folder that holds the signature file deleted by ConfigureEmulator.
        /// </summary>
        private string CurrentConfigurationDescriptionsFileName
        {
            get
            {
                return Path.Combine(ScanPackFolder, this.machineName.LessAnyTerminalPeriod(), StoredConfigurationFilename);
            }
        }

        private void ClearCurrentConfigurationStrings()
        {
            this.CurrentConfigurationProcessHead = string.Empty;
            this.CurrentConfigurationLens = string.Empty;
            this.CurrentConfigurationLaser = string.Empty;
        }

        /// <summary>
        /// Restores the selection saved by SaveCurrentConfigurationDescriptions. The head is
        /// matched by Name, the lens by NameAndFieldOfView and the laser by Name, all with
        /// culture-sensitive string comparison. If the head is not found, only the three strings
        /// are set.
        /// </summary>
        private void LoadCurrentConfigurationDescriptions()
        {
            try
            {
                var configFileName = this.CurrentConfigurationDescriptionsFileName;

                if (File.Exists(configFileName) == true)
                {
                    var serializer = new XmlSerializer(typeof(ViewModelCurrentConfiguration));

                    using (var fileStream = new FileStream(configFileName, FileMode.Open, FileAccess.Read))
                    {
                        var vmCurrentConfiguration = (ViewModelCurrentConfiguration)serializer.Deserialize(fileStream);

                        this.CurrentConfigurationProcessHead = vmCurrentConfiguration.CurrentProcessHead;
                        this.CurrentConfigurationLens = vmCurrentConfiguration.CurrentLens;
                        this.CurrentConfigurationLaser = vmCurrentConfiguration.CurrentLaser;

                        var vmProcessHead = this.ProcessHeads.Where(x => string.Compare(x.Name, this.currentConfigurationProcessHead) == 0).FirstOrDefault();
                        ViewModelLaser vmLaser = null;
                        ViewModelLens vmLens = null;

                        if (vmProcessHead != null)
                        {
                            // This must come before the searches below: the setter refills Lenses
                            // and Lasers from this head, so the loops search the head's own
                            // children.
                            this.SelectedProcessHead = vmProcessHead;

                            var selectedLensIndex = -1;

                            for (var index = 0; index < this.Lenses.Count; ++index)
                            {
                                var lens = this.Lenses[index];

                                if (lens != null && string.Compare(lens.NameAndFieldOfView, this.currentConfigurationLens) == 0)
                                {
                                    vmLens = lens;
                                    selectedLensIndex = index;
                                    break;
                                }
                            }

                            var selectedLaserIndex = -1;

                            for (var index = 0; index < this.Lasers.Count; ++index)
                            {
                                var laser = this.Lasers[index];

                                if (laser != null && string.Compare(laser.Name, this.currentConfigurationLaser) == 0)
                                {
                                    vmLaser = laser;
                                    selectedLaserIndex = index;
                                    break;
                                }
                            }

                            // An unmatched lens or laser falls back to index 0, while vmLens or
                            // vmLaser stays null.
                            vmProcessHead.SelectedLensIndex = selectedLensIndex >= 0 ? selectedLensIndex : 0;
                            vmProcessHead.SelectedLaserIndex = selectedLaserIndex >= 0 ? selectedLaserIndex : 0;

                            this.IsConfiguredFromCurrentConfiguration = true;

                            this.SelectedProcessHeadChanged?.Invoke(this, new EventArgsSelectedProcessHeadChanged(vmProcessHead, vmLens, vmLaser));

                            // Setting the configured* fields equal to the selected ones makes
                            // SetConfigurationStatus report "Configured" when all three are
                            // non-null.
                            this.SelectedLaser = vmLaser;
                            this.SelectedLens = vmLens;
                            this.configuredProcessHead = vmProcessHead;
                            this.configuredLens = vmLens;
                            this.configuredLaser = vmLaser;

                            this.SetConfigurationStatus();
                        }
                    }
                }
                else
                {
                    ClearCurrentConfigurationStrings();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as malformed XML, blanks the strings; selections already made
                // before the failure stay in place.
                ClearCurrentConfigurationStrings();
            }
        }

        /// <summary>
        /// Writes the three selections for the next session. FileMode.Create truncates an existing
        /// file, and any exception (for example a missing machine folder) is ignored, so
        /// ConfigureEmulator carries on.
        /// </summary>
        private void SaveCurrentConfigurationDescriptions(ViewModelProcessHead selectedProcessHead, ViewModelLens selectedLens, ViewModelLaser selectedLaser)
        {
            try
            {
                var configFileName = this.CurrentConfigurationDescriptionsFileName;
                var serializer = new XmlSerializer(typeof(ViewModelCurrentConfiguration));
                var vmCurrentConfiguration = new ViewModelCurrentConfiguration(selectedProcessHead, selectedLens, selectedLaser);

                using (var fileStream = new FileStream(configFileName, FileMode.Create, FileAccess.Write))
                {
                    serializer.Serialize(fileStream, vmCurrentConfiguration);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Clears the session strings, scans the Lenses and Servos trees into local lists, and
        /// finally restores the saved selection.
        /// </summary>
        private void LoadCurrentConfiguration()
        {
            // First use the between session description strings...
            //
            ClearCurrentConfigurationStrings();

            // Load all lenses...
            //
            var lenses = new List<ViewModelLens>();

            BuildItemsAtPath(lenses,
                                Path.Combine(ScanPackDefaultFolder, ScanPackLensesSubFolder),
                                LensSpecificationsFileName,
                                (n, f) => { return new ViewModelLens(n, f); },
                                lensName => { return TranslatedItemName(lensName); }
                            );

            // Load all servos...
            //
            var processHeads = new List<ViewModelProcessHead>();

            BuildItemsAtPath(processHeads,
                                Path.Combine(ScanPackDefaultFolder, ScanPackServosSubFolder),
                                ProcessHeadSpecificationsFileName,
                                (n, f) => { return new ViewModelProcessHead(n, f); },
                                servoName => { return TranslatedItemName(servoName); }
                            );

            this.LoadCurrentConfigurationDescriptions();
        }

        /// <summary>
        /// Builds machineName, hands the control to the base class, enables both buttons and
        /// creates empty collections so bindings have lists before Initialize runs.
        /// </summary>
        public ViewModelConfigure(Control control)
        {
            machineName = SystemInformation.ComputerName + ViewModelConfigure.LocalExtension;
            ViewModelBaseControlBased.SetControl(control);
            this.IsButtonConfigureEnabled = true;
            this.IsButtonExitEnabled = true;

            // Instantiate all top level collections...
            //
            processHeads = new BindingList<ViewModelProcessHead>();
            lenses = new BindingList<ViewModelLens>();
            lasers = new BindingList<ViewModelLaser>();
            this.emulatorConfigurationFileFailureBucket = new List<string>();
        }

        void Log(string msg)
        {
            this.logger?.LogMsgEmulatorConfiguration(msg);
        }

        /// <summary>
        /// Call once after construction. Steps run in order: store the logger, ensure the folder
        /// and file exist, deserialize, fill ProcessHeads, build lenses and lasers, show the first
        /// head's children, restore the saved selection and create the robot transform.
        /// </summary>
        public void Initialize(IEmulatorConfigurationLogger logger)
        {
            this.logger = logger;

            // Make sure the configuration file location exists...
            //
            try
            {
                if (Directory.Exists(ConfigurationsSelectableFolder) == false)
                {
                    Directory.CreateDirectory(ConfigurationsSelectableFolder);
                }
            }
            catch (Exception exc)
            {
                this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtCreatingConfigurationFolder, exc.Message));
            }

            // Make sure the configuration file is present...
            //
            var configFileName = Path.Combine(ConfigurationsSelectableFolder, ConfigurationsSelectableFile);

            if (File.Exists(configFileName) == false)
            {
                // Writes a default configuration file when none exists, so the deserialization
                // below has a file to read.
                ViewModelConfiguration.CreateInitialConfiguration(configFileName);
            }

            // Load everything...
            //
            try
            {
                var serializer = new XmlSerializer(typeof(ViewModelConfiguration));
                using (var fileStream = new FileStream(configFileName, FileMode.Open, FileAccess.Read))
                {
                    this.configurationLoaded = (ViewModelConfiguration)serializer.Deserialize(fileStream);
                }

                foreach (var processHead in this.configurationLoaded.ProcessHeads)
                {
                    this.ProcessHeads.Add(processHead);
                }

                // Load all lenses and lasers...
                //
                this.BuildLensesAndLasers();

                // Select the lenses and lasers of the first process head...
                //
                UpdateLensSelection(0);

                // Select the current configuration processhead, lens and laser...
                //
                LoadCurrentConfiguration();

                // Make the single robot transform available...
                //
                this.SelectedRobotTransform = new ViewModelRobotTransform("Robot Transforms");
            }
            catch (Exception exc)
            {
                // A failure at any step stops the remaining steps, leaving whatever was loaded so
                // far; it is only logged.
                this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtLoadingEmulatorConfiguration, exc.Message));
            }
        }

        /// <summary>
        /// Replaces the contents in place rather than swapping instances, so bound controls keep
        /// working; each Clear and Add raises ListChanged.
        /// </summary>
        private void Update<T>(BindingList<T> dest, BindingList<T> source)
        {
            dest.Clear();
            foreach (var item in source)
            {
                dest.Add(item);
            }
        }

        private void UpdateLensSelection(ViewModelProcessHead selectedProcessHead)
        {
            if (selectedProcessHead != null)
            {
                // The first lambda sets rebuildingLensAnsLasersLists and the second clears it; the
                // using block disposes the caller after both lists have been refilled.
                using (new DisposeAndInitActionCaller(() => { this.rebuildingLensAnsLasersLists = true; }, () => { this.rebuildingLensAnsLasersLists = false; }))
                {
                    Update(this.Lenses, selectedProcessHead.ChildLenses);
                    Update(this.Lasers, selectedProcessHead.ChildLasers);
                }
            }
        }

        /// <summary>
        /// An index past the end passes null, which leaves both lists unchanged.
        /// </summary>
        private void UpdateLensSelection(int index)
        {
            UpdateLensSelection(index < processHeads.Count ? processHeads[index] : null); 
        }

        /// <summary>
        /// While configuration is in progress the Exit button is disabled, and it is re-enabled
        /// when the value goes back to false.
        /// </summary>
        public bool ConfigurationInProgress
        {
            get
            {
                return configurationInProgress;
            }

            set
            {
                if (configurationInProgress != value)
                {
                    configurationInProgress = value;
                    OnPropertyChanged("ConfigurationInProgress");
                    this.IsButtonExitEnabled = !value;
                }
            }
        }

        public BindingList<ViewModelProcessHead> ProcessHeads
        {
            get
            {
                return processHeads;
            }

            set 
            {
                if (processHeads != value)
                {
                    processHeads = value;
                    OnPropertyChanged("ProcessHeads");
                }
            }
        }

        public BindingList<ViewModelLens> Lenses
        {
            get
            {
                return lenses;
            }
            set 
            {
                if (lenses != value)
                {
                    lenses = value;
                    OnPropertyChanged("Lenses");
                }
            }
        }

        public BindingList<ViewModelLaser> Lasers
        {
            get
            {
                return lasers;
            }

            set
            {
                if (lasers != value)
                {
                    lasers = value;
                    OnPropertyChanged("Lasers");
                }
            }
        }

        public bool IsButtonConfigureEnabled
        {
            get
            {
                return isButtonConfigureEnabled;
            }

            set
            {
                if (isButtonConfigureEnabled != value)
                {
                    isButtonConfigureEnabled = value;
                    OnPropertyChanged("IsButtonConfigureEnabled");
                }
            }
        }

        public bool IsButtonExitEnabled
        {
            get
            {
                return isButtonExitEnabled;
            }

            set
            {
                if (isButtonExitEnabled != value)
                {
                    isButtonExitEnabled = value;
                    OnPropertyChanged("IsButtonExitEnabled");
                }
            }
        }

        /// <summary>
        /// Setting a new head refills Lenses and Lasers, then selects the lens and laser at the
        /// head's remembered indices, raises SelectedProcessHeadChanged with a null head argument,
        /// and recomputes the status. With a null head the lists keep their old contents and index
        /// 0 is used.
        /// </summary>
        public ViewModelProcessHead SelectedProcessHead
        {
            get
            {
                return selectedProcessHead;
            }

            set 
            {
                if (selectedProcessHead != value)
                {
                    selectedProcessHead = value;
                    OnPropertyChanged("SelectedProcessHead");

                    // Since this is a new select process head, force update Lenses...
                    //
                    this.UpdateLensSelection(value);
                    this.SelectedLens = ViewModelConfigure.GetSelectedItem(this.Lenses, this.SelectedProcessHead?.SelectedLensIndex ?? 0);
                    this.SelectedLaser = ViewModelConfigure.GetSelectedItem(this.Lasers, this.SelectedProcessHead?.SelectedLaserIndex ?? 0);

                    this.SelectedProcessHeadChanged?.Invoke(this, new EventArgsSelectedProcessHeadChanged(null, this.SelectedLens, this.SelectedLaser));
                    this.SetConfigurationStatus();
                }
            }
        }

        /// <summary>
        /// Returns null for a null or empty list and the first item for an index at or past the
        /// end. For example, with 3 items, index 5 gives items[0] and index 1 gives items[1].
        /// </summary>
        public static T GetSelectedItem<T>(BindingList<T> items, int selectedIndex)
            where T : class
        {
            if (items == null ||
                items.Count == 0)
            {
                return null;
            }

            if (selectedIndex >= items.Count())
            {
                return items[0];
            }
            else
            {
                return items[selectedIndex];
            }
        }

        /// <summary>
        /// The status is recomputed first. The new lens's index is stored on the head only when a
        /// head is selected, the lens is non-null and the lists are not being rebuilt.
        /// </summary>
        public ViewModelLens SelectedLens
        {
            get 
            { 
                return this.selectedLens; 
            }

            set
            { 
                if (this.selectedLens != value)
                {
                    this.selectedLens = value;
                    this.OnPropertyChanged("SelectedLens");
                    this.SetConfigurationStatus();

                    if (selectedProcessHead != null && value != null && this.rebuildingLensAnsLasersLists == false)
                    {
                        selectedProcessHead.SelectedLensIndex = FindSelectedItemIndex(value, this.Lenses);
                    }
                }
            }
        }

        public ViewModelRobotTransform SelectedRobotTransform
        {
            get
            {
                return this.selectedRobotTransform;
            }

            set
            {
                if (this.selectedRobotTransform != value)
                {
                    this.selectedRobotTransform = value;
                    this.OnPropertyChanged("SelectedRobotTransform");
                }
            }
        }

        /// <summary>
        /// Mirrors SelectedLens, except that the status is recomputed before the property-change
        /// notification.
        /// </summary>
        public ViewModelLaser SelectedLaser
        {
            get 
            { 
                return selectedLaser; 
            }
            
            set
            { 
                if (selectedLaser != value)
                {
                    selectedLaser = value;
                    this.SetConfigurationStatus();
                    this.OnPropertyChanged("SelectedLaser");

                    if (selectedProcessHead != null && value != null && this.rebuildingLensAnsLasersLists == false)
                    {
                        selectedProcessHead.SelectedLaserIndex = FindSelectedItemIndex(value, this.Lasers);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one formatted part followed by a space; a null item adds nothing.
        /// </summary>
        private void BuildConfigurationStatus<T>(StringBuilder sb, T selectedItem, string itemFormat)
            where T : class
        {
            if (selectedItem != null)
            {
                var valueString = string.Format(itemFormat, selectedItem);
                sb.Append(valueString).Append(" ");
            }
        }

        /// <summary>
        /// Builds the status text from the three formats, for example "Head H1 Lens L1 Laser X
        /// Configured". It then sets IsConfigured, which in turn updates the Configure button.
        /// </summary>
        public void SetConfigurationStatus()
        {
            var name = new StringBuilder();

            this.BuildConfigurationStatus(name, this.selectedProcessHead, this.processHeadFormat);
            this.BuildConfigurationStatus(name, this.selectedLens, this.lensFormat);
            this.BuildConfigurationStatus(name, this.selectedLaser, this.laserFormat);

            // Reference comparison of each configured/selected pair; the next assignment also
            // requires all three selections to be non-null.
            this.IsConfigured = this.configuredProcessHead == this.selectedProcessHead
                                &&
                                this.configuredLens == this.selectedLens
                                &&
                                this.configuredLaser == this.selectedLaser;

            // This second assignment can undo the first within one call, so IsConfigured may raise
            // two change notifications, for example when everything is null.
            this.IsConfigured = this.IsConfigured
                                &&
                                this.selectedProcessHead != null
                                &&
                                this.selectedLens != null
                                &&
                                this.selectedLaser != null;

            name.Append(this.IsConfigured ? "Configured" : string.Empty);
            this.ConfigurationStatus = name.ToString();

            // Fire the event...
            //
            this.ConfigurationStatusChanged?.Invoke(this, new EventArgsConfigurationStatusChanged(this.configurationStatus));
        }

        public string ConfigurationStatus
        {
            get
            {
                return this.configurationStatus;
            }

            set
            {
                if (this.configurationStatus != value)
                {
                    this.configurationStatus = value;
                    OnPropertyChanged("ConfigurationStatus");
                }
            }
        }

        /// <summary>
        /// Queues an item for copying only when it is available, pairing it with the action to run
        /// on the UI thread once all of its files have copied.
        /// </summary>
        private void AddFolder(List<ViewModelNamedItemPair> foldersToCopy, ViewModelNamedItem item, Action jackson)
        {
            if (item.IsAvailable)
            {
                foldersToCopy.Add(new ViewModelNamedItemPair(item, jackson));
            }
        }

        /// <summary>
        /// Applies the selection to the emulator and returns true if anything failed: a copy, the
        /// signature delete, a disconnect, a missing ScanControllers or a reconnect. It blocks the
        /// calling thread, sleeping up to 11 seconds while reconnecting, and UI updates are queued
        /// through BeginInvoke.
        /// </summary>
        public bool ConfigureEmulator()
        {
            var fReestablishConnectionFailed = false;
            var fConfigureEmulatorAnomaly = false;
            var fccuInaccessible = false;

            this.emulatorConfigurationFileFailureBucket.Clear();
            try  // General all encompassing catch...
            {
                this.Log(Resources.ResourcesNonForms.EmulatorConfigurationStarting);
                this.IsConfiguring = true;

                try
                {
                    try
                    {
                        this.UseWaitCursor?.Invoke(this, new EventArgsUseWaitCursor(true));

                        var destinationFolder = EmulatorDestinationFolder;

                        var itemsToCopy = new List<ViewModelNamedItemPair>();
                        var filesToHaveDeleted = new List<string>();

                        // The robot transform has an empty action, so it never changes configured
                        // state. The three servo parameter files are removed before the new head's
                        // files are copied.
                        this.AddFolder(itemsToCopy, this.SelectedRobotTransform, () => { });
                        filesToHaveDeleted.Add("ServoParamsX.xml");
                        filesToHaveDeleted.Add("ServoParamsY.xml");
                        filesToHaveDeleted.Add("ServoParamsZ.xml");

                        this.AddFolder(itemsToCopy, this.SelectedProcessHead, () => { this.configuredProcessHead = this.selectedProcessHead; this.CurrentConfigurationProcessHead = this.configuredProcessHead.ToString(); });
                        filesToHaveDeleted.Add("CoordinationParams.xml");

                        this.AddFolder(itemsToCopy, this.SelectedLens, () => { this.configuredLens = this.selectedLens; this.CurrentConfigurationLens = this.configuredLens.ToString(); });

                        this.AddFolder(itemsToCopy, this.SelectedLaser, () => { this.configuredLaser = this.selectedLaser; this.CurrentConfigurationLaser = this.configuredLaser.ToString(); });

                        // Delete old configuration files that are no longer required to allow for the newly
                        // specified process head...
                        //
                        foreach (var filePath in filesToHaveDeleted)
                        {
                            try
                            {
                                File.Delete(Path.Combine(destinationFolder, filePath));
                            }
                            catch (Exception ex)
                            {
                                // No existing file with this name or the FCCU may not be able to access it...
                            }
                        }

                        // Copy everything in the sourceFolders into the destination folder...
                        //
                        foreach (var item in itemsToCopy)
                        {
                            var anomaly = false;

                            try
                            {
                                anomaly = false;
                                var itemFolderInfo = new DirectoryInfo(item.Item.AbsoluteFolderPath);

                                foreach (var file in itemFolderInfo.EnumerateFiles())
                                {
                                    var emulatorFileName = file.Name;
                                    var displayFolderPath = Path.Combine(item.Item.DisplayFolderPath, file.Name);

                                    try
                                    {
                                        emulatorFileName = destinationFolder + file.Name;
                                        File.Copy(file.FullName, emulatorFileName, true);

                                        this.Log(string.Format(Resources.ResourcesNonForms.FileCopiedToEmulator, displayFolderPath));
                                    }
                                    catch (Exception exc)
                                    {
                                        anomaly = true;
                                        fConfigureEmulatorAnomaly = true;

                                        this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtWhileCopyingFileToTheEmulator, displayFolderPath, emulatorFileName, exc.Message));

                                        // Records the bare file name for the error dialog built in
                                        // the finally block.
                                        emulatorConfigurationFileFailureBucket.Add(file.Name);
                                    }
                                }

                                if (item.UpdateUIAction != null && anomaly == false)
                                {
                                    // configured* and the CurrentConfiguration* strings change
                                    // only when this queued action runs, so IsConfigured turns
                                    // true afterwards and not immediately.
                                    this.BeginInvoke(() => { item.UpdateUIAction.Invoke(); this.SetConfigurationStatus(); });
                                }
                            }
                            catch (Exception exc)
                            {
                                fConfigureEmulatorAnomaly = true;
                                this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtLoadingEmulatorConfiguration, exc.Message));
                            }
                        }

                        // Save the current configuration descriptions...
                        //
                        this.SaveCurrentConfigurationDescriptions(this.SelectedProcessHead, this.SelectedLens, this.SelectedLaser);
                    }
                    catch (Exception exc) // Configure the emulator...
                    {
                        fConfigureEmulatorAnomaly = true;
                        this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtWhileConfiguringEmulator, exc.Message));
                    }
                }
                finally
                {
                    // Construct a configuration error to be displayed...
                    //
                    this.ConstructConfigureEmulatorErrorText();

                    // Delete the signature file if it exists...
                    // 
                    try
                    {
                        // Deletes this machine's signature file. A missing file does not throw;
                        // other failures mark the run as anomalous.
                        File.Delete(Path.Combine(ScanPackFolder, this.machineName.LessAnyTerminalPeriod(), SignatureFileName));
                    }
                    catch (Exception exc)
                    {
                        fConfigureEmulatorAnomaly = true;
                        this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtWhileDeletingSignatureFile, exc.Message));
                    }

                    // Close the communication domain...
                    //
                    if (this.scanControllers != null)
                    {
                        // A reconnect is attempted only when the device was locked by this machine
                        // and the disconnect succeeded.
                        var fccuIsLocked = false;

                        try
                        {
                            fccuIsLocked = this.scanControllers.IsDeviceLockedByMe(this.machineName);
                            if (this.scanControllers.Disconnect(this.machineName, true, true) == false)
                            {
                                this.Log(string.Format(Resources.ResourcesNonForms.CouldNotDisconnectFromTheEmulatorsSyncDomain));
                                fccuInaccessible = true;
                            }
                        }
                        catch (Exception exc)
                        {
                            fccuInaccessible = true;

                            this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtWhileTryingToCloseTheEmulatorsSyncDomain, exc.Message));
                        }

                        // Reopen after a period of time...
                        //
                        if (fccuInaccessible == false && fccuIsLocked == true)
                        {
                            var connectionAttempts = 0;
                            var fSuccessfulReConnect = false;

                            try
                            {
                                this.Log(string.Format(Resources.ResourcesNonForms.WaitingForMillisecondsBeforeAttemptingFirstReconnection, CONFIGURE_EMULATOR_REESTABLISH_CONNECTION_BEFORE_FIRST_ATTEMPT_DELAY_MS));
                                Thread.Sleep(CONFIGURE_EMULATOR_REESTABLISH_CONNECTION_BEFORE_FIRST_ATTEMPT_DELAY_MS);

                                var fTerminatingAttempt = false;

                                do
                                {
                                    // The counter runs from 1 to 7. Connect receives true as its
                                    // third argument only on attempt 1, and true as its fourth
                                    // argument on attempt 7, the last one.
                                    fTerminatingAttempt = ++connectionAttempts >= MAX_CONFIGURE_EMULATOR_CONNECTION_ATTEMPTS;

                                    this.scanControllers.ReconnectingAfterConnectionLost = true;
                                    fSuccessfulReConnect = this.scanControllers.Connect(this.machineName, false, connectionAttempts == 1, fTerminatingAttempt);

                                    // There is no sleep after the final attempt or after a
                                    // success.
                                    if (fSuccessfulReConnect == false && fTerminatingAttempt == false)
                                    {
                                        this.Log(string.Format(Resources.ResourcesNonForms.ReAttemptingConnectionEstablishmentInMilliseconds, connectionAttempts, CONFIGURE_EMULATOR_REESTABLISH_CONNECTION_INTER_ATTEMPT_DELAY_MS));
                                        Thread.Sleep(CONFIGURE_EMULATOR_REESTABLISH_CONNECTION_INTER_ATTEMPT_DELAY_MS);
                                    }
                                } while (fSuccessfulReConnect == false && fTerminatingAttempt == false);

                                if (fTerminatingAttempt == true && fSuccessfulReConnect == false)
                                {
                                    fReestablishConnectionFailed = true;
                                    this.Log(Resources.ResourcesNonForms.ReAttemptingConnectionFailed);
                                }
                            }
                            catch (Exception exc)
                            {
                                fReestablishConnectionFailed = true;
                                this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtWhileAttemptingToReestablishConnection, exc.Message));
                            }
                        }
                    }
                    else
                    {
                        this.Log(string.Format(Resources.ResourcesNonForms.InternalSoftwareErrorCouldntLocateScanControllers));
                        fConfigureEmulatorAnomaly = true;
                    }

                    // Clearing IsConfiguring recomputes the Configure button state before the
                    // final log line and before the wait cursor is turned off.
                    this.IsConfiguring = false;

                    this.Log(!fConfigureEmulatorAnomaly ? string.Format(Resources.ResourcesNonForms.EmulatorConfigurationComplete) : string.Format(Resources.ResourcesNonForms.EmulatorConfigurationCompleteWithErrors));
                    this.UseWaitCursor?.Invoke(this, new EventArgsUseWaitCursor(false));
                }
            }
            catch (Exception ex)
            {
                this.Log(string.Format(Resources.ResourcesNonForms.ExceptionCaughtConfiguringTheEmulator, ex.Message));
            }

            // True means some step failed; false means the whole sequence succeeded.
            return fConfigureEmulatorAnomaly || fReestablishConnectionFailed || fccuInaccessible;
        }

        // Button is enabled if it is authorized for the current user, it is currently not configuring, and the current selects aren't configured...
        //
        private void SetIsButtonConfiguredState()
        {
            // Reads the fields directly, so the IsConfigured and IsConfiguring setters can call
            // this after storing their new values.
            this.IsButtonConfigureEnabled = !this.isConfigured && !this.isConfiguring && this.IsFunctionAuthorizedConfigureEmulator;
        }

        /// <summary>
        /// Raises ConfigurationErrorOccurred only when some copy failed. The text is the intro, a
        /// blank line, the failed names separated by ", " with a line break after every second
        /// name, a blank line and a pointer to the event log. maximumInsertableErrors of 0 means no
        /// cap; for example, names a, b, c give "a, b, \r\nc".
        /// </summary>
        private void ConstructConfigureEmulatorErrorText()
        {
            var description = new StringBuilder();

            if (this.emulatorConfigurationFileFailureBucket.Count > 0)
            {
                var separatorSelector = 2;
                var maximumInsertableErrors = 0;
                var insertedErrors = 0;
                var needSeparator = false;
                var firstSeparatorSuppressed = true;

                description.Append(ResourcesNonForms.ConfigureEmulatorIntroductoryText);
                description.Append("\r\n");
                description.Append("\r\n");

                foreach (var filePath in this.emulatorConfigurationFileFailureBucket)
                {
                    if (firstSeparatorSuppressed == false)
                    {
                        description.Append(", ");
                    }
                    firstSeparatorSuppressed = false;

                    if (needSeparator)
                    {
                        description.Append("\r\n");
                        needSeparator = false;
                    }

                    if (maximumInsertableErrors > 0 && insertedErrors >= maximumInsertableErrors)
                    {
                        description.Append("...");
                        break;
                    }

                    description.Append(filePath); 

                    insertedErrors++;

                    if (separatorSelector > 0 && (insertedErrors % separatorSelector == 0))
                    {
                        needSeparator = true;
                    }
                }

                description.Append("\r\n");
                description.Append("\r\n"); 

                description.Append(ResourcesNonForms.ConfigureEmulatorSeeTheEventLogForDetails);

                this.ConfigurationErrorOccurred?.Invoke(this, new EventArgsConfigurationErrorOccurred(description.ToString()));
            }
        }

        /// <summary>
        /// Each change recomputes the Configure button state.
        /// </summary>
        public bool IsConfiguring
        {
            get
            {
                return this.isConfiguring;
            }

            set
            {
                if (this.isConfiguring != value)
                {
                    this.isConfiguring = value;
                    this.OnPropertyChanged(nameof(this.IsConfiguring));

                    this.SetIsButtonConfiguredState();
                }
            }
        }

        public bool IsConfigured
        {
            get
            {
                return this.isConfigured;
            }

            set
            {
                if (this.isConfigured != value)
                {
                    this.isConfigured = value;
                    this.OnPropertyChanged("IsConfigured");

                    this.SetIsButtonConfiguredState();
                }
            }
        }

        /// <summary>
        /// Must be set before ConfigureEmulator; if it is null, the run logs an internal error and
        /// reports failure.
        /// </summary>
        public IScanControllersUserControl ScanControllers
        {
            get
            {
                return this.scanControllers;
            }
            set
            {
                if (value != this.scanControllers)
                {
                    this.scanControllers = value;
                }
            }
        }

        /// <summary>
        /// These three strings raise no change notification; bind-time consumers read them
        /// directly.
        /// </summary>
        public string CurrentConfigurationProcessHead
        {
            get
            {
                return this.currentConfigurationProcessHead;
            }

            set
            {
                if (value != this.currentConfigurationProcessHead)
                {
                    this.currentConfigurationProcessHead = value;
                }
            }
        }

        public string CurrentConfigurationLens
        {
            get
            {
                return this.currentConfigurationLens;
            }

            set
            {
                if (value != this.currentConfigurationLens)
                {
                    this.currentConfigurationLens = value;
                }
            }
        }

        public string CurrentConfigurationLaser
        {
            get
            {
                return this.currentConfigurationLaser;
            }

            set
            {
                if (value != this.currentConfigurationLaser)
                {
                    this.currentConfigurationLaser = value;
                }
            }
        }

        /// <summary>
        /// The three formats must be set before the first SetConfigurationStatus call that has a
        /// non-null selection, because string.Format uses them as composite formats.
        /// </summary>
        public string ProcessHeadFormat
        {
            get
            {
                return this.processHeadFormat;
            }

            set
            {
                if (value != this.processHeadFormat)
                {
                    this.processHeadFormat = value;
                }
            }
        }

        public string LensFormat
        {
            get
            {
                return this.lensFormat;
            }

            set
            {
                if (value != this.lensFormat)
                {
                    this.lensFormat = value;
                }
            }
        }

        public string LaserFormat
        {
            get
            {
                return this.laserFormat;
            }

            set
            {
                if (value != this.laserFormat)
                {
                    this.laserFormat = value;
                }
            }
        }

        public string ConfigurationNotFound
        {
            get
            {
                return this.configurationNotFound;
            }

            set
            {
                if (value != this.configurationNotFound)
                {
                    this.configurationNotFound = value;
                }
            }
        }

        /// <summary>
        /// The Configure button state is recomputed on every set, even when the value is unchanged.
        /// </summary>
        public bool IsFunctionAuthorizedConfigureEmulator
        {
            get
            {
                return this.isFunctionAuthorizedConfigureEmulator;
            }

            set
            {
                if (value != this.isFunctionAuthorizedConfigureEmulator)
                {
                    this.isFunctionAuthorizedConfigureEmulator = value;
                }

                this.SetIsButtonConfiguredState();
            }
        }

        public bool IsConfiguredFromCurrentConfiguration
        {
            get
            {
                return this.isConfiguredFromCurrentConfiguration;
            }

            set
            {
                if (value != this.isConfiguredFromCurrentConfiguration)
                {
                    this.isConfiguredFromCurrentConfiguration = value;
                }
            }
        }
    }
}
