namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// Class SystemInformationCollectionProgress.
    /// Implements the <see cref="BugReportingUtilityModules.ViewModel.ViewModelBase" />
    /// </summary>
    /// <seealso cref="BugReportingUtilityModules.ViewModel.ViewModelBase" />
    public sealed class SystemInformationCollectionProgress : ViewModelBase
    {
        private int totalItems;
        private int itemsCollected;
        private string progressBarMessage = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInformationCollectionProgress" /> class.
        /// </summary>
        public SystemInformationCollectionProgress()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            TotalItems = 0;
            ItemsCollected = 0;
            ProgressBarMessage = string.Empty;
        }

        /// <summary>
        /// Cleanups the specified progress bar message.
        /// </summary>
        /// <param name="progressBarMessage">The progress bar message.</param>
        public void Cleanup(string progressBarMessage = null)
        {
            if (string.IsNullOrEmpty(progressBarMessage))
            {
                this.Initialize();
                return;
            }

            ProgressBarMessage = progressBarMessage;
        }

        /// <summary>
        /// Gets or sets the total items.
        /// </summary>
        /// <value>The total items.</value>
        public int TotalItems
        {
            get { return this.totalItems; }
            set
            {
                if (this.totalItems != value)
                {
                    this.totalItems = value;
                    OnPropertyChanged("TotalItems");
                }
            }
        }

        /// <summary>
        /// Gets or sets the items collected.
        /// </summary>
        /// <value>The items collected.</value>
        public int ItemsCollected
        {
            get { return this.itemsCollected; }
            set
            {
                if (this.itemsCollected != value)
                {
                    this.itemsCollected = value;
                    OnPropertyChanged("ItemsCollected");
                }
            }
        }

        /// <summary>
        /// Gets or sets the progress bar message.
        /// </summary>
        /// <value>The progress bar message.</value>
        public string ProgressBarMessage
        {
            get { return this.progressBarMessage; }
            set
            {
                if (this.progressBarMessage != value)
                {
                    this.progressBarMessage = value;
                    OnPropertyChanged("ProgressBarMessage");
                }
            }
        }
    }
}
