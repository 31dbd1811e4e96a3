/*
 * Supplies localized texts for a password dialog. The title, label and both button captions are
 * read from ResourceSharedControls at construction and read again each time the culture source
 * reports a change. Each setter raises PropertyChanged only when its text differs, so a culture
 * switch that leaves a string unchanged raises no notification for it.
 */
using FirmwareUpdate.Resources;
using FirmwareUpdate.Interfaces;
using FirmwareUpdate.EventArguments;


namespace FirmwareUpdate.ViewModels
{
    public class ViewModelPassword : ViewModelLocalizable
    {
        #region Fields


        string dialogTitle;
        string labelText;
        string buttonOKText;
        string buttonCancelText;

        #endregion
        #region Constructors
        /// <summary>
        /// By the time LocalizeText fills the four texts, the base constructor has already
        /// subscribed to culture changes, so any change arriving afterwards re-reads them.
        /// </summary>
        public ViewModelPassword(ICultureChanged cultureChanged) :
            base(cultureChanged)
        {
            LocalizeText();
            dialogTitle = ResourceSharedControls.ViewModelPasswordDialogTitle;
        }

        #endregion
        #region Methods
        #region Localization

        /// <summary>
        /// The resource properties are looked up on every call, which is what lets a later culture
        /// pick up new strings. All four values go through the setters so that bound controls
        /// receive notifications.
        /// </summary>
        private void LocalizeText()
        {
            DialogTitle = ResourceSharedControls.ViewModelPasswordDialogTitle;
            LabelText = ResourceSharedControls.ViewModelPasswordLabelText;
            ButtonOKText = ResourceSharedControls.ViewModelPasswordButtonOKText;
            ButtonCancelText = ResourceSharedControls.ViewModelPasswordButtonCancelText;

        }

        #endregion
        /// <summary>
        /// The base class calls this before it re-raises CultureChanged, so listeners of this
        /// object already see the new texts.
        /// </summary>
        public override void OnCultureChanged(object sender, EventArgsCultureChanged e)
        {
            LocalizeText();
        }
        #endregion
        #region BoundFields



        public string DialogTitle 
        {
            get
            {
                return dialogTitle;
            }
            set
            {
                if (dialogTitle != value)
                {
                    dialogTitle = value;
                    OnPropertyChanged("DialogTitle");
                }
            }
           
        }

        public string LabelText
        {
            get
            {
                return labelText;
            }
            set
            {
                if (labelText != value)
                {
                    labelText = value;
                    OnPropertyChanged("LabelText");
                }
            }
        }

        public string ButtonOKText
        {
            get
            {
                return buttonOKText;
            }
            set
            {
                if (buttonOKText != value)
                {
                    buttonOKText = value;
                    OnPropertyChanged("ButtonOKText");
                }
            }
        }

        public string ButtonCancelText
        {
            get
            {
                return buttonCancelText;
            }
            set
            {
                if (buttonCancelText != value)
                {
                    buttonCancelText = value;
                    OnPropertyChanged("ButtonCancelText");
                }
            }
        }
        #endregion
    }
}
