using System;
using System.Linq;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Utilities
{
    /// <summary>
    /// This class implements the ViewModelBase of MVVM design
    /// It also provides access to the Dispatcher from the ViewModel and Model
    /// </summary>
    public class ViewModelBaseDispatcher : DisposeBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        private bool isDisposed;

        //
        //  When instantiating a class based on this interface always use the Dispatcher
        //  object from the user interface thread which instantiates the class derived from 
        //  this interface. Otherwise you will be facing issues between the main thread and
        //  the non-user interface thread.
        //
        /// <summary>
        /// This is a reference to the Dispatcher object used to access the Main Thread from a view model
        /// </summary>
        private static Dispatcher dispatcher;

        public ViewModelBaseDispatcher() { }

        /// <summary>
        /// Store the reference to the main/app thread dispatcher object into a static variable.
        /// </summary>
        /// <param name="dispatcher">
        /// The dispatcher.
        /// </param>
        public ViewModelBaseDispatcher(Dispatcher dispatcher)
        {
            ViewModelBaseDispatcher.dispatcher = dispatcher;
        }

        /// <summary>
        /// This method calls the Dispatcher BeginInvoke to perform an asynchronous action on the main thread.
        /// BeginInvoke will request to call action from the main thread in an asynchronous way.
        /// This function can be used to transmit information from the connection thread back to the main one using an Action<...> delegate.
        /// </summary>
        /// <param name="action">This action is executed from the main thread.</param>
        /// <param name="dispPrio">
        /// The disp prio.
        /// </param>
        public void BeginInvoke(Action action, DispatcherPriority dispPrio = DispatcherPriority.Normal)
        {
            dispatcher.BeginInvoke(action, dispPrio);
        }

        /// <summary>
        /// This method calls the Dispatcher Invoke to perform a synchronous action on the main thread.
        /// Invoke will request to call action from the main thread.
        /// This function can be used to transmit information from the connection thread back to the main one using an Action<...> delegate.
        /// </summary>
        /// <param name="action">This action is executed from the main thread.</param>
        /// <param name="dispPrio">
        /// The disp prio.
        /// </param>
        public void Invoke(Action action, DispatcherPriority dispPrio = DispatcherPriority.Normal)
        {
            if (dispatcher.CheckAccess())
            {
            	action();
			}
			else
			{
				dispatcher.Invoke(action, dispPrio);
			}
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IDisposable implementation

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            UtilityMethods.DisposeImplementation(disposing, ref this.isDisposed, null, () => { base.Dispose(disposing); }, null);
        }

        #endregion
    }
}
