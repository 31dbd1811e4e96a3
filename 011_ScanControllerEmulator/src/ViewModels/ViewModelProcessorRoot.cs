/*
 * Tracks one accepted TCP connection: it records the remote address and port, writes connection,
 * disconnection and formatted messages to the root view model's main output area, and tears the
 * socket down. Shutdown marks the object as shut down and can create a wait event, which stops the
 * derived receive loop through ContinueProcessing. It then waits up to one second for that loop to
 * signal, runs the derived OnShutdown hook and disconnects. DisconnectAndDispose and Shutdown
 * share one lock, so the socket is closed at most once. Derived classes report their kind through
 * the virtual IsTCP... and IsWeb flags.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Utilities;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
  /// <summary>
  /// Abstract base; derived processors supply OnShutdown and do the work on the socket while
  /// ContinueProcessing is true.
  /// </summary>
  public abstract class ViewModelProcessorRoot : ViewModelBaseDispatcher
  {
    //---------------------------------------------------------------------------
    #region Instance data
    //---------------------------------------------------------------------------
    private bool                isShutDown;
    private ViewModelMain       root;
    private ViewModelTCPListener parent;

    /// <summary>
    /// Stays null while the connection runs normally. Only Shutdown assigns it, and only when the
    /// caller asks to wait; once it exists, the receive loop stops.
    /// </summary>
    private AutoResetEvent       shutdownARE     = null;

    private Socket               socketReceiving = null;
    private IPAddress            foreignIPAddress;
    private int                  foreignPort     = 0;
    private IPEndPoint           foreignEndPoint  = null;

    /// <summary>
    /// Guards the socket teardown in DisconnectAndDispose and the whole Shutdown sequence; C#
    /// monitors are reentrant, so Shutdown can call DisconnectAndDispose while holding it.
    /// </summary>
    private  Object              syncLockShutdown = new object();
    /// <summary>
    /// Optional text appended in brackets to the "Disconnecting..." message; null or empty prints
    /// the plain message.
    /// </summary>
    private string               disconnectionAddendum;
    #endregion Instance data

    //---------------------------------------------------------------------------
    #region Constructors
    //---------------------------------------------------------------------------
    public ViewModelProcessorRoot(ViewModelMain root, ViewModelTCPListener parent, Socket socketReceiving)
    {
      this.root = root;
      this.parent = parent;
      this.socketReceiving = socketReceiving;

      // RemoteEndPoint is cast with as, so a non-IP endpoint leaves the address null and the port
      // 0, and NotifyConnected then prints "No IP Address".
      this.foreignEndPoint = socketReceiving.RemoteEndPoint as IPEndPoint;
      this.foreignIPAddress = foreignEndPoint?.Address;
      this.foreignPort = foreignEndPoint?.Port ?? 0;
    }
    #endregion Constructors

    //---------------------------------------------------------------------------
    #region Properties
    //---------------------------------------------------------------------------
    protected bool ContinueProcessing
    {
      // Processing ends on any of three conditions: Shutdown has created the wait event,
      // DisconnectAndDispose has cleared the socket, or the socket reports it is no longer
      // connected.
      get { return ShutdownARE == null && SocketReceiving != null && SocketReceiving.Connected; }
    }
    #endregion Properties

    //---------------------------------------------------------------------------
    #region Output methods
    //---------------------------------------------------------------------------
    protected void Notify(string format, params object[] parms)
    {
      // The string is formatted only when main screen output is on, so disabled output skips the
      // string.Format work; each message is tagged with the foreign port and the listener's
      // originator and source.
      if (root.IsMainScreenOutputEnabled)
      {
        var str = string.Format(format, parms);
        root.OutputAreaMain.Write(new DisplayMessageWithCRLF(ForeignPort, parent.MessageOriginator, str, parent.IncomingMessageSource));
      }
    }
    
    protected void NotifyConnected()
    {
      if (root.IsMainScreenOutputEnabled)
      {
        var str = string.Format("Connected to: {0} [{1}]", ForeignIPAddress?.ToString() ?? "No IP Address", ForeignPort);
        root.OutputAreaMain.Write(new DisplayMessageWithCRLF(ForeignPort, parent.MessageOriginator, str, parent.IncomingMessageSource));
      }
    }
    #endregion Output methods

    //---------------------------------------------------------------------------
    #region Housekeeping
    //---------------------------------------------------------------------------
    protected void DisconnectAndDispose(bool verbose = true)
    {
      try
      {
        lock(syncLockShutdown)
        {
          // A null socket means an earlier call already disconnected, so repeat calls write
          // nothing and do nothing.
          if (SocketReceiving != null)
          {
            if (verbose)
            {
              var str = string.IsNullOrEmpty(disconnectionAddendum) ? "Disconnecting...\r\n" : "Disconnecting... [" + disconnectionAddendum + "]\r\n";
              root.OutputAreaMain.Write(new DisplayMessage(ForeignPort, parent.MessageOriginator, str, DisplayMessage.MessageSource.Disconnection));
            }

            // Shutdown can throw on a socket the peer has already dropped; ignoring that
            // SocketException lets Close and Dispose still run.
            try { SocketReceiving.Shutdown(SocketShutdown.Both); }
            catch (SocketException) { }
            SocketReceiving.Close();
            SocketReceiving.Dispose();
            // Clearing the socket through the property makes ContinueProcessing false for any loop
            // still running and raises a change notification.
            SocketReceiving = null;

            if (verbose)
            {
              var str = "Disconnected...\r\n";
              root.OutputAreaMain.Write(new DisplayMessage(ForeignPort, parent.MessageOriginator, str, DisplayMessage.MessageSource.Connection));
            }
          }
        }
      }
      catch (Exception) { }
    }
    
    /// <summary>
    /// pleaseWait defaults to true; passing false skips the event, so Shutdown does not wait for
    /// the receive loop.
    /// </summary>
    public void Shutdown(bool pleaseWait = true)
    {
      lock(syncLockShutdown)
      {
        // The flag makes the body run once: a second call, or a call after the receive task has
        // set IsShutDown itself, returns without disconnecting.
        if(!isShutDown)
        {
          IsShutDown = true;

          // The event is assigned to the field directly, so no property change is raised for it;
          // once it is non-null, ContinueProcessing is false.
          if(pleaseWait)
            shutdownARE = new AutoResetEvent(false);

          // Waits at most 1000 ms for the receive loop to Set the event at the end of its current
          // pass; if the loop is blocked in a receive, the wait times out. With no event, the ?.
          // skips the wait.
          shutdownARE?.WaitOne(1000);

          try
          {
            // Derived cleanup runs before the socket is closed; an exception from it or from
            // disconnecting is swallowed here.
            OnShutdown();

            shutdownARE?.Dispose();
            DisconnectAndDispose();
          }
          catch(Exception) {  }
        }
      }
    }
    
    /// <summary>
    /// Called by Shutdown while the lock is held and before the socket is closed.
    /// </summary>
    protected abstract void OnShutdown();
    #endregion Housekeeping

    //---------------------------------------------------------------------------
    #region Properties (the rest)
    //---------------------------------------------------------------------------
    public bool IsShutDown
    {
      get
      {
        return isShutDown;
      }
      set
      {
        // These property setters raise PropertyChanged only when the value actually changes.
        if (isShutDown != value)
        {
          isShutDown = value;
          OnPropertyChanged("IsShutDown");
        }
      }
    }
    
    public IPEndPoint ForeignEndPoint
    {
      get
      {
        return foreignEndPoint;
      }
      protected set
      {
        if (value != foreignEndPoint)
        {
          foreignEndPoint = value;
          OnPropertyChanged("ForeignEndPoint");
        }
      }
    }
    
    public IPAddress ForeignIPAddress
    {
      get
      {
        return foreignIPAddress;
      }
      protected set
      {
        if (value != foreignIPAddress)
        {
          foreignIPAddress = value;
          OnPropertyChanged("ForeignIPAddress");
        }
      }
    }

    public int ForeignPort
    {
      get
      {
        return foreignPort;
      }
      protected set
      {
        if (value != foreignPort)
        {
          foreignPort = value;
          OnPropertyChanged("ForeignPort");
        }
      }
    }

    protected ViewModelMain Root
    {
      get
      {
        return root;
      }
      set
      {
        if (value != root)
        {
          root = value;
          OnPropertyChanged("Root");
        }
      }
    }

    public ViewModelTCPListener Parent
    {
      get
      {
        return parent;
      }
      protected set
      {
        if (value != parent)
        {
          parent = value;
          OnPropertyChanged("Parent");
        }
      }
    }

    protected AutoResetEvent ShutdownARE
    {
      get
      {
        return shutdownARE;
      }
      set
      {
        if (value != shutdownARE)
        {
          shutdownARE = value;
          OnPropertyChanged("ShutdownARE");
        }
      }
    }
    
    protected Socket SocketReceiving
    {
      get
      {
        return socketReceiving;
      }
      set
      {
        if(value != socketReceiving)
        {
          socketReceiving = value;
          OnPropertyChanged("SocketReceiving");
        }
      }
    }

    protected string DisconnectionAddendum
    {
      get
      {
        return disconnectionAddendum;
      }
      set
      {
        if (value != disconnectionAddendum)
        {
          disconnectionAddendum = value;
          OnPropertyChanged("DisconnectionAddendum");
        }
      }
    }

    /// <summary>
    /// The kind flags default to false; each derived processor overrides the one that describes it.
    /// </summary>
    public virtual bool IsTCPSignalMonitor
    {
      get
      {
        return false;
      }
    }

    public virtual bool IsTCPMessages
    {
      get
      {
        return false;
      }
    }

    public virtual bool IsTCPCommands
    {
      get
      {
        return false;
      }
    }

    public virtual bool IsWeb
    {
      get
      {
        return false;
      }
    }
    #endregion Properties (the rest)
  }
}
