/*
 * Wraps a directory name as a ControllerVersionInfo. The name is parsed as a non-RPM version with
 * a minimum depth of two, so a name with fewer numbers throws, and the description is a constant
 * that ControllerVersionInfo maps to the FromDirectoryNameAdapter component type.
 */
using System;
using System.Globalization;
using System.ComponentModel;   // for Browsable.
using static ScanPackHelper.ScanPackLib;
using FirmwareUpdateUtilities.Interfaces;
using FirmwareUpdateUtilities.ViewModels;

namespace FirmwareUpdateUtilities
{
    public class ControllerVersionInfoDirectoryNameAdapter
    {
        public const string FromDirectoryNameAdapter = "From Directory Name Adapter";

        public ControllerVersionInfo Version { get; private set; }

        public ControllerVersionInfoDirectoryNameAdapter(string directoryName)
        {
            string description = FromDirectoryNameAdapter;
            string partNumber = string.Empty;

            CanonicalVersionNumber vn = new CanonicalVersionNumber(false, directoryName);
            CultureInfo ci = new CultureInfo("en-US");

            Version = new ControllerVersionInfo(string.Empty, description, partNumber, vn, false);    
        }
    }
}
