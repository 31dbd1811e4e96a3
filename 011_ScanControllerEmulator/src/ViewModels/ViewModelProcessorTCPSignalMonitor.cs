/*
 * A signal monitor connection processor that keeps the inherited message handling unchanged and
 * differs only in its kind flags. IsTCPSignalMonitor is true and IsTCPMessages is false, so code
 * that checks these flags treats it as a monitor rather than a message processor.
 */
using System.Net.Sockets;
using Utilities.OutputArea;

namespace ScanControllerEmulator.ViewModels
{
  public class ViewModelProcessorTCPSignalMonitor : ViewModelProcessorTCPMessages
  {
    #region Instance data
    #endregion Instance data

    #region Constructors
    public ViewModelProcessorTCPSignalMonitor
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
    public override bool IsTCPMessages
    {
      get
      {
        return false;
      }
    }

    public override bool IsTCPSignalMonitor
    {
      get
      {
        return true;
      }
    }

    #endregion Properties (the rest)
  }
}
