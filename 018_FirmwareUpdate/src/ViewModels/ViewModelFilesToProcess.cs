/*
 * Collects the firmware files chosen for an operation and splits each file descriptor by its IsRPM
 * flag into an EVRARIA dictionary and an RPM dictionary, both keyed by file name. The list
 * constructor fills both dictionaries and then rejects selections that hold too many EVRARIA
 * files. AddFilePath can grow the set later and notifies listeners of DisplayableDescription.
 * Every add also updates the engineering and customer presence flags. Consumers read the groups
 * through IPGsRPMs, GetEVRARIAFile and GetRPMFiles, where the EVRARIA group is filtered by
 * IsEngineeringSelected unless the RPM-apply flag is set, and is left out once
 * DetermineSquelchEVRARIAFiles has set the squelch flag.
 */
namespace FirmwareUpdate.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using FirmwareUpdate.Exceptions;
    using FirmwareUpdateUtilities;
    using FirmwareUpdateUtilities.Interfaces;
    using FirmwareUpdateUtilities.ViewModels;
    using ScanPackHelper;

    public class ViewModelFilesToProcess : ViewModelBase
    {
        /// <summary>
        /// Property name raised by AddFilePath; ViewModelFirmwareUpgradeApplyRPM listens for this
        /// name to refresh its dialog title.
        /// </summary>
        public const string DisplayableDescriptionFieldName = "DisplayableDescription";

        /// <summary>
        /// Character threshold for the full listing in DisplayableDescription. The check runs after
        /// a name is appended, so the text can pass it by the last name plus a trailing "...".
        /// </summary>
        private const int MaxDisplayLength = 100;

        /// <summary>
        /// When true, EVRARIA selection ignores IsEngineeringSelected and the list constructor
        /// allows at most one EVRARIA file.
        /// </summary>
        private bool applyingRPMIgnoreIsEngineeringSelected;
        private int count;
        private bool isEngineeringSelected;
        private bool isEngineeringPresent;
        private bool isCustomerPresent;
        private string pathToFiles;
        private Dictionary<string, ViewModelFileDescriptor> fileDescriptorsEVRARIA;
        private Dictionary<string, ViewModelFileDescriptor> fileDescriptorsRPM;
        private ILoggingWindow loggingWindow;
        /// <summary>
        /// Set only by DetermineSquelchEVRARIAFiles; when true, IPGsRPMs leaves out the EVRARIA
        /// group. It is a plain field, so each Clone gets its own copy and squelching one clone
        /// leaves the others alone.
        /// </summary>
        private bool isIPGsSquelched;

        public ViewModelFilesToProcess(ILoggingWindow loggingWindow, string pathToFiles, bool applyingRPMIgnoreIsEngineeringSelected)
        {
            this.loggingWindow = loggingWindow;
            this.applyingRPMIgnoreIsEngineeringSelected = applyingRPMIgnoreIsEngineeringSelected;
            this.pathToFiles = pathToFiles;
            this.fileDescriptorsEVRARIA = new Dictionary<string, ViewModelFileDescriptor>();
            this.fileDescriptorsRPM = new Dictionary<string, ViewModelFileDescriptor>();
        }

        public ViewModelFilesToProcess(ILoggingWindow loggingWindow, string pathToFiles, string[] safeFileNames, bool applyingRPMIgnoreIsEngineeringSelected)
            : this(loggingWindow, pathToFiles, applyingRPMIgnoreIsEngineeringSelected)
        {
            // A null array yields zero files. Each name is combined with pathToFiles, and a
            // descriptor whose FileName is already a key makes Dictionary.Add throw.
            this.count = safeFileNames != null ? safeFileNames.GetLength(0) : 0;

            for (int safeFileNameIndex = 0; safeFileNameIndex < this.count; ++safeFileNameIndex)
            {
                this.AddDescriptorToDictionary(new ViewModelFileDescriptor(loggingWindow, Path.Combine(pathToFiles, safeFileNames[safeFileNameIndex])));
            }

            // AddDescriptorToDictionary puts only non-RPM descriptors in this dictionary, so the
            // filter keeps every EVRARIA entry.
            var filteredIPGs = FileDescriptorsEVRARIA.Where(x => !x.Value.IsRPM);
            if (filteredIPGs.ToList().Count > 1)
            {
                // With the RPM-apply flag set, two or more EVRARIA files always fail.
                if (applyingRPMIgnoreIsEngineeringSelected)
                {
                    throw new ExceptionValidationFailedTooManyIPGsSelected();
                }

                // Otherwise one engineering file plus one customer file pass (1 and 1), but two
                // customer files or two engineering files throw.
                var engIPGs = filteredIPGs.Where(x => x.Value.IsEngineering).ToList().Count;
                var customerIPGs = filteredIPGs.Where(x => !x.Value.IsEngineering).ToList().Count;

                if (engIPGs > 1 || customerIPGs > 1)
                {
                    throw new ExceptionValidationFailedTooManyIPGsSelected();
                }
            }
        }

        /// <summary>
        /// Version of the first EVRARIA entry in dictionary enumeration order. Indexing with [0]
        /// throws when no EVRARIA file is held, and DetermineSquelchEVRARIAFiles catches that
        /// exception.
        /// </summary>
        public CanonicalVersionNumber EVRARIACanonicalVersionNumberTruncated
        {
            get
            {
                return FileDescriptorsEVRARIA.ToList()[0].Value.VersionNumberCanonical.Truncated;
            }
        }

        /// <summary>
        /// Counts (file RPM, installed RPM) pairs whose constructions are equal and where the file
        /// version is not above the installed one, and returns true once that count reaches the
        /// number of file RPMs. A null canonical version on either side is skipped. With no RPM
        /// files the loop never runs, so the result is false. Example: two file RPMs, each matched
        /// by one installed RPM, give 2 &gt;= 2 and return true. The break leaves only the inner
        /// loop, and result stays true after that.
        /// </summary>
        public bool ContainsRPMs(List<ViewModelFileDescriptorRPM> installedRPMs)
        {
            bool result = false;

            int numberOfRPMsMatched = 0;
            int numberOfRPMsToMatch = fileDescriptorsRPM.Count;

            foreach (var filesRPMDescriptor in fileDescriptorsRPM.Values)
            {
                CanonicalVersionNumber filesRPMCVB = filesRPMDescriptor.VersionNumberCanonical;

                if (null != filesRPMCVB)
                {
                    foreach (var installedRPMDescriptor in installedRPMs)
                    {
                        CanonicalVersionNumber installedRPMCVB = installedRPMDescriptor.VersionNumberCanonical;

                        if (null != installedRPMCVB)
                        {
                            if (filesRPMCVB.IsConstructionEqual(installedRPMCVB) && filesRPMCVB <= installedRPMCVB)
                            {
                                ++numberOfRPMsMatched;

                                if (numberOfRPMsMatched >= numberOfRPMsToMatch)
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a list of at most two groups: the filtered EVRARIA files first unless they are
        /// squelched, then all RPM files. An empty group is left out, so with nothing selected the
        /// list is empty.
        /// </summary>
        public IEnumerable<IEnumerable<ViewModelFileDescriptor>> IPGsRPMs
        {
            get
            {
                List<IEnumerable<ViewModelFileDescriptor>> results = new List<IEnumerable<ViewModelFileDescriptor>>();

                if (!this.isIPGsSquelched)
                {
                    // The returned sequence is lazy, so the list holds a query that reads
                    // IsEngineeringSelected again each time it is enumerated.
                    var filesEVRARIA = GetEVRARIAFile();

                    if (null != filesEVRARIA && filesEVRARIA.Count() > 0)
                    {
                        results.Add(filesEVRARIA);
                    }
                }

                var filesRPM = GetRPMFiles();

                if (null != filesRPM && filesRPM.Count() > 0)
                {
                    results.Add(filesRPM);
                }

                return results;
            }
        }

        /// <summary>
        /// Keeps the EVRARIA descriptors whose IsEngineering equals IsEngineeringSelected, or keeps
        /// all of them when the RPM-apply flag is set. The filter runs only when the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<ViewModelFileDescriptor> GetEVRARIAFile()
        {
            Func<ViewModelFileDescriptor, bool> isFilterByEngSelectionOrAlterEngSelectionCheck = applyingRPMIgnoreIsEngineeringSelected ?
                (x => true) :
                (x => x.IsEngineering == this.IsEngineeringSelected);

            return fileDescriptorsEVRARIA.Values.Where(isFilterByEngSelectionOrAlterEngSelectionCheck);
        }

        /// <summary>
        /// Returns a new list snapshot, so descriptors added later do not appear in it.
        /// </summary>
        public IList<ViewModelFileDescriptor> GetRPMFiles()
        {
            return fileDescriptorsRPM.Values.ToList();
        }

        /// <summary>
        /// Routes the descriptor by IsRPM. Dictionary.Add throws ArgumentException if FileName is
        /// already a key in the chosen dictionary.
        /// </summary>
        private void AddDescriptorToDictionary(ViewModelFileDescriptor descriptor)
        {
            Dictionary<string, ViewModelFileDescriptor> dictionary = descriptor.IsRPM ? fileDescriptorsRPM : fileDescriptorsEVRARIA;
            dictionary.Add(descriptor.FileName, descriptor);

            this.UpdateIsEngineeringPresent(descriptor);
        }

        /// <summary>
        /// The presence flags only ever move from false to true, so each one raises its change
        /// notification at most once per instance.
        /// </summary>
        private void UpdateIsEngineeringPresent(ViewModelFileDescriptor descriptor)
        {
            this.IsEngineeringPresent = this.isEngineeringPresent || descriptor.IsEngineering;
            this.IsCustomerPresent = this.isCustomerPresent || descriptor.IsCustomer;
        }

        /// <summary>
        /// A null descriptor adds nothing but still raises the DisplayableDescription notification.
        /// count is incremented through the field, so no Count notification is raised.
        /// </summary>
        public void AddFilePath(ViewModelFileDescriptor viewModelFileDescriptor)
        {
            if (null != viewModelFileDescriptor)
            {
                this.AddDescriptorToDictionary(viewModelFileDescriptor);
                ++this.count;
            }

            this.OnPropertyChanged(DisplayableDescriptionFieldName);
        }

        public Dictionary<string, ViewModelFileDescriptor> FileDescriptorsEVRARIA
        {
            get
            {
                return this.fileDescriptorsEVRARIA;
            }
            private set
            {
                if (fileDescriptorsEVRARIA != value)
                {
                    this.fileDescriptorsEVRARIA = value;
                    this.OnPropertyChanged("FileDescriptorsEVRARIA");
                }
            }
        }

        public Dictionary<string, ViewModelFileDescriptor> FileDescriptorsRPM
        {
            get
            {
                return this.fileDescriptorsRPM;
            }
            private set
            {
                if (fileDescriptorsRPM != value)
                {
                    this.fileDescriptorsRPM = value;
                    this.OnPropertyChanged("FileDescriptorsRPM");
                }
            }
        }

        /// <summary>
        /// When the RPM-apply flag is false, this value decides which EVRARIA files GetEVRARIAFile
        /// and DisplayableDescription(true) keep.
        /// </summary>
        public bool IsEngineeringSelected
        {
            get
            {
                return this.isEngineeringSelected;
            }
            set
            {
                if (isEngineeringSelected != value)
                {
                    this.isEngineeringSelected = value;
                    this.OnPropertyChanged("IsEngineeringSelected");
                }
            }
        }

        public bool IsCustomerPresent
        {
            get
            {
                return this.isCustomerPresent;
            }
            private set
            {
                if (isCustomerPresent != value)
                {
                    this.isCustomerPresent = value;
                    this.OnPropertyChanged("IsCustomerPresent");
                }
            }
        }

        public bool IsEngineeringPresent
        {
            get
            {
                return this.isEngineeringPresent;
            }
            private set
            {
                if (isEngineeringPresent != value)
                {
                    this.isEngineeringPresent = value;
                    this.OnPropertyChanged("IsEngineeringPresent");
                }
            }
        }

        /// <summary>
        /// Number of names passed to the list constructor plus the non-null descriptors added
        /// through AddFilePath.
        /// </summary>
        public int Count
        {
            get
            {
                return this.count;
            }
            private set
            {
                if (this.count != value)
                {
                    this.count = value;
                    this.OnPropertyChanged("Count");
                }
            }
        }

        /// <summary>
        /// Lists the file names, with directories stripped, of the EVRARIA keys (all of them, or
        /// only the selected ones), followed by every RPM key, separated by commas. Returns an
        /// empty string when there are no keys. Only the full listing is cut short: once the text
        /// reaches MaxDisplayLength the loop stops and "..." is appended. Example: four
        /// 40-character names give lengths 40, 82, then 124 after the third, which stops the loop;
        /// since 3 &lt; 4, "..." is added.
        /// </summary>
        public string DisplayableDescription(bool displayOnlySelectedEVRARIA = false)
        {
            string value = string.Empty;

            List<string> allKeys = null;

            if (displayOnlySelectedEVRARIA)
            {
                Func<KeyValuePair<string, ViewModelFileDescriptor>, bool> isFilterByEngSelectionOrAlterEngSelectionCheck = applyingRPMIgnoreIsEngineeringSelected ?
                    (x => true) :
                    (x => x.Value.IsEngineering == this.IsEngineeringSelected);

                allKeys = fileDescriptorsEVRARIA.Where(isFilterByEngSelectionOrAlterEngSelectionCheck).Select(x => x.Key).ToList();
            }
            else
            {
                allKeys = fileDescriptorsEVRARIA.Keys.ToList();
            }

            allKeys.AddRange(fileDescriptorsRPM.Keys.ToList());

            int numberOfKeys = allKeys.Count;
            if (numberOfKeys > 0)
            {
                int numberAdded = 0;
                bool isFirst = true;

                StringBuilder sb = new StringBuilder();
                foreach (var key in allKeys)
                {
                    if (!isFirst)
                    {
                        sb.Append(", ");
                    }

                    string fileName = Path.GetFileName(key);
                    sb.Append(fileName);
                    ++numberAdded;
                    isFirst = false;

                    if (!displayOnlySelectedEVRARIA)
                    {
                        if (sb.Length >= MaxDisplayLength)
                        {
                            break;
                        }
                    }
                }

                // When displayOnlySelectedEVRARIA is true every key is appended, so numberAdded
                // equals numberOfKeys and no ellipsis is added.
                if (numberAdded < numberOfKeys)
                {
                    sb.Append("...");
                }

                value = sb.ToString();
            }

            return value;
        }

        /// <summary>
        /// Shows the selected EVRARIA files plus the RPMs, without truncation.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayableDescription(true);
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The clone shares both dictionaries and their
        /// descriptors with this instance, so adds through either one are visible to both. count,
        /// the flags and the squelch state are copied separately.
        /// </summary>
        public ViewModelFilesToProcess Clone()
        {
            return (ViewModelFilesToProcess)this.MemberwiseClone();
        }

        /// <summary>
        /// Squelches the EVRARIA group when the given truncated version equals this set's EVRARIA
        /// version. Any exception, including the one thrown when no EVRARIA file is held, leaves
        /// the flag false so the group is shown. Each call overwrites the flag, so a later
        /// non-matching call removes the squelch.
        /// </summary>
        public void DetermineSquelchEVRARIAFiles(CanonicalVersionNumber truncatedCanonicalVersionNumberOfCandidateFilesToProcess)
        {
            bool result = false;

            try
            {
                result = truncatedCanonicalVersionNumberOfCandidateFilesToProcess == this.EVRARIACanonicalVersionNumberTruncated;
            }
            catch (Exception)
            {
                // Not important
            }

            this.isIPGsSquelched = result;
        }
    }
}
