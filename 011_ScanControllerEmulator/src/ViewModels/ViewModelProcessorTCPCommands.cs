/*
 * A command connection processor that keeps the inherited message handling unchanged and only
 * changes how it reports itself. It claims to be a TCP command processor, reports itself as not a
 * message processor, and exposes its live connection state as IsConnectedCommands.
 */
using System.Net.Sockets;

namespace ScanControllerEmulator.ViewModels
{
  public class ViewModelProcessorTCPCommands : ViewModelProcessorTCPMessages
  {
    #region Instance data
    #endregion Instance data

    #region Constructors
    public ViewModelProcessorTCPCommands
    (
      ViewModelMain           root,
      ViewModelTCPListener    parent,
      Socket                  socketReceiving
    )
      : base(root, parent, socketReceiving)
    {

    }
    #endregion Constructors

    #region Properties
    #endregion Properties

    #region Methods
    #endregion Methods

    #region Abstract methods
    #endregion Abstract methods

    #region Overrides methods
    #endregion Overrides methods

    #region Misc methods
    #endregion Misc methods

    #region Properties (the rest)
    public override bool IsConnectedCommands
    {
      get
      {
        // Mirrors IsConnected, so it becomes false once the socket is cleared or drops.
        return IsConnected;
      }
    }
    public override bool IsTCPCommands
    {
      get
      {
        return true;
      }
    }

    public override bool IsTCPMessages
    {
      get
      {
        return false;
      }
    }
    #endregion Properties (the rest)
  }
}
