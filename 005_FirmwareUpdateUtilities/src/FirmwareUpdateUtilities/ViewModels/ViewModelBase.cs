/*
 * Base class for the view models. It raises PropertyChanged on the UI thread of one Control shared
 * by every instance, and it supplies the dispose pattern. The control must be set, through
 * SetControl or the Control constructor, before any handler is attached. OnPropertyChanged calls
 * Invoke only when a handler exists, and Invoke reads the control.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FirmwareUpdateUtilities.ViewModels
{
  public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
  {
    private bool isDisposed;
    public event PropertyChangedEventHandler PropertyChanged;
    public void OnPropertyChanged([CallerMemberName] string name = "")
    {
      if (null != this.PropertyChanged)
      {
        Invoke(() => { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); });
      }
    }

    /// <summary>
    /// Static, so the last control passed to SetControl or to the constructor serves all view
    /// models.
    /// </summary>
    private static Control control;

    public static void SetControl(Control mainControl)
    {
      control = mainControl;
    }

    public ViewModelBase(Control control)
    {
      ViewModelBase.control = control;
    }

    public ViewModelBase()
    {

    }

    public void BeginInvoke(Action action)
    {
      if (control.IsHandleCreated)
      {
        control.BeginInvoke((Delegate)action);
      }
    }

    public void Invoke(Action action)
    {
      // Until the control's window handle exists, the action is dropped and no event is raised.
      if (control.IsHandleCreated)
      {
        if (control.InvokeRequired)
        {
          // Control.Invoke blocks the calling thread until the UI thread has run the action.
          control.Invoke((Delegate)action);
        }
        else
        {
          action.Invoke();
        }
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      UtilityMethods.DisposeImplementation(
        disposing,
        ref isDisposed,
        () =>
        {
        },
        () =>
        {
        }
      );
    }

    public static bool DisposeAndNull<T>(ref T reference) where T : class, IDisposable
    {
      bool ret = true;

      if (null != (object)reference)
      {
        try
        {
          reference.Dispose();
        }
        catch (Exception)
        {
          ret = false;
        }

        // The reference is set to null even when Dispose throws; the result is false only in that
        // case, and true for a null reference.
        reference = null;
      }

      return ret;
    }
  }
}
