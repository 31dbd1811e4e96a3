/*
 * Records one discovered scanner: its full name, a short name produced by RemoveDotLocal, and
 * whether it is a local or foreign emulator. It also carries a web-query task and a UTC time that
 * callers set.
 */
using System;

namespace ThreeDScanning
{
    [System.Diagnostics.DebuggerDisplay("{ScannerName} {IsLocalScannerEmulator} {IsForeignScannerEmulator}")]
    public class ScannerInfo
    {
        public System.Threading.Tasks.Task QueryWebTask { get; set; }

        /// <summary>
        /// Both emulator flags start null and print as "null".
        /// </summary>
        public ScannerInfo(string scannerFullName) : this(scannerFullName, null, null)
        {
        }

        /// <summary>
        /// A local emulator is taken as not foreign and vice versa, so true gives local true and
        /// foreign false.
        /// </summary>
        public ScannerInfo(string scannerFullName, bool isLocalScannerEmulator) : this(scannerFullName, isLocalScannerEmulator, !isLocalScannerEmulator)
        {
        }

        public string ScannerInfoAsString { get; set; } = string.Empty;

        public ScannerInfo(string scannerFullNameIncludingDotLocal, bool? isLocalScannerEmulator, bool? isForeignScannerEmulator)
        {
            ScannerFullNameIncludingDotLocal = scannerFullNameIncludingDotLocal;
            ScannerName = scannerFullNameIncludingDotLocal.RemoveDotLocal();
            IsLocalScannerEmulator = isLocalScannerEmulator;
            IsForeignScannerEmulator = isForeignScannerEmulator;
        }

        public string ScannerName { get; private set; }

        public string ScannerFullNameIncludingDotLocal { get; private set; }

        public bool? IsLocalScannerEmulator { get; set; }

        public bool? IsForeignScannerEmulator { get; set; }

        public DateTime NextEmulatorQueryUtc { get; set; }

        public override string ToString()
        {
            // For example "scan01: true false", or "scan01: null null" when neither flag has been
            // set.
            return ScannerName + ": " + ToEnglish(IsLocalScannerEmulator) + " " + ToEnglish(IsForeignScannerEmulator);
        }

        private string ToEnglish(bool? boolVal)
        {
            string retVal = boolVal == null ? "null" : (boolVal == true ? "true" : "false");

            return retVal ?? "";
        }
    }
}
