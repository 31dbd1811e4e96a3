/*
 * Remembers the name, email address and company a user typed into a report, so they can be filled
 * in again next time. Save copies the three field values from a ReportViewModel into this object
 * and then writes it as XML in the report's current directory. Load reads that file and pushes the
 * stored values into both this object and the view model. The file work in both methods runs on
 * unawaited background tasks. Both methods call Initialize first, which caches the view model and
 * its file operations. IsAutoFillDataChanged reads that cached view model, so Save or Load must
 * have run before it is called.
 */
using BugReportingUtilityModules.Model;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace BugReportingUtilityModules.ViewModel
{
    /// <summary>
    /// AutoFillValues holds the various fields that may be auto-filled from previous inputs.  The class
    /// can be serialized so we don't forget the values.
    /// </summary>
    [Serializable]
    public class AutoFillData : ViewModelBase
    {
        /// <summary>
        /// File name shared by Save and Load; it is combined with FileOperations.CurrentDirectory.
        /// </summary>
        private const string AutoFillFilename = "autofill.xml";

        public AutoFillData() : base()
        {
            // The fields start as empty strings rather than null.
            this.Name = string.Empty;
            this.EmailAddress = string.Empty;
            this.Company = string.Empty;
        }

        public string Name { get; set; }
        public string EmailAddress { get; set; }
        public string Company { get; set; }

        /// <summary>
        /// A class container for commonly used values.  These will be copied to and from the relevant view model.  This is a serializable
        /// class that may be saved back to disk.
        /// </summary>
        /// <param name="viewModelReport"></param>
        private void Initialize(ReportViewModel viewModelReport)
        {
            this.viewModelReport = viewModelReport;
            this.fileOperations = viewModelReport.TheReport.FileOperations;
        }

        public void Save(ReportViewModel viewModelReport)
        {
            // Set when copying the fields throws, for example when the view model or one of its
            // fields is null. In that case no file is written from partly copied values.
            var saveFailure = false;
            try
            {
                this.Initialize(viewModelReport);
                this.Name = viewModelReport.Name.FieldValue;
                this.EmailAddress = viewModelReport.FromEmailAddress.FieldValue;
                this.Company = viewModelReport.Company.FieldValue;
            }
            catch (Exception e)
            {
                saveFailure = true;
                AutoFillData.logger.Error(e);
            }

            if (saveFailure == false)
            {
                // The write is not awaited, so Save returns before the file exists, and any error
                // during the write is only logged.
                _ = Task.Run(() =>
                {
                    try
                    {
                        // Creates the directory on the first save so that the StreamWriter can
                        // open the file.
                        if (Directory.Exists(this.fileOperations.CurrentDirectory) == false)
                        {
                            Directory.CreateDirectory(this.fileOperations.CurrentDirectory);
                        }
                        var serializer = new XmlSerializer(typeof(AutoFillData));

                        using var stream = new StreamWriter(Path.Combine(this.fileOperations.CurrentDirectory, AutoFillFilename));
                        // Writes the public read/write properties of this object, including Name,
                        // EmailAddress and Company.
                        serializer.Serialize(stream, this);
                    }
                    catch (Exception e)
                    {
                        AutoFillData.logger.Error(e);
                    }
                });
            }
        }

        /// <summary>
        /// Treats null as empty and compares ordinally. Null and "" therefore count as equal, while
        /// "Bob" and "bob" count as different.
        /// </summary>
        private bool IsChanged(string autoCompleteData, string fieldValue)
        {
            if(autoCompleteData is null)
            {
                autoCompleteData = string.Empty;
            }
            if(fieldValue is null)
            {
                fieldValue = string.Empty;
            }

            return string.CompareOrdinal(autoCompleteData, fieldValue) != 0;
        }

        public bool IsAutoFillDataChanged()
        {
            // The non-short-circuit | runs all three comparisons. The result is true if any field
            // in the view model differs from the value last saved or loaded.
            return (IsChanged(Name, this.viewModelReport.Name.FieldValue)
                    | IsChanged(EmailAddress, this.viewModelReport.FromEmailAddress.FieldValue)
                    | IsChanged(Company, this.viewModelReport.Company.FieldValue));
        }

        public void Load(ReportViewModel viewModelReport)
        {
            // Runs on an unawaited task, so the view model fields are filled in some time after
            // Load returns.
            _ = Task.Run(() =>
            {
                try
                {
                    this.Initialize(viewModelReport);
                    string autoFillFilenamePath = Path.Combine(this.fileOperations.CurrentDirectory, AutoFillFilename);
                    // If the file does not exist yet, nothing changes and the fields keep their
                    // current values.
                    if (File.Exists(autoFillFilenamePath))
                    {
                        var serializer = new XmlSerializer(typeof(AutoFillData));
                        AutoFillData autoFillData = null;

                        using (var stream = new StreamReader(autoFillFilenamePath))
                        {
                            // A malformed file makes Deserialize throw, and the catch below logs
                            // the error.
                            autoFillData = serializer.Deserialize(stream) as AutoFillData;
                        }

                        if (autoFillData is not null)
                        {
                            // Each chained assignment gives the view model field and this object
                            // the same stored value, so IsAutoFillDataChanged reports false right
                            // after a load.
                            this.Name = viewModelReport.Name.FieldValue = autoFillData.Name;
                            this.EmailAddress = viewModelReport.FromEmailAddress.FieldValue = autoFillData.EmailAddress;
                            this.Company = viewModelReport.Company.FieldValue = autoFillData.Company;
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            });
        }

        /// <summary>
        /// Set by Initialize; null until Save or Load has run.
        /// </summary>
        private BugReportingUtilityModules.Model.FileOperations fileOperations;

        /// <summary>
        /// Cached by Initialize and read by IsAutoFillDataChanged.
        /// </summary>
        private ReportViewModel viewModelReport;

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
