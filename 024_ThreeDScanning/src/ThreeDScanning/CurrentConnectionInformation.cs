using FirmwareUpdateUtilities;

namespace ThreeDScanning
{ 
    public class CurrentConnectionInformation
    {
        /// <summary>
        /// Gets the name of the scanner.
        /// </summary>
        public string ScannerName { get; private set; }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        public CanonicalVersionNumber VersionNumber { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentConnectionInformation"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="versionNumber">The version number.</param>
        public CurrentConnectionInformation(string name, CanonicalVersionNumber versionNumber)
        {
            ScannerName = name;
            VersionNumber = versionNumber;
        }
    }
}
