/*
 * The scan controller operations that the dialog passes to the configure control. The bool results
 * report whether disconnecting or connecting succeeded.
 */
namespace SCEmuConfig.Interfaces
{
    public interface IScanControllersUserControl
    {
        uint ScannerHandle { get; }
        bool IsDeviceLockedByMe(string machineName);
        bool ReconnectingAfterConnectionLost { get; set; }
        bool Disconnect(string scannerName, bool alsoCloseSyncDomain, bool quiet);
        bool Connect(string scannerName, bool isConnectingManually, bool fireLogEventConnecting, bool fireLogEventFailed);
    }
}
