/*
 * Lets the user choose a laser, a lens and a servo from lists loaded at construction from three
 * subfolders of a root folder, and then commit that choice. Each selection setter rebuilds a
 * group-box title that names the chosen items. Once a servo is chosen, the title also says whether
 * the selection equals the committed one. CommandConfigure is enabled only when all three items
 * are chosen and no commit is running. It copies the selections into the configured fields on a
 * worker task, hides the main window through the parent view model, and refreshes the title.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    public class ViewModelConfiguration : ViewModelBaseDispatcher
    {
        private bool taskExecuting;
        private string groupBoxConfigurationTitle;
        private string laserTitle;
        private string lensTitle;
        private string servoTitle;
        private string configureText;
        private ViewModelMain viewModelMain; 
        private ConfigurationLaser selectedLaser;
        private ConfigurationLens selectedLens;
        private ConfigurationServo selectedServo;
        /// <summary>
        /// Holds the committed choice and is set only by CommandConfigure. It is compared against
        /// the selections to choose between "Configured." and "Selected." in the title.
        /// </summary>
        private ConfigurationLaser configuraedLaser;
        private ConfigurationLens configuraedLens;
        private ConfigurationServo configuraedServo;
        private ObservableCollection<ConfigurationLaser> laserSource;
        private ObservableCollection<ConfigurationLens> lensSource;
        private ObservableCollection<ConfigurationServo> servoSource;
        /// <summary>
        /// When an item is selected, appends two spaces, the title and the item's name, and reports
        /// whether it did so; a null item adds nothing and returns false.
        /// </summary>
        private bool AppendConfiguration(StringBuilder sb, string title, Configuration configurationSelected)
        {
            bool configurationItemAvailable = false;
            if (configurationSelected != null)
            {
                configurationItemAvailable = true;
                sb.Append("  ").Append(title).Append(": ").Append(configurationSelected.Name);
            }

            return configurationItemAvailable;
        }

        private void ConstructAndSetConfigurationTitle()
        {
            var sb = new StringBuilder("Configuration:");
            AppendConfiguration(sb, "Laser", selectedLaser);
            AppendConfiguration(sb, "Lens", selectedLens);
            // Only the servo result decides whether a status word is added. With a laser A and a
            // lens B but no servo, the title reads "Configuration:  Laser: A  Lens: B" with no
            // suffix.
            if (AppendConfiguration(sb, "Servo", selectedServo))
            {
                sb.Append(" ").Append(SelectedConfigurationIsConfiguredConfiguration ? "Configured." : "Selected.");
            }

            GroupBoxConfigurationTitle = sb.ToString();
        }

        /// <summary>
        /// A null selection never matches, even when the configured item is also null, so the title
        /// cannot read "Configured." before anything has been committed. Items are compared with
        /// the == operator.
        /// </summary>
        private bool match(Configuration selectedItem, Configuration configuredItem) => (selectedItem != null) && (selectedItem == configuredItem);

        private bool SelectedConfigurationIsConfiguredConfiguration
        {
            // True only when each of the three selections matches its configured item.
            get => match(selectedLaser, configuraedLaser) && match(selectedLens, configuraedLens) && match(selectedServo, configuraedServo);
        }

        public ViewModelConfiguration(ViewModelMain viewModelMain, string rootFolder)
        {
            this.viewModelMain = viewModelMain;
            laserTitle = "Select Laser:";
            lensTitle = "Select Lens:";
            servoTitle = "Select Servo:";
            configureText = "Configure";
            var configurationFactoryLaser = new ConfigurationFactory<ConfigurationLaser>();
            // Each list is built by ConfigurationFactory from its own subfolder under rootFolder:
            // Lasers, Lenses and Servos.
            laserSource = configurationFactoryLaser.Construct(Path.Combine(rootFolder, "Lasers"));

            var configurationFactoryLens = new ConfigurationFactory<ConfigurationLens>();
            lensSource = configurationFactoryLens.Construct(Path.Combine(rootFolder, "Lenses"));

            var configurationFactoryServo = new ConfigurationFactory<ConfigurationServo>();
            servoSource = configurationFactoryServo.Construct(Path.Combine(rootFolder, "Servos"));

            // Run once here so the title exists before any selection is made. With nothing
            // selected it is just "Configuration:".
            ConstructAndSetConfigurationTitle();
            // The second lambda is the can-execute check. It requires all three selections and no
            // commit in progress.
            CommandConfigure = new Command(this,
                (o) => {
                    // The work runs on a thread-pool task, so the property setters and the title
                    // rebuild below run off the calling thread.
                    Task.Run(() =>
                    {
                        try
                        {
                            // The parent view model's window flag is cleared before the copy;
                            // nothing in this method sets it back.
                            viewModelMain.IsMainWindowVisible = false;
                            // While TaskExecuting is true, the can-execute check returns false,
                            // which blocks a second commit.
                            TaskExecuting = true;
                            configuraedLaser = selectedLaser;
                            configuraedLens = selectedLens;
                            configuraedServo = selectedServo;
                            // Rebuilt after the copy so the match check sees the new configured
                            // items and the title ends with "Configured.".
                            ConstructAndSetConfigurationTitle();
                        }
                        catch
                        {
                            //ignore
                        }
                        finally
                        {
                            // Runs even when an exception was swallowed above, so the command
                            // becomes available again.
                            TaskExecuting = false;
                        }
                    });
                },
                (o) => !taskExecuting && (selectedLaser != null) && (selectedLens != null) && (selectedServo != null)
                );
        }

        public ICommand CommandConfigure { get; private set; }

        public string GroupBoxConfigurationTitle
        {
            get => groupBoxConfigurationTitle;

            set
            {
                if (groupBoxConfigurationTitle != value)
                {
                    groupBoxConfigurationTitle = value;
                    // Raises the notification with an explicit name, unlike the other setters
                    // here, which rely on the caller-name default.
                    OnPropertyChanged("GroupBoxConfigurationTitle");
                }
            }
        }

        public string LaserTitle
        {
            get => laserTitle;

            set
            {
                if (laserTitle != value)
                {
                    laserTitle = value;
                    OnPropertyChanged();
                }
            }
        }

        public string LensTitle
        {
            get => lensTitle;

            set
            {
                if (lensTitle != value)
                {
                    lensTitle = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ServoTitle
        {
            get => servoTitle;

            set
            {
                if (servoTitle != value)
                {
                    servoTitle = value;
                    OnPropertyChanged();
                }
            }
        }

        public ObservableCollection<ConfigurationLaser> LaserSource
        {
            get => laserSource;

            set
            {
                if (laserSource != value)
                {
                    laserSource = value;
                    OnPropertyChanged();
                }
            }
        }

        public ObservableCollection<ConfigurationLens> LensSource
        {
            get => lensSource;

            set
            {
                if (lensSource != value)
                {
                    lensSource = value;
                    OnPropertyChanged();
                }
            }
        }

        public ObservableCollection<ConfigurationServo> ServoSource
        {
            get => servoSource;

            set
            {
                if (servoSource != value)
                {
                    servoSource = value;
                    OnPropertyChanged();
                }
            }
        }

        public ConfigurationLaser SelectedLaser
        {
            get => selectedLaser;

            set
            {
                if (selectedLaser != value)
                {
                    selectedLaser = value;
                    // The title is rebuilt before this property's own notification, so the title's
                    // change event fires first. The lens and servo setters follow the same order.
                    ConstructAndSetConfigurationTitle();
                    OnPropertyChanged();
                }
            }
        }

        public ConfigurationLens SelectedLens
        {
            get => selectedLens;

            set
            {
                if (selectedLens != value)
                {
                    selectedLens = value;
                    ConstructAndSetConfigurationTitle();
                    OnPropertyChanged();
                }
            }
        }

        public ConfigurationServo SelectedServo
        {
            get => selectedServo;

            set
            {
                if (selectedServo != value)
                {
                    selectedServo = value;
                    ConstructAndSetConfigurationTitle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Set to true and then to false by the CommandConfigure task; while true, the command is
        /// disabled.
        /// </summary>
        public bool TaskExecuting
        {
            get => taskExecuting;

            set
            {
                if (taskExecuting != value)
                {
                    taskExecuting = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ConfigureText
        {
            get => configureText;

            set
            {
                if (configureText != value)
                {
                    configureText = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
