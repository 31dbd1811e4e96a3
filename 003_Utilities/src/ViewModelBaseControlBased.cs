using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Utilities
{
	public abstract class ViewModelBaseControlBased : DisposeBase, INotifyPropertyChanged
	{
		#region Static Variables

		private static Control control;

		#endregion

		/// <summary>
		/// This function should be called at the very beginning of the app main() to enable Invoke and BeginInvoke to work.
		/// </summary>
		/// <param name="mainControl">Control that can be used to disppatch commands to the main thread.</param>
		public static void SetControl(Control mainControl)
		{
			ViewModelBaseControlBased.control = mainControl;
		}

        /// <summary>
        /// This event is required by the INotifyPropertyChanged interface
        /// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#region Public Methods and Operators

        /// <summary>
        /// The on property changed.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
		public void OnPropertyChanged([CallerMemberName] string name = "")
		{
			if (this.PropertyChanged != null)
			{
				this.Invoke(() => { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); });
			}
		}

		#endregion

        /// <summary>
        /// The ViewModelBase constructor.
        /// </summary>
        /// <param name="control">
        /// A reference to the main control, this will be used to Invoke and BeginInvoke.
        /// It also makes sure that this class will be created from the main thread.
        /// </param>
		public ViewModelBaseControlBased(Control control)
		{
			ViewModelBaseControlBased.control = control;
		}

        /// <summary>
        /// The ViewModelBase constructor.
        /// </summary>
        public ViewModelBaseControlBased()
		{
        }

		/// <summary>
		/// This method calls BeginInvoke from the main control if it exists.
		/// BeginInvoke will request to call action from the main thread in an asynchronous way.
		/// This function can be used to transmit information from the connection thread back to the main one using an Action<...> delegate.
		/// </summary>
		/// <param name="action">This action is executed from the main thread.</param>
		public void BeginInvoke(Action action)
		{
			if (ViewModelBaseControlBased.control.IsHandleCreated)
			{
				ViewModelBaseControlBased.control.BeginInvoke(action);
			}
		}

		/// <summary>
		/// Calls invoke on the action, but only if the action doesn't already occur on the same thread.
		/// </summary>
		/// <param name="action">
		/// This action is executed from the main thread.
		/// This function can be used to execute a command from a background thread on the UI.
		/// </param>
		public void Invoke(Action action)
		{
			if (ViewModelBaseControlBased.control.IsHandleCreated)
			{
				if (ViewModelBaseControlBased.control.InvokeRequired)
				{
					ViewModelBaseControlBased.control.Invoke(action);
				}
				else
				{
                    // it's already invoked!
					action();
				}
			}
		}
	}
}
