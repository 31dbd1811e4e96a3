using System;

namespace ThreeDScanning
{
    /// <summary>
    /// arguments for Connection Status Changed events
    /// </summary>
    public class ConnectionStatusChangedArgs : EventArgs
    {
        private bool Connected;
        private string LastConnected;

        /// <summary>
        /// gets the sync domain handle
        /// </summary>
        public UInt32 SyncDomainHandle { get; private set; }

        /// <summary>
        /// gets the displayable date and time of the last connection
        /// </summary>
        public String DisplayableLastConnected { get; private set; }

        /// <summary>
        /// gets a boolean value that specifies if the connection to the Scanner point to an Emulator or not.
        /// </summary>
        public bool IsEmulator { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStatusChangedArgs"/> class.
        /// </summary>
        public ConnectionStatusChangedArgs()
        {
            DisplayableLastConnected = LastConnected = String.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStatusChangedArgs" /> class.
        /// </summary>
        /// <param name="sdh">The SDH of the scanner.</param>
        /// <param name="connected">if set to <c>true</c> if the scanner is connected.</param>
        /// <param name="lastConnected">The last connected.</param>
        /// <param name="displayableLastConnected">The displayable last connected. This is a string to be shown on the user interface.</param>
        /// <param name="isEmulator">A boolean value that specifies if the connection to the Scanner point to an Emulator or not.</param>
        public ConnectionStatusChangedArgs(UInt32 sdh, bool connected, string lastConnected, string displayableLastConnected, bool isEmulator)
            : this(sdh, connected, lastConnected, displayableLastConnected)
        {
            IsEmulator = isEmulator;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStatusChangedArgs" /> class.
        /// </summary>
        /// <param name="sdh">The SDH.</param>
        /// <param name="connected">if set to <c>true</c> if the scanner is connected.</param>
        /// <param name="lastConnected">The last connected.</param>
        /// <param name="displayableLastConnected">The displayable last connected.</param>
        public ConnectionStatusChangedArgs(UInt32 sdh, bool connected, string lastConnected, string displayableLastConnected)
        {
            SyncDomainHandle = sdh;
            Connected = connected;
            LastConnected = lastConnected;
            DisplayableLastConnected = displayableLastConnected;
        }

        /// <summary>
        /// Gets a boolean value that determines if the connection point to an emulator and it is connected (true)
        /// </summary>
        public bool IsEmulatorAndIsConnected
        {
            get
            {
                return Connected && IsEmulator;
            }
        }

        /// <summary>
        /// Gets a boolean value that determines if the connection does NOT point to an emulator and it IS connected (true)
        /// </summary>
        public bool IsNOTEmulatorAndIsConnected
        {
            get
            {
                return Connected && !IsEmulator;
            }
        }


        /// <summary>
        /// Is connected 
        /// </summary>
        /// <returns></returns>
        public bool GetConnected()
        {
            return Connected;
        }

        /// <summary>
        /// Gets the last connected datetime when the connection with the scanner is done.
        /// </summary>
        /// <returns>A DateTime string</returns>
        public String GetLastConnected()
        {
            return LastConnected;
        }

        /// <summary>
        /// Gets the displayed last connect.
        /// </summary>
        /// <returns>A DateTime string</returns>
        public String GetDisplayLastConnected()
        {
            return DisplayableLastConnected;
        }
    }
}
