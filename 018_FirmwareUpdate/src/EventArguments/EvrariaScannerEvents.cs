/*
 * Four event argument types that each carry a scanner name to handlers. The error type adds a
 * numeric ScanPack error code. The locked type adds a sync domain handle and the ScanPackLib sync
 * domain information. Each constructor stores its values once, and only the selected type lets
 * code reassign the name afterwards.
 */
using System;
using ScanPackHelper;

namespace FirmwareUpdate.EventArguments
{
    public class EvrariaScannerScanPackErrorEventArgs : EventArgs
    {
        public String ScannerName { get; private set; }
        public UInt32 ScanPackError { get; private set; }

        public EvrariaScannerScanPackErrorEventArgs(String _name, UInt32 _spkErr)
        {
            ScannerName = _name;
            ScanPackError = _spkErr;
        }
    }

    public class EvrariaScannerSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// The public setter means any handler holding this instance can change the name that later
        /// readers of the same instance see.
        /// </summary>
        public String ScannerName { get; set; }

        public EvrariaScannerSelectedEventArgs(String _name)
        {
            ScannerName = _name;
        }
    }

    public class EvrariaScannerUnLockedEventArgs : EventArgs
    {
        public String ScannerName { get; private set; }

        public EvrariaScannerUnLockedEventArgs(String _name)
        {
            ScannerName = _name;
        }
    }

    public class EvrariaScannerLockedEventArgs : EventArgs
    {
        public String ScannerName { get; private set; }
        public UInt32 SyncDomainHandle { get; private set; }
        public ScanPackLib.SyncDomainInformation ScannerInfo { get; private set; }

        public EvrariaScannerLockedEventArgs(String _name, UInt32 _handle, ScanPackLib.SyncDomainInformation _scannerInfo)
        {
            ScannerName = _name;
            SyncDomainHandle = _handle;
            ScannerInfo = _scannerInfo;
        }
    }
}
