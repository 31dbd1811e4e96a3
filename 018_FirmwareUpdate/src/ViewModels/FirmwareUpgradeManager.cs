using FirmwareUpdate.EventArguments;
using FirmwareUpdate.Exceptions;
using FirmwareUpdate.Interfaces;
using FirmwareUpdate.Resources;
using FirmwareUpdate.Views;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Extensions;
using FirmwareUpdateUtilities.Interfaces;
using FirmwareUpdateUtilities.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

namespace FirmwareUpdate.ViewModels
{
    /// <summary>
    /// Singleton (Controller)
    /// </summary>
    public class FirmwareUpgradeManager : ViewModelBase, ICultureChanged
    {
        public event EventHandler<EventArgsCultureChanged> CultureChanged;

        public event EventHandler<EventArgs> ApplyRPMButtonStateChanged;

        private string ignoreControllerUpgradeRequestsVersionNumber = null;

        private static object syncObject = new object();

        private static FirmwareUpgradeManager instance = null;

        private System.Windows.Forms.Form loggingForm;

        private System.Timers.Timer TimerConstructDisabledOneShot(uint delaySeconds, ElapsedEventHandler eventHandler)
        {
            System.Timers.Timer timer = new System.Timers.Timer(delaySeconds * 1000.0);

            timer.Elapsed += eventHandler;

            timer.Enabled = false;

            timer.AutoReset = false;

            return timer;
        }

        private uint ApplyRPMButtonStateEnabledClearPeriodSeconds = 15;

        /// <summary>
        /// Handler for timerApplyRPMButtonStateEnabledClear, after period passed but no more qualification processing, clear enabled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerApplyRPMButtonStateEnabledClear_Elapsed(object sender, ElapsedEventArgs e)
        {
            ApplyRPMButtonStateEnabled = false;
        }

        private uint TimerUpgradeCheckPeriodSeconds = 5;

        private void TimerUpgradeCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            PerformCheckForUpgrade();
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public FirmwareUpgradeManager()
        {

            haveWeTimedOutBefore = new HashSet<string>();
            scanPackLock = new object();

            timerApplyRPMButtonStateEnabledClear =
                TimerConstructDisabledOneShot(delaySeconds: ApplyRPMButtonStateEnabledClearPeriodSeconds,
                                    eventHandler: TimerApplyRPMButtonStateEnabledClear_Elapsed);
            timerUpgradeCheck =
                TimerConstructDisabledOneShot(delaySeconds: TimerUpgradeCheckPeriodSeconds,
                                    eventHandler: TimerUpgradeCheck_Elapsed);
        }

        /// <summary>
        /// Creates the ViewModelPassword view model and the
        /// DialogPassword and uses it to show the dialog window.
        /// </summary>
        public DialogResult ShowDialogPassword()
        {
            DialogResult returnValue = DialogResult.Cancel;

            DialogPassword dialogPassword = new DialogPassword(owner: this.loggingForm, viewModelPassword: new ViewModelPassword(this));
            using (new DisposeActionCaller(() => { dialogPassword.Close(); dialogPassword.Dispose(); }))
            {
                returnValue = dialogPassword.ShowDialog();


            }
            return returnValue;

        }

        /// <summary>
        /// Creates the ViewModelFirmwareUpgradeApplyRPM view model and the
        /// DialogFirmwareUpgrade and uses it to show the dialog window.
        /// </summary>
        public DialogResult ShowDialogApplyRPM(Form invokingForm)
        {
            ILoggingWindow loggingInterface = LoggingForm as ILoggingWindow;
            DialogResult returnValue = DialogResult.Cancel;

            ApplyRPMButtonStateEnabled = false;
            timerApplyRPMButtonStateEnabledClear.Stop();

            try
            {
                DialogFirmwareUpgrade upgradeScannerFirmwareDialog = new DialogFirmwareUpgrade(invokingForm, new ViewModelFirmwareUpgradeApplyRPM(this, startPollingThread: true));

                if (upgradeScannerFirmwareDialog != null)
                {
                    using (new DisposeActionCaller(() => {upgradeScannerFirmwareDialog.Close(); upgradeScannerFirmwareDialog.Dispose(); }))
                    {
                        returnValue = upgradeScannerFirmwareDialog.ShowDialog();
                    }
                }

            }
            catch (ExceptionUserCancelledOperation)
            {

            }
            catch (ExceptionValidationFailedTooManyIPGsSelected)
            {
                string message = ResourceSharedControls.ValidationFailedTooManyIPGsSelectedMessageBoxText;
                loggingInterface?.LogMsg(message, ThreeDScanning.EventsMsgType.MSG_CRITICAL_NON_CONTINUABLE_ERROR);
                MessageBox.Show(loggingForm, message, ResourceSharedControls.ValidationFailedTooManyIPGsSelectedMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);


            }
            catch (Exception ex)
            {
                loggingInterface?.LogMsg(string.Format(ResourceSharedControls.ExceptionCaughtDisplayingApplyRPMDialog, ex.Message), ThreeDScanning.EventsMsgType.MSG_CRITICAL_NON_CONTINUABLE_ERROR);
            }

            return returnValue;
        }

        /// <summary>
        /// Creates the ViewModelFirmwareUpgradeUpgrade view model and the
        /// DialogFirmwareUpgrade and uses it to show the dialog window.
        /// </summary>
        public DialogResult ShowDialogUpgradeScannerFirmware(Form invokingForm)
        {
            DialogResult returnValue = DialogResult.Cancel;

            DialogFirmwareUpgrade upgradeScannerFirmwareDialog = new DialogFirmwareUpgrade(invokingForm, new ViewModelFirmwareUpgradeUpgrade(this, startPollingThread: true));

            try
            {
                lock (haveWeTimedOutBefore)
                {
                    haveWeTimedOutBefore.Clear();
                }

                using (new DisposeActionCaller(() => { upgradeScannerFirmwareDialog.Close(); upgradeScannerFirmwareDialog.Dispose(); }))
                {
                    returnValue = upgradeScannerFirmwareDialog.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                (LoggingForm as ILoggingWindow)?.LogMsg(string.Format(ResourceSharedControls.ExceptionCaughtDisplayingUpgradeScannerFirmware, ex.Message), ThreeDScanning.EventsMsgType.MSG_CRITICAL_CONTINUABLE_ERROR);
            }

            return returnValue;
        }

        /// <summary>
        /// Change language on operator request via UI 
        /// </summary>
        /// <param name="cultureInfo"></param>
        public void LocalizeText(System.Globalization.CultureInfo cultureInfo)
        {
            ResourceSharedControls.Culture = cultureInfo;

            // propagate events to all views, that they may fetch the new resources
            if (CultureChanged != null)
            {
                CultureChanged(this, new EventArgsCultureChanged());
            }
        }

        /// <summary>
        /// Whether the Apply RPM button is enabled.  This is used in conjunction with the hotkey enabling
        /// of Apply RPM.  Raises ApplyRPMButtonStateChanged when the value changes.
        /// </summary>
        public bool ApplyRPMButtonStateEnabled
        {
            get
            {
                return applyRPMButtonStateEnabled;
            }
            set
            {
                if (applyRPMButtonStateEnabled != value)
                {
                    applyRPMButtonStateEnabled = value;
                    ApplyRPMButtonStateChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Process the Apply RPM hotkey.  This will enable the button for 15 seconds after which 
        /// the button will be disablled.
        /// </summary>
        public void ProcessHotkey()
        {
            timerApplyRPMButtonStateEnabledClear.Start();
            ApplyRPMButtonStateEnabled = true;
        }

        /// <summary>
        /// The FirmwareUpgradeManager can be used as a singleton using the Instance property.
        /// </summary>
        public static FirmwareUpgradeManager Instance
        {

            get
            {
                lock (syncObject)
                {
                    if (instance == null)
                    {
                        instance = new FirmwareUpgradeManager();
                    }
                }
                return instance;
            }
        }
        public void SetLoggingForm(Form form)
        {
            loggingForm = form;
        }

        public object ScanPackLock
        {
            get
            {
                return scanPackLock;
            }
        }

        public Form LoggingForm
        {
            get
            {
                return loggingForm;
            }
        }

        public IScanControllers GetIScanController()
        {
            return loggingForm as IScanControllers;
        }

        public List<ControllerVersionInfo> GetVersionInfo(ViewModelFirmwareRecord record, uint scannerHandle, object scanPackLock , bool quiet)
        {
            return GetVersionInfo(record, scannerHandle, scanPackLock, quiet, canQuery: null, out bool skipped);
        }

        internal List<ControllerVersionInfo> GetVersionInfo(ViewModelFirmwareRecord record, uint scannerHandle, object scanPackLock, bool quiet, Func<bool> canQuery, out bool skipped)
        {
            VersionInfoHarvester firmwareHarvester = new VersionInfoHarvester(loggingForm as ILoggingWindow);

            bool querySkipped = false;

            var returnValue = Utilities.UtilityMethods.Retry(2000, 5, () => firmwareHarvester.GetVersionInfo(record, scannerHandle, scanPackLock, quiet, canQuery, out querySkipped), (x) => (x != null || querySkipped));

            skipped = querySkipped;

            if (skipped)
            {
                return null;
            }

            string key = record?.Name;


            // See if we need to log that we timed out performing the query once. Used to
            // enable verbose output only in certain conditions.
            lock (haveWeTimedOutBefore)
            {
                if (returnValue == null && !string.IsNullOrEmpty(key) && !record.IsProcessingUpgrade && !haveWeTimedOutBefore.Contains(key))
                {
                    record?.LogMsg(string.Format(ResourceSharedControls.FormatTimedOutFetchingVersionInformationFrom, key), ThreeDScanning.EventsMsgType.MSG_WARNING);
                    haveWeTimedOutBefore.Add(key);
                }


            }



            return returnValue;

        }

        private HashSet<string> haveWeTimedOutBefore;

        public void SetIgnoreControllerUpgradeRequestsVersionNumber(string ignoreControllerUpgradeRequestsVersionNumber)
        {
            this.ignoreControllerUpgradeRequestsVersionNumber = ignoreControllerUpgradeRequestsVersionNumber;
        }

        private bool applyRPMButtonStateEnabled;


        /// <summary>
        /// Lock to disable query on active scan pack or pointers to such
        /// </summary>
        object scanPackLock;

        System.Timers.Timer timerApplyRPMButtonStateEnabledClear;

        System.Timers.Timer timerUpgradeCheck;

        System.Windows.Forms.Form ownerCheckForUpgrade;
        string scannerNameCheckForUpgrade;
        uint sdhCheckForUpgrade;

        public void AbortCheckForUpgrade()
        {
            timerUpgradeCheck.Stop();
        }

        public void CheckForUpgrade(System.Windows.Forms.Form owner, string scannerName, uint sdh)
        {
            ownerCheckForUpgrade = owner;
            scannerNameCheckForUpgrade = scannerName;
            sdhCheckForUpgrade = sdh;
            timerUpgradeCheck.Start();
        }

        /// <summary>
        /// Builds the upgrade view model for the one controller given to CheckForUpgrade (no polling
        /// thread) and, unless the host asked to ignore that version, tells the host through
        /// IScanControllers.InformUpgradableVersionNumber the highest version its board type can take.
        /// </summary>
        void PerformCheckForUpgrade()
        {
            try
            {
                using (var viewModel = new ViewModelFirmwareUpgradeUpgrade(this, false, scannerNameCheckForUpgrade, null, sdhCheckForUpgrade))
                {
                    var record = viewModel.ControllersAll.FirstOrDefault(x => x.Name == scannerNameCheckForUpgrade);
                    if (record?.ControllerVersionInfo == null)
                    {
                        return;
                    }

                    viewModel.SetBoardType(record, record.ControllerVersionInfo);

                    // The map is sorted descending: its first key is the highest available version.
                    var maximumAvailable = viewModel.GetMapVersionsFiles(record.BoardType?.Part)?.Keys.FirstOrDefault();
                    if (maximumAvailable != null && maximumAvailable.VersionCanonical != ignoreControllerUpgradeRequestsVersionNumber)
                    {
                        record.IsUpgradable(maximumAvailable.VersionNumberCanonical);
                    }
                }
            }
            catch (Exception ex)
            {
                (ownerCheckForUpgrade as ILoggingWindow)?.LogMsg(ex.Message, ThreeDScanning.EventsMsgType.Debug);
            }
        }
    }
}
