namespace Utilities
{
    using System;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// This class represents a command (action of MVVM) that can be bound to from MVVM xaml.
    /// </summary>
    public class Command : ICommand
    {
        /// <summary>
        /// This object is used for locking the modification to queryFunc to allow it changed between
        /// different threads.
        /// </summary>
        private readonly object syncObject;

        /// <summary>
        /// This is the action which specifies what we will do when the graphical element invokes the command.
        /// </summary>
        private readonly Action<object> action;

        /// <summary>
        /// This is a callback function which is used to determine whether we can execute the action or not.
        /// </summary>
        private readonly Func<object, bool> queryFunc;

        /// <summary>
        /// This is required to allow raising the CanExecuteChanged event by invoking it from the right thread.
        /// </summary>
        private readonly ViewModelBaseDispatcher viewModelBase;

        /// <summary>
        /// This is the cached result of the last call to the callback function queryFunc.
        /// </summary>
        private bool canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="Command"/> class.
        /// Construct an executable command.
        /// </summary>
        /// <param name="viewModelBase">A reference to a base view model trigger of the command.</param>
        /// <param name="action">This action is performed when the command is trigger from the view.</param>
        /// <param name="queryFunc">This is the function called when attempting to trigger a command. queryFunc can be null (default value). In that case CanExecute is always true</param>
        public Command(ViewModelBaseDispatcher viewModelBase, Action<object> action, Func<object, bool> queryFunc = null)
        {
            this.syncObject = new object();

            // Using an exception here is preferable.
            if (action == null || viewModelBase == null)
            {
                throw new System.Exception("Attempt to instantiate null command.");
            }

            this.action = action;
            this.queryFunc = queryFunc;
            this.viewModelBase = viewModelBase;

            if (queryFunc != null)
            {
                this.canExecute = queryFunc.Invoke(null);
            }
            else
            {
                this.canExecute = true;
            }

            viewModelBase.PropertyChanged += this.ViewModelBase_PropertyChanged;
        }

        /// <summary>
        /// This is a public event related to the ICommand interface, triggered by a UI element
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Checks whether the command can be triggered or not
        /// </summary>
        /// <param name="parameter">This parameter is not used </param>
        /// <returns>True if the command can be executed</returns>
        public bool CanExecute(object parameter)
        {
            return this.canExecute;
        }

        /// <summary>
        /// This is the method to be called when the command is triggered from the view
        /// </summary>
        /// <param name="parameter">This parameter is not used</param>
        public void Execute(object parameter)
        {
            this.action(parameter);
        }

        /// <summary>
        /// This is the method to be called when the view model triggers PropertyChanged.
        /// The method updates the canExecute property.
        /// </summary>
        /// <param name="sender">The view model that triggers PropertyChanged</param>
        /// <param name="e">Arguments provided with the event. They are not used.</param>
        private void ViewModelBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                lock (this.syncObject)
                {
                    var oldCanExecute = this.canExecute;
                    if (this.queryFunc != null)
                    {
                        this.canExecute = this.queryFunc.Invoke(null);
                    }
                    else
                    {
                        this.canExecute = true;
                    }

                    if (this.canExecute != oldCanExecute)
                    {
                        this.viewModelBase.Invoke(
                            () =>
                        {
                            this.CanExecuteChanged?.Invoke(this, new EventArgs());
                        }, DispatcherPriority.Normal);
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Exception caught in PropertyChanged event handling: " + ex);
            }
        }
    }
}
