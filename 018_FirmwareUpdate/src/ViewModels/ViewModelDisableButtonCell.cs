/*
 * Base for a button cell that can be disabled and carries one caption for the enabled state and
 * one for the disabled state. Each setter raises a change notification only when the value
 * actually changes.
 */
using FirmwareUpdateUtilities.ViewModels;

namespace FirmwareUpdate.ViewModels
{
    public abstract class ViewModelDisableButtonCell : ViewModelBase
    {
        private bool isEnabled;
        private string buttonText;
        private string buttonTextDisabled;

        public ViewModelDisableButtonCell()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// Subclasses fill ButtonText and ButtonTextDisabled here; the derived constructors call it
        /// after this constructor has enabled the cell.
        /// </summary>
        public abstract void LocalizeText();

        public bool IsEnabled { get { return isEnabled; } set { if (isEnabled != value) { isEnabled = value; OnPropertyChanged(nameof(IsEnabled)); } } }
        public string ButtonText { get { return buttonText; } set { if (buttonText != value) { buttonText = value; OnPropertyChanged(nameof(ButtonText)); } } }
        public string ButtonTextDisabled { get { return buttonTextDisabled; } set { if (buttonTextDisabled != value) { buttonTextDisabled = value; OnPropertyChanged(nameof(ButtonTextDisabled)); } } }
    }
}
