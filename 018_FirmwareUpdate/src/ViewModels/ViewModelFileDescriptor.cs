/*
 * Describes one firmware file found for upgrading: its path and name, whether it is an RPM or an
 * EVRARIA file, and, for an EVRARIA file, whether it is an engineering or a customer build. The
 * base class receives the path together with a table that maps lower-case name substrings to
 * component types, and the IsRPM… properties test the resulting ComponentType. The version
 * embedded in the file name is parsed at construction. A parse failure is logged and tolerated for
 * a non-RPM file but rethrown for an RPM file. ViewModelFileDescriptorRPM forces RPM treatment
 * regardless of extension.
 */
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Exceptions;
using FirmwareUpdateUtilities.Extensions;
using FirmwareUpdateUtilities.Interfaces;
using FirmwareUpdateUtilities.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace FirmwareUpdate.ViewModels
{
    /// <summary>
    /// An RPM file has IsEngineering false, so it shows here as Customer.
    /// </summary>
    [DebuggerDisplay("{new System.IO.FileInfo(FilePath).Name} {IsEngineering ? \"Engineering\" :\"Customer\"} RPM: {IsRPM}")]
    public class ViewModelFileDescriptor : ControllerSoftwareComponentInformation, IControllerSoftwareComponentInformation
    {
        private const string engineeringSignifier = "engineering";

        private string filePath;
        private string fileName;
        private bool isEngineering;
        private bool isCustomer;
        private bool isRPM;

        private const string RPMIdentificationSubstringsLaserMonitor = "monitor-laser";
        private const string RPMIdentificationSubstringsDictionary = "dictionary";
        private const string RPMIdentificationSubstringsFPGAImage = "fpga-image";
        private const string RPMIdentificationSubstringsMarkKMod = "mark-kmod";
        private const string RPMIdentificationSubstringsMarkingApp = "mark-app";

        /// <summary>
        /// Shared by every instance, built once by the static constructor, and passed to the base
        /// constructor with each path.
        /// </summary>
        private static SortedDictionary<string, ControllerSoftwareComponentTypes> ControllerSoftwareComponentTypesDictionary;

        static ViewModelFileDescriptor() 
        {
            // These are all lower-cased.
            // This dictionary should be sorted order for correct application.
            ControllerSoftwareComponentTypesDictionary = new SortedDictionary<string, ControllerSoftwareComponentTypes>()
            {
                { ViewModelFileDescriptor.RPMIdentificationSubstringsLaserMonitor, ControllerSoftwareComponentTypes.LaserMonitor },
                { ViewModelFileDescriptor.RPMIdentificationSubstringsDictionary, ControllerSoftwareComponentTypes.Dictionary },
                { ViewModelFileDescriptor.RPMIdentificationSubstringsFPGAImage, ControllerSoftwareComponentTypes.FPGA },
                { ViewModelFileDescriptor.RPMIdentificationSubstringsMarkKMod, ControllerSoftwareComponentTypes.MarkKModule }, 
                { ViewModelFileDescriptor.RPMIdentificationSubstringsMarkingApp, ControllerSoftwareComponentTypes.MarkingApp } ,
            };
        }

        /// <summary>
        /// Decides RPM from the last four characters of the path, compared with ".RPM" without
        /// regard to case. For example, "fw-1.2.rpm" gives true, while a path shorter than four
        /// characters gives false without calling Substring.
        /// </summary>
        public ViewModelFileDescriptor(ILoggingWindow loggingWindow, string filePath) : this(loggingWindow, filePath, filePath.Length >= ".RPM".Length ? filePath.Substring(filePath.Length - ".RPM".Length).Contains(".RPM", new CultureInfo("en-US"), CompareOptions.IgnoreCase) : false)
        { }

        public ViewModelFileDescriptor(ILoggingWindow loggingWindow, string filePath, bool isRPM) : base(ControllerSoftwareComponentTypesDictionary, filePath)
        {
            this.loggingWindow = loggingWindow;
            this.filePath = filePath;
            fileName = Path.GetFileName(filePath);
            try
            {
                // fileName has no folder part, so only the name itself can supply the version.
                VersionNumberCanonical = new CanonicalVersionNumber(isRPM, fileName, 2);
            }
            catch (ExceptionInvalidVersionNumber eive)
            {
                // A non-RPM file with an unreadable version is kept with VersionNumberCanonical
                // unset and an Info message; for an RPM file the exception leaves the constructor.
                if (!isRPM) 
                {
                    loggingWindow.LogMsg(string.Format(Resources.ResourceSharedControls.FormatExceptionCaughtLoadingUpgradeFiles, eive.Message), ThreeDScanning.EventsMsgType.Info);
                }
                else
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                // Any other exception is logged the same way for both kinds of file, and
                // construction continues.
                loggingWindow.LogMsg(string.Format(Resources.ResourceSharedControls.FormatExceptionCaughtLoadingUpgradeFiles, e.Message), ThreeDScanning.EventsMsgType.Info);
            }
            this.isRPM = isRPM;
            // For an EVRARIA file exactly one of the two flags is true, and for an RPM file both
            // are false. They are assigned to the fields, so no change notification is raised.
            // Example: "board_Engineering_3.1.ria" is engineering and "board_3.1.ria" is customer.
            isEngineering = IsEVRARIA && fileName.Contains(engineeringSignifier, new CultureInfo("en-US"), CompareOptions.IgnoreCase) ;
            isCustomer = IsEVRARIA && !fileName.Contains(engineeringSignifier, new CultureInfo("en-US"), CompareOptions.IgnoreCase);
        }

        public bool IsEngineering { get { return isEngineering; } private set { if (isEngineering != value) { isEngineering = value; OnPropertyChanged(nameof(IsEngineering)); } } }
        public bool IsCustomer { get { return isCustomer; } private set { if (isCustomer != value)  { isCustomer = value; OnPropertyChanged(nameof(IsCustomer)); } } }
        /// <summary>
        /// Derived from isRPM, which is why the IsRPM setter also raises a notification for
        /// IsEVRARIA.
        /// </summary>
        public bool IsEVRARIA { get { return !isRPM; } }
        public bool IsRPM { 
            get { return isRPM; } 
            private set { 
                if (isRPM != value)  
                { 
                    isRPM = value; 
                    OnPropertyChanged(nameof(IsRPM)); 
                    OnPropertyChanged(nameof(IsEVRARIA)); 
                } 
            } 
        }
        public string FileName { get { return fileName;  } private set { if (fileName != value) { fileName = value; OnPropertyChanged(nameof(FileName)); } } }
        public string FilePath { get { return filePath; } private set { if (filePath != value) { filePath = value; OnPropertyChanged(nameof(FilePath)); } } }

        /// <summary>
        /// Writes a trace line with the file name when no version was parsed.
        /// </summary>
        public void Dump()
        {
            if (VersionNumberCanonical != null)
            {
                VersionNumberCanonical?.Dump();
            }
            else
            {
                Trace.WriteLine("Couldn't dump: " + FileName);
            }
        }

        /// <summary>
        /// False when other is null or when either side has no parsed version; otherwise the result
        /// comes from IsConstructionEqual.
        /// </summary>
        public bool IsVersionNumberConstructionEqual(ViewModelFileDescriptor other)
        {
            bool result = false;
            if (other != null && other.VersionNumberCanonical != null && VersionNumberCanonical != null)
            {
                result = VersionNumberCanonical.IsConstructionEqual(other.VersionNumberCanonical);
            }
            return result;
        }

        /// <summary>
        /// Each of these properties requires isRPM, so an EVRARIA file reports false for all of
        /// them even when its ComponentType matches.
        /// </summary>
        public bool IsRPMDictionary
        {
            get { return isRPM && (ComponentType == ControllerSoftwareComponentTypes.Dictionary); }
        }

        public bool IsRPMFPGAImage
        {
            get { return isRPM && (ComponentType == ControllerSoftwareComponentTypes.FPGA); }
        }

        public bool IsRPMLaserMonitor
        {
            get { return isRPM && (ComponentType == ControllerSoftwareComponentTypes.LaserMonitor); }
        }

        public bool IsRPMMarkKMod
        {
            get { return isRPM && (ComponentType == ControllerSoftwareComponentTypes.MarkKModule); }
        }

        public bool IsRPMMarkingApp
        {
            get { return isRPM && (ComponentType == ControllerSoftwareComponentTypes.MarkingApp); }
        }
        public bool IsRPMUnknown
        {
            get { return isRPM && (ComponentType == ControllerSoftwareComponentTypes.Unknown); }
        }

        private ILoggingWindow loggingWindow;
    }

    /// <summary>
    /// Passes true for isRPM whatever the extension, so a name the version parser rejects makes
    /// construction throw.
    /// </summary>
    public class ViewModelFileDescriptorRPM : ViewModelFileDescriptor
    {
        public ViewModelFileDescriptorRPM(ILoggingWindow loggingWindow, string filePath) : base(loggingWindow, filePath, true) { }
    }
}
