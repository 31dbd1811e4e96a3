using System;
using System.ComponentModel;
using System.Windows.Forms;
using FirmwareUpdate.ViewModels;
using Utilities;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// Password dialog bound to a <see cref="ViewModelPassword"/>
    /// </summary>
    public partial class DialogPassword : FormLocalizable<ViewModelPassword>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Owner form</param>
        /// <param name="viewModelPassword">Data context of the dialog</param>
        public DialogPassword(Form owner, ViewModelPassword viewModelPassword) : base(owner, viewModelPassword)
        {
            // Keep data context strongly typed for building bindings.
            DataContext = viewModelPassword;

            if (DataContext != null)
            {
                DataContext.PropertyChanged += DataContext_PropertyChanged;
            }

            InitializeComponent();

            bindingSourceViewModelPassword.DataSource = DataContext;

            evrariaScanButtonCancel.Click += EvrariaScanButtonCancel_Click;
            evrariaScanButtonOK.Click += EvrariaScanButtonOK_Click;
            DataContext_PropertyChanged(null, null);
        }

        /// <summary>
        /// OK button clicked event handler
        /// </summary>
        private void EvrariaScanButtonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancel button clicked event handler
        /// </summary>
        private void EvrariaScanButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// DataContext property changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (e == null || string.Compare(e.PropertyName, "DialogTitle", StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.Text = DataContext.DialogTitle;
            }



        }
    }
}
