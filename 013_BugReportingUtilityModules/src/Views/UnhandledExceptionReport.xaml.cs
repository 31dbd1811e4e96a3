/*
 * Code-behind for the unhandled exception report window, linking its controls to an
 * UnhandledExceptionReportViewModel taken from DataContext after InitializeComponent. It relays
 * the view model's close and message-box events to the window. Watchers on Validation.HasError for
 * four text boxes keep the view model's IsValidated flags in step with the UI. A close request is
 * cancelled first and the view model's closing work is awaited on a foreground thread. The window
 * closes for real only if that work does not ask to stay open and IsExitOK has been signalled.
 */
using BugReportingUtilityModules.EventArgsObjects;
using BugReportingUtilityModules.Model;
using BugReportingUtilityModules.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BugReportingUtilityModules.Views
{
    /// <summary>
    /// Interaction logic for UnhandledExceptionReport.xaml
    /// </summary>
    public partial class UnhandledExceptionReport : Window
    {
        /// <summary>
        /// Null if DataContext is not an UnhandledExceptionReportViewModel; the constructor would
        /// then throw when subscribing to its events.
        /// </summary>
        private UnhandledExceptionReportViewModel viewModel;
        /// <summary>
        /// One HasError descriptor shared by every add and remove call, so the removals in
        /// OnWindowClosing match the handlers added here.
        /// </summary>
        private DependencyPropertyDescriptor dpdTextBox;
        /// <summary>
        /// Guards against a second Closing event while the first is still being processed.
        /// </summary>
        private bool weAreAlreadyClosing;

        public UnhandledExceptionReport()
        {
            this.InitializeComponent();

            viewModel = this.DataContext as UnhandledExceptionReportViewModel;
            viewModel.CloseWindow += this.CloseView;
            this.Closing += new CancelEventHandler(OnWindowClosing);
            viewModel.DisplayMessageBoxEvent += new EventHandler<EventArgsMessageBoxParameters>(this.ViewModel_DisplayMessageBoxEvent);
            viewModel.Window = this;

            dpdTextBox = DependencyPropertyDescriptor.FromProperty(Validation.HasErrorProperty, typeof(TextBox));
            dpdTextBox.AddValueChanged(this.TextBoxFromEmail, this.HasValidationChangedFromEmail);
            dpdTextBox.AddValueChanged(this.TextBoxCompany, this.HasValidationChangedCompany);
            dpdTextBox.AddValueChanged(this.TextBoxName, this.HasValidationChangedName);
            dpdTextBox.AddValueChanged(this.TextBoxProblemDetails, this.HasValidationChangedProblemDetails);
        }

        private void ViewModel_DisplayMessageBoxEvent(object sender, EventArgsMessageBoxParameters e)
        {
            // Moves the dialog onto the window's UI thread, because the event may come from the
            // closing worker. The handler does not wait for the user's answer.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                MessageBox.Show(this, e.Message, e.Title, e.Button, e.Image);
            }));
        }

        private void HasValidationChangedFromEmail(object sender, EventArgs e)
        {
            // IsValidated is the opposite of the box's HasError value.
            viewModel.FromEmailAddress.IsValidated = !((bool)TextBoxFromEmail.GetValue(Validation.HasErrorProperty));
        }

        private void HasValidationChangedName(object sender, EventArgs e)
        {
            viewModel.Name.IsValidated = !((bool)TextBoxName.GetValue(Validation.HasErrorProperty));
        }

        private void HasValidationChangedCompany(object sender, EventArgs e)
        {
            viewModel.Company.IsValidated = !((bool)TextBoxCompany.GetValue(Validation.HasErrorProperty));
        }

        private void HasValidationChangedProblemDetails(object sender, EventArgs e)
        {
            viewModel.ProblemDetails.IsValidated = !((bool)TextBoxProblemDetails.GetValue(Validation.HasErrorProperty));
        }

        private void CloseView(object sender, EventArgs e)
        {
            // Raises Closing again, so this close also passes through OnWindowClosing.
            this.Close();
        }

        /// <summary>
        /// OnWindowClosing is called from the Closing Event of this window.  It usually has to be called twice.  
        /// This method coordinates the two calls.  There is a bit of sleight of hand here - the first call is
        /// allowed to run.  It will normally Cancel the window closing event and launch the async task to actually
        /// process the window, etc., closing.  It will also launch the async method to queue and post the closing services requests
        /// to be run in the background.  The second call will occur when everything is actually all done.  This includes waiting for
        /// all of the closing services to complete.  When that happens, a WaitHandle method will be released.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Any Closing event during a close in progress is simply cancelled.
            if (this.weAreAlreadyClosing == true)
            {
                e.Cancel = true;
                return;
            }

            this.weAreAlreadyClosing = true;
            // Clears the flag when the block ends, whether the close went ahead, was refused or
            // threw, so the next close request is processed.
            using (new Utilities.DisposeActionCaller(() => { this.weAreAlreadyClosing = false; }))
            {
                var shallWeCancel = false;
                // Set before the first await, because WPF reads e.Cancel as soon as the handler
                // yields.
                e.Cancel = true;
                if (this.viewModel is not null)
                {
                    await Task.Run(async () =>
                    {
                        // A foreground thread keeps the process running until the closing work
                        // ends.
                        Thread.CurrentThread.IsBackground = false;
                        // True means the view model wants the window to stay open.
                        shallWeCancel = await this.viewModel.OnWindowClosing();
                        if (shallWeCancel == false)
                        {
                            // Removes the four watchers added in the constructor before the window
                            // goes away.
                            dpdTextBox.RemoveValueChanged(this.TextBoxFromEmail, this.HasValidationChangedFromEmail);
                            dpdTextBox.RemoveValueChanged(this.TextBoxCompany, this.HasValidationChangedCompany);
                            dpdTextBox.RemoveValueChanged(this.TextBoxName, this.HasValidationChangedName);
                            dpdTextBox.RemoveValueChanged(this.TextBoxProblemDetails, this.HasValidationChangedProblemDetails);
                            // Waits on this worker thread, not the UI thread, until the view model
                            // signals that exit may go ahead.
                            viewModel?.IsExitOK?.WaitOne();
                        }
                    });
                    if (shallWeCancel == false)
                    {
                        // Without detaching first, the next Close would enter this handler again
                        // and be cancelled.
                        this.Closing -= new CancelEventHandler(OnWindowClosing);
                        this.Close();
                    }
                }
            }
        }

        private void TextBoxValidated_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (viewModel is not null)
            {
                // Marks that text has been typed into one of the validated fields.
                viewModel.HasAnyTextBeenEnteredInValidatedField = true;
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Replaces the view model's selection with a new collection. Items that are not
            // ViewModelArticulatedFilePath make the loop cast throw.
            ObservableCollection<IArticulatedFilePath> selectedItems = new();
            foreach (ViewModelArticulatedFilePath item in this.Attachments.SelectedItems)
            {
                selectedItems.Add(item);
            }
            viewModel.SelectedItems = selectedItems;
        }

        private void Binding_TargetUpdatedName(object sender, DataTransferEventArgs e)
        {
            // Validates the text as soon as a bound value arrives, instead of waiting for user
            // input.
            TriggerValidation(TextBoxName.GetBindingExpression(TextBox.TextProperty));
        }

        private void Binding_TargetUpdatedEmail(object sender, DataTransferEventArgs e)
        {
            TriggerValidation(TextBoxFromEmail.GetBindingExpression(TextBox.TextProperty));
        }

        private void Binding_TargetUpdatedCompany(object sender, DataTransferEventArgs e)
        {
            TriggerValidation(TextBoxCompany.GetBindingExpression(TextBox.TextProperty));
        }

        private void TriggerValidation(BindingExpression bindingExpression)
        {
            // The null-conditional calls do nothing for an unbound Text. Otherwise the source is
            // updated first and the rules are run again without another write.
            bindingExpression?.UpdateSource();
            bindingExpression?.ValidateWithoutUpdate();
        }
    }
}
