/*
 * Holds the shared data and event plumbing for the scanner UI. It declares the delegates that
 * event sources and listeners agree on, the ScanControllerInfo record shown in a property grid,
 * and the argument types each event carries. Attributes on ScanControllerInfo.Name route editing
 * to ScannerCommandsEditor, whose drop-down raises JobCommandSend or StartMonitoringWOLock with
 * the argument classes defined here. Those classes only store what their constructors receive,
 * without checking it.
 */
using System;
using System.Windows.Forms;

namespace ThreeDScanning
{
    using System.Net;

    /// <summary>
    /// Each delegate fixes the sender-plus-arguments signature for one event, and a handler must
    /// match it exactly to subscribe.
    /// </summary>
    public delegate void ScanControllerInfoHandler(object source, ScanControllerInfoArgs e);
    public delegate void OfflineScannerDetectedHandler(object source, OfflineScannerDetectedArgs e);
    public delegate void JobCommandSendHandler(object source, EvrariaScannerJobCommandEventArgs e);
    public delegate void StartMonitoringWOLockHandler(object source, EvrariaScannerMonitorWOLockEventArgs e);
    public delegate void ConnectionStatusChangedHandler(object source, ConnectionStatusChangedArgs e);

    #region IDResult

    public class ScanControllerInfo
    {
        /// <summary>
        /// Clicking the grid's button on this property runs ScannerCommandsEditor. ReadOnly stops
        /// the name being typed over, so the editor is the only way to act on it.
        /// </summary>
        [System.ComponentModel.Editor(typeof(ThreeDScanning.ScannerCommandsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.DisplayName("Name (Click Button ->)")]
        public string Name { get; set; }

        [System.ComponentModel.DisplayName("Model")]
        public string Model { get; set; }

        [System.ComponentModel.DisplayName("Serial Number")]
        public string SerialNo { get; set; }

        [System.ComponentModel.DisplayName("Message")]
        public string Message { get; set; }

        [System.ComponentModel.DisplayName("Power")]
        public float Power { get; set; }

        [System.ComponentModel.DisplayName("IP Address")]
        public string IPAddress { get; set; }

        [System.ComponentModel.DisplayName("Status Code")]
        public string StatusCode { get; set; }

        [System.ComponentModel.DisplayName("Owner")]
        public string Owner { get; set; }

        [System.ComponentModel.DisplayName("Firmware Version")]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// These three properties are hidden from the grid. HostName still matters, because when it
        /// is non-empty the commands drop-down targets it instead of Name.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string EmulatedYesOrNo { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string EmulatorVersion { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string HostName { get; set; }
    }

    #endregion

    #region Some event args are defined up here.

    public class ScanControllerInfoArgs : System.EventArgs
    {
        /// <summary>
        /// The reference is stored as given, and GetScanControllerInfo hands back that same object.
        /// </summary>
        private ScanControllerInfo info;

        public ScanControllerInfoArgs(ScanControllerInfo info)
        {
            this.info = info;
        }

        public ScanControllerInfo GetScanControllerInfo()
        {
            return info;
        }
    }

    public class OfflineScannerDetectedArgs : System.EventArgs
    {
        private string Name = null;

        public OfflineScannerDetectedArgs(string name)
        {
            Name = name;
        }

        public string GetName() { return Name; }
    }

    public class EvrariaScannerSelectedEventArgs : System.EventArgs
    {
        public String ScannerName { get; set; }

        public EvrariaScannerSelectedEventArgs(String _name)
        {
            ScannerName = _name;
        }
    }

    public class EvrariaScannerJobCommandEventArgs : System.EventArgs
    {
        public String ScannerName { get; set; }
        public String Command { get; set; }

        public EvrariaScannerJobCommandEventArgs(String _name, String command)
        {
            ScannerName = _name;
            Command = command;
        }
    }

    public class EvrariaScannerMonitorWOLockEventArgs : System.EventArgs
    {
        public String ScannerName { get; set; }

        public EvrariaScannerMonitorWOLockEventArgs(String _name)
        {
            ScannerName = _name;
        }
    }

    #endregion
}
