/*
 * Holds the emulator's editable settings (listening ports, intervals, window geometry, data
 * folders and output switches) and loads them from and saves them to the application's
 * Properties.Settings store. The constructor loads the values, snapshots them with a shallow
 * clone, and only then subscribes to its own PropertyChanged event. From then on, edits set
 * ChangesMade and collect the names of the changed properties. CommandApply saves the values,
 * takes a new snapshot and raises ChangesApplied with the collected names; CommandCancel copies
 * the snapshot back. Both commands are enabled only while ChangesMade is true.
 */
using ScanControllerEmulator.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using Utilities;
using Utilities.OutputArea.Interfaces;

namespace ScanControllerEmulator.ViewModels
{
    public class ViewModelEmulatorSettings : ViewModelBaseDispatcher, IOutputAreaSettings
    {
        /// <summary>
        /// Public flag that is true while Load runs. It is reset in a finally block, so it is false
        /// again even if reading a setting throws.
        /// </summary>
        public bool IsLoading = false;
        /// <summary>
        /// Fixed fallback folders, used when the stored folder setting, or the snapshot's value, is
        /// null or empty.
        /// </summary>
        private const string defaultRootFolder = @"C:\ProgramData\ZALMETO\ScanControllerEmulator";
        private const string defaultScanpackInstallationFolder = @"C:\ProgramData\ZALMETO\ScanPack";
        private bool writeLogEntries;
        private double fontSize;
        private int listeningPortCommands;
        private int listeningPortMessages;
        private int listeningPortWebServer;
        private int listeningPortSignalMonitor;
        private uint quiescentInsertionIntervalMilliseconds;
        private double windowLeft;
        private double windowTop;
        private double windowWidth;
        private double windowHeight;
        /// <summary>
        /// Shallow copy taken by Backup after Load and after every Save; Restore reads from it.
        /// </summary>
        private ViewModelEmulatorSettings backup;
        private bool changesMade;
        /// <summary>
        /// Names of the properties changed since the last apply or cancel; passed along with
        /// ChangesApplied.
        /// </summary>
        private HashSet<string> propertiesList;
        private ViewModelMain parent;
        private int bridgeStatusIntervalMilliseconds;
        private string dataRootFolder;
        private string scanpackInstallationFolder;
        private bool outputCommandStatements;
        private bool outputSendingBytesStatements;

        public ViewModelEmulatorSettings(ViewModelMain parent)
        {
            this.parent = parent;
            propertiesList = new HashSet<string>();
            // Load runs before the PropertyChanged subscription below, so the values it sets raise
            // notifications that are not counted as changes. Backup then snapshots the loaded
            // values.
            Load();
            Backup();
            PropertyChanged += EmulatorSettings_PropertyChanged;

            CommandApply = new Command(this,
                    (o) => {
                        // Handed to the base class's BeginInvoke with DispatcherPriority.Normal.
                        // Save, the event and the reset all run inside that callback.
                        BeginInvoke(() =>
                        {
                            Save();
                            ChangesApplied?.Invoke(this, new EventArgsSettingsApplied(propertiesList));
                            // A new set is assigned instead of calling Clear, so this line does
                            // not empty the set passed to ChangesApplied.
                            propertiesList = new HashSet<string>();
                            // Setting ChangesMade to false disables both commands until another
                            // property changes.
                            ChangesMade = false;
                        }, DispatcherPriority.Normal);
                    },
                    (o) => changesMade
                    );

            CommandCancel = new Command(this,
                    (o) => {
                        // Restore's own assignments re-add names to the set through the change
                        // handler, so the set is cleared after Restore rather than before it.
                        Restore();
                        propertiesList.Clear();
                        ChangesMade = false;
                    },
                    (o) => changesMade
                    );
        }

        #region MVVM - Command Invocation

        /// <summary>
        /// Raised after Save, carrying the names of the properties changed since the previous
        /// apply.
        /// </summary>
        public event EventHandler<EventArgsSettingsApplied> ChangesApplied;

        #endregion MVVM - Command Invocation

        #region MVVM - Command Invocation

        public bool ChangesMade
        {
            get => changesMade;
            private set
            {
                if (changesMade != value)
                {
                    changesMade = value;
                    // Uses the literal name "ChangesMade", which EmulatorSettings_PropertyChanged
                    // compares against to keep this property out of change tracking.
                    OnPropertyChanged("ChangesMade");
                }
            }
        }

        public ICommand CommandApply { get; private set; }
        public ICommand CommandCancel { get; private set; }

        public double FontSize
        {
            get => fontSize;

            set
            {
                // Every setter in this class raises PropertyChanged only when the value differs,
                // so assigning an equal value is not tracked as a change.
                if (fontSize != value)
                {
                    fontSize = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion MVVM - Command Invocation

        #region MVVM - Properties

        public int ListeningPortCommands
        {
            get => listeningPortCommands;

            set
            {
                if (listeningPortCommands != value)
                {
                    listeningPortCommands = value;
                    OnPropertyChanged();
                }
            }
        }

        public int ListeningPortMessages
        {
            get => listeningPortMessages;

            set
            {
                if (listeningPortMessages != value)
                {
                    listeningPortMessages = value;
                    OnPropertyChanged();
                }
            }
        }
        public int ListeningPortWebServer
        {
            get => listeningPortWebServer;

            set
            {
                if (listeningPortWebServer != value)
                {
                    listeningPortWebServer = value;
                    OnPropertyChanged();
                }
            }
        }

        public int ListeningPortSignalMonitor
        {
            get => listeningPortSignalMonitor;

            set
            {
                if (listeningPortSignalMonitor != value)
                {
                    listeningPortSignalMonitor = value;
                    OnPropertyChanged();
                }
            }
        }

        public uint QuiescentInsertionIntervalMilliseconds
        {
            get => quiescentInsertionIntervalMilliseconds;

            set
            {
                if (quiescentInsertionIntervalMilliseconds != value)
                {
                    quiescentInsertionIntervalMilliseconds = value;
                    OnPropertyChanged();
                }
            }
        }

        public double WindowLeft
        {
            get => windowLeft;

            set
            {
                if (windowLeft != value)
                {
                    windowLeft = value;
                    OnPropertyChanged();
                }
            }
        }

        public double WindowTop
        {
            get => windowTop;

            set
            {
                if (windowTop != value)
                {
                    windowTop = value;
                    OnPropertyChanged();
                }
            }
        }

        public double WindowWidth
        {
            get => windowWidth;

            set
            {
                if (windowWidth != value)
                {
                    windowWidth = value;
                    OnPropertyChanged();
                }
            }
        }

        public double WindowHeight
        {
            get => windowHeight;

            set
            {
                if (windowHeight != value)
                {
                    windowHeight = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool WriteLogEntries
        {
            get => writeLogEntries;

            set
            {
                if (writeLogEntries != value)
                {
                    writeLogEntries = value;
                    OnPropertyChanged();
                }
            }
        }

        public int BridgeStatusIntervalMilliseconds
        {
            get => bridgeStatusIntervalMilliseconds;

            set
            {
                if (bridgeStatusIntervalMilliseconds != value)
                {
                    bridgeStatusIntervalMilliseconds = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool OutputCommandStatements
        {
            get => outputCommandStatements;

            set
            {
                if (outputCommandStatements != value)
                {
                    outputCommandStatements = value;
                    OnPropertyChanged();
                }
            }
        }
        
        public bool OutputSendingBytesStatements
        {
            get => outputSendingBytesStatements;

            set
            {
                if (outputSendingBytesStatements != value)
                {
                    outputSendingBytesStatements = value;
                    OnPropertyChanged();
                }
            }
        }

        public string DataRootFolder
        {
            get => dataRootFolder;

            set
            {
                if (dataRootFolder != value)
                {
                    dataRootFolder = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ScanpackInstallationFolder
        {
            get => scanpackInstallationFolder;

            set
            {
                if (scanpackInstallationFolder != value)
                {
                    scanpackInstallationFolder = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion MVVM - Properties

        public void Backup()
        {
            // MemberwiseClone copies the value fields and shares the reference fields, including
            // propertiesList and parent. Within this class, only Restore reads the clone.
            backup = MemberwiseClone() as ViewModelEmulatorSettings;
        }

        private string SetToDefaultIfEmpty(string settingValue, string settingDefaultValue)
        {
            // Only null and "" are replaced; a string of spaces is kept as it is.
            var result = settingValue;
            if (string.IsNullOrEmpty(result))
            {
                result = settingDefaultValue;
            }

            return result;
        }

        public void Load()
        {
            IsLoading = true;
            try
            {             
                // Values are assigned through the property setters. If Load were called again
                // after the constructor attached the change handler, each differing value would
                // set ChangesMade and record its name.
                ListeningPortWebServer = Properties.Settings.Default.ListeningPortWebServer;
                WriteLogEntries = Properties.Settings.Default.WriteLogEntries;
                FontSize = Properties.Settings.Default.FontSize;
                ListeningPortCommands = Properties.Settings.Default.ListeningPortCommands;
                ListeningPortMessages = Properties.Settings.Default.ListeningPortMessages;
                ListeningPortSignalMonitor = Properties.Settings.Default.ListeningPortSignalMonitor;
                QuiescentInsertionIntervalMilliseconds = Properties.Settings.Default.QuiescentInsertionIntervalMilliseconds;
                WindowHeight = Properties.Settings.Default.WindowHeight;
                WindowWidth = Properties.Settings.Default.WindowWidth;
                WindowTop = Properties.Settings.Default.WindowTop;
                WindowLeft = Properties.Settings.Default.WindowLeft;
                // The folder settings fall back to the fixed defaults when the stored value is
                // null or empty; the other settings are taken as stored.
                DataRootFolder = SetToDefaultIfEmpty(Properties.Settings.Default.DataRootFolder, defaultRootFolder);
                ScanpackInstallationFolder = SetToDefaultIfEmpty(Properties.Settings.Default.ScanpackInstallationFolder, defaultScanpackInstallationFolder);
                BridgeStatusIntervalMilliseconds = Properties.Settings.Default.BridgeStatusIntervalMilliseconds;
                OutputCommandStatements = Properties.Settings.Default.OutputCommandStatements;
                OutputSendingBytesStatements = Properties.Settings.Default.OutputSendingBytesStatements;
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void Save()
        {
            Properties.Settings.Default.ListeningPortWebServer = ListeningPortWebServer;
            Properties.Settings.Default.WriteLogEntries = WriteLogEntries;
            Properties.Settings.Default.FontSize = FontSize;
            Properties.Settings.Default.ListeningPortCommands = ListeningPortCommands;
            Properties.Settings.Default.ListeningPortMessages = ListeningPortMessages;
            Properties.Settings.Default.ListeningPortSignalMonitor = ListeningPortSignalMonitor;
            Properties.Settings.Default.QuiescentInsertionIntervalMilliseconds = QuiescentInsertionIntervalMilliseconds;
            Properties.Settings.Default.WindowHeight = WindowHeight;
            Properties.Settings.Default.WindowWidth = WindowWidth;
            Properties.Settings.Default.WindowTop = WindowTop;
            Properties.Settings.Default.WindowLeft = WindowLeft;
            Properties.Settings.Default.DataRootFolder = DataRootFolder;
            Properties.Settings.Default.ScanpackInstallationFolder = ScanpackInstallationFolder;
            Properties.Settings.Default.BridgeStatusIntervalMilliseconds = BridgeStatusIntervalMilliseconds;
            Properties.Settings.Default.OutputCommandStatements = OutputCommandStatements;
            Properties.Settings.Default.OutputSendingBytesStatements = OutputSendingBytesStatements;
            // Persists the store. Backup then updates the snapshot to match what was just written,
            // so a later Cancel returns to these values.
            Properties.Settings.Default.Save();
            Backup();
        }

        private void Restore()
        {
            // Each fallback on the right is used only when backup is null. The constructor always
            // sets backup, so the snapshot values are what normally come back.
            FontSize = backup?.FontSize ?? 12;
            ListeningPortCommands = backup?.ListeningPortCommands ?? 1064;
            ListeningPortMessages = backup?.ListeningPortMessages ?? 1065;
            ListeningPortWebServer = backup?.ListeningPortWebServer ?? 80;
            ListeningPortSignalMonitor = backup?.ListeningPortSignalMonitor ?? 3333;
            QuiescentInsertionIntervalMilliseconds = backup?.QuiescentInsertionIntervalMilliseconds ?? 1000;
            WriteLogEntries = backup?.WriteLogEntries ?? false;
            // Folders go through SetToDefaultIfEmpty, as in Load, so a null backup or an empty
            // stored folder still yields the default path.
            DataRootFolder = SetToDefaultIfEmpty(backup?.DataRootFolder, ViewModelEmulatorSettings.defaultRootFolder);
            ScanpackInstallationFolder = SetToDefaultIfEmpty(backup?.ScanpackInstallationFolder, ViewModelEmulatorSettings.defaultScanpackInstallationFolder);
            BridgeStatusIntervalMilliseconds = backup?.BridgeStatusIntervalMilliseconds ?? 250;
            OutputCommandStatements = backup?.OutputCommandStatements ?? false;
            // The window position and size properties are not reassigned here, so Cancel leaves
            // them at their current values.
            OutputSendingBytesStatements = backup?.OutputSendingBytesStatements ?? false;
            // Resets the flag after the assignments above, which may have set it again through the
            // change handler. The handler ignores the notification that this assignment raises.
            ChangesMade = false;
        }

        private void EmulatorSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property except ChangesMade counts as an edit. Without this check, setting
            // ChangesMade to false after Apply or Cancel would raise a notification that sets it
            // straight back to true.
            if (!e.PropertyName.Equals("ChangesMade"))
            {
                ChangesMade = true;
                // The set is a HashSet, so editing the same property several times records its
                // name only once.
                propertiesList.Add(e.PropertyName);
            }
        }
    }
}
