/*
 * Base for view models whose text depends on culture. It subscribes to a source's CultureChanged
 * event, lets the subclass re-localize, then re-raises the event from itself so downstream
 * listeners see the updated text.
 */
using System;
using FirmwareUpdate.Interfaces;
using FirmwareUpdate.Resources;
using FirmwareUpdate.ViewModels;
using FirmwareUpdateUtilities.Interfaces;
using FirmwareUpdateUtilities.ViewModels;
using ScanPackHelper;
using FirmwareUpdate.EventArguments;

namespace FirmwareUpdate.ViewModels
{
    public abstract class ViewModelLocalizable : ViewModelBase, ICultureChanged
    {
        #region Fields


        private ILoggingWindow loggingWindow;
        private ICultureChanged cultureChanged;
        public event EventHandler<EventArgsCultureChanged> CultureChanged;


        #endregion
        public ViewModelLocalizable(ICultureChanged cultureChanged)
        {
            // This is null unless the source is a FirmwareUpgradeManager whose LoggingForm
            // implements ILoggingWindow, so LoggingWindow may be null.
            loggingWindow = (cultureChanged as FirmwareUpgradeManager)?.LoggingForm as ILoggingWindow;
            this.cultureChanged = cultureChanged;
            if(cultureChanged!=null)
            { 
                cultureChanged.CultureChanged += ViewModelLocalizable_CultureChanged;
            }
        }

        private void ViewModelLocalizable_CultureChanged(object sender, EventArgsCultureChanged e)
        {
            // The subclass updates its text before the re-raise; reversing the order would let
            // listeners read stale strings.
            OnCultureChanged(sender, e);
            CultureChanged?.Invoke(this, e);
        }
        public ILoggingWindow LoggingWindow 
        { 
            get
            {
                return loggingWindow;
            } 
        }
        public abstract void OnCultureChanged(object sender, EventArgsCultureChanged e);

    }
}
