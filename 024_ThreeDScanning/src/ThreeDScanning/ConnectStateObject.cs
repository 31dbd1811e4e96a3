namespace ThreeDScanning
{
    public class ConnectStateObject
    {
        /// <summary>
        /// Gets the name of the scanner.
        /// </summary>
        /// <value>
        /// The name of the scanner.
        /// </value>
        public string ScannerName { get; private set; }
        /// <summary>
        /// Gets a boolean value that specifies if the connection process has been initiated manually or automatically. The value is <c>true</c> it was initiated manually, otherwise the value is <c>false</c>.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is connecting manually; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnectingManually { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectStateObject"/> class.
        /// </summary>
        /// <param name="scannerName">Name of the scanner.</param>
        /// <param name="isConnectingManually">if set to <c>true</c> [is connecting manually].</param>
        public ConnectStateObject(string scannerName, bool isConnectingManually)
        {
            ScannerName = scannerName;
            IsConnectingManually = isConnectingManually;
        }
    }
}
