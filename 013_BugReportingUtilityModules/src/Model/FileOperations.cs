/*
 * Gathers the files for a bug or crash report and packs them into a zip archive inside a per-user
 * working folder. User attachments, a screenshot, a text report and the output of background
 * collector tasks are recorded as source-path and entry-name pairs in four priority lists, and
 * each list object also serves as the lock for adding to it. CreateZipFile waits for the
 * collectors, writes listings of missing and of all candidate files, appends the log, then adds
 * the lists in priority order: essential files without a size limit and the rest until the archive
 * reaches its cap. Logging is shut down around archiving the log file and reopened without
 * truncation afterwards. The progress object and view model must be set, and StartGatheringFiles
 * run, before a zip is built; DeleteAllFiles or DeleteComponentFiles then clears the working
 * folder.
 */
using BugReportingUtilityModules.Events;
using BugReportingUtilityModules.EventArgsObjects;
using BugReportingUtilityModules.Exceptions;
using BugReportingUtilityModules.ViewModel;
using ZenroFen.Model;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BugReportingUtilityModules.Model
{
    /// <summary>
    /// Keeps all per-report state in instance fields, so one instance follows one report from
    /// gathering through zipping and cleanup; only the logger and the constants are shared between
    /// instances.
    /// </summary>
    public sealed class FileOperations
    {
        // Members.

        public ComputerEnvironment ComputerEnvironment { get; set; }
        /// <summary>
        /// Assigned through SetReportViewModel; AddFiles calls into it when adding a file fails, so
        /// it must be set before a zip is built.
        /// </summary>
        public ReportViewModel ReportViewModel { get; private set; }

        /// <summary>
        /// Raised with true at the end of a completed CreateZipFile and with false when renaming an
        /// earlier archive fails; reusing an earlier archive without error raises nothing.
        /// </summary>
        public event EventHandler<EventArgsArchiveGenerated> ArchiveGenerated;

        private const int MAX_NOTIFICATIONS_ADD_FILE_EXCEPTIONS = 3;
        /// <summary>
        /// Counts failed file additions over the instance's lifetime and is never reset, so only
        /// the first MAX_NOTIFICATIONS_ADD_FILE_EXCEPTIONS failures (3) show a message box.
        /// </summary>
        private int fileExceptions = 0;

        private const int SCREEN_CAPTURE_DELAY_INITIAL_MS = 500;
        private const int SCREEN_CAPTURE_DELAY_MS = 500;
        private const int SCREEN_CAPTURE_RETRIES = 6;
        private const int SCREEN_CAPTURE_WAIT_FOR_IMAGE_TO_APPEAR_IN_THE_CLIPBOARD_RETRIES = 6;
        private const int SCREEN_CAPTURE_WAIT_FOR_IMAGE_TO_APPEAR_IN_THE_CLIPBOARD_DELAY_MS = 500;
        private const int MAX_TITLE_STRINGS = 4;

        /// <summary>
        /// Source path and entry name pairs waiting to be zipped; CreateZipFile drains the four
        /// lists in this order, and methods that add to a list from parallel tasks lock on that
        /// list object itself.
        /// </summary>
        private List<ArchiveFile> EssentialFiles = new List<ArchiveFile>();
        private List<ArchiveFile> HighPriorityFiles = new List<ArchiveFile>();
        private List<ArchiveFile> MediumPriorityFiles = new List<ArchiveFile>();
        private List<ArchiveFile> LowPriorityFiles = new List<ArchiveFile>();

        /// <summary>
        /// Started by CreateSystemFiles; WaitForSystemFiles dereferences the first three directly,
        /// while the monitor task is optional and is waited on only when it is not null.
        /// </summary>
        private Task computerEnvironmentTask;
        private Task controllerEnvironmentTask;
        private Task evrariaScanInfoTask;
        private Task evrariaMonitorInfoTask;

        // 2/1/2022: Modified to use variable as opposed to const, added fileSize.
        private const long NO_FILE_LIMIT = -1;
        /// <summary>
        /// AddFiles treats any source path containing this name as the live log and closes logging
        /// around it; DeleteComponentFiles keeps a file of this name unless a moved log name is
        /// passed.
        /// </summary>
        public const string BRULogFileName = "BRULog.log";
        /// <summary>
        /// DeleteComponentFiles spares a file with this name, so it survives cleanup of the working
        /// folder.
        /// </summary>
        public const string AutoFillData = "autofill.xml";
        /// <summary>
        /// Prefix for attachment entry names; the trailing backslash puts them in a subfolder of
        /// the zip, e.g. UserAddedAttachments\notes.txt.
        /// </summary>
        public const string UserAddedAttachmentsFolder = @"UserAddedAttachments\";
        /// <summary>
        /// Equals NO_FILE_LIMIT, which makes IsArchiveFull return false at once, so the essential
        /// files are never cut off however large the archive grows.
        /// </summary>
        private static readonly long ARCHIVE_SIZE_ESSENTIAL = NO_FILE_LIMIT;
        /// <summary>
        /// Cap for the high, medium and low priority lists: adding stops once the zip on disk
        /// reaches 1073741824 bytes, and an entry that pushed it strictly past the cap is removed
        /// afterwards.
        /// </summary>
        private const long ARCHIVE_SIZE_NONESSENTIAL = 1073741824;        // 1 GB
        public const string ScreenCaptureFileNameAlternative = "ScreenCaptureAlternative.png";
        /// <summary>
        /// Both the file name CaptureScreenMethodCurrent writes under CurrentDirectory and the
        /// entry name of the screenshot inside the zip.
        /// </summary>
        public const string ScreenCaptureFileName = "ScreenCapture.png";
        /// <summary>
        /// Written to CurrentDirectory by CreateReportFile; DeleteComponentFiles does not spare it,
        /// so it is removed during cleanup.
        /// </summary>
        private const string reportFileName = "Report.txt";
        /// <summary>
        /// Written by LogAllArchiveFiles; unlike the report text and the missing-files list,
        /// DeleteComponentFiles keeps this file.
        /// </summary>
        private const string allFilesListFileName = "AllFiles.txt";
        private const string missingFilesListFileName = "MissingFiles.txt";

        /// <summary>
        /// WaitForSystemFiles writes totals and counts into this object, so if it is not set the
        /// wait ends early with only a logged error.
        /// </summary>
        public SystemInformationCollectionProgress SystemInformationCollectionProgress { get; private set; }   // 11/23/2021.

        // 5/24/2022: Added to address additional attachment file size exceeded issue.
        public string ScreenCaptureFilePath;
        /// <summary>
        /// DeleteComponentFiles spares both screenshot paths by file name; when a path is null,
        /// Path.GetFileName returns null and that rule matches no file.
        /// </summary>
        public string ScreenCaptureFilePathAlternative;
        /// <summary>
        /// Set by AddFiles or AddDirectory when the last entry took the zip strictly over its cap;
        /// CreateZipFile then reopens the finished zip, deletes that final entry and clears the
        /// flag.
        /// </summary>
        private bool DeleteLastEntryInZipFile = false;

        // Methods.

        public FileOperations()
        {
        }

        /// <summary>
        /// Working folder for every generated file: the parent of Application.LocalUserAppDataPath,
        /// recomputed on each read; reading LocalUserAppDataPath also creates that per-version
        /// folder if it is missing.
        /// </summary>
        public string CurrentDirectory
        {
            get
            {
                DirectoryInfo parentDirInfo = Directory.GetParent(Application.LocalUserAppDataPath);
                string currentDirectory = parentDirInfo.ToString();
                return currentDirectory;
            }
        }

        public void SetReportViewModel(ReportViewModel reportViewModel)
        {
            ReportViewModel = reportViewModel;
        }

        /// <summary>
        /// Registers user files as essential entries under the attachments prefix, renaming entry
        /// names that collide, and returns one ArticulatedFilePath per input path; null or empty
        /// input yields an empty list.
        /// </summary>
        public List<ArticulatedFilePath> AddAttachment(String[] filePaths)
        {
            List<ArticulatedFilePath> afpAdds = new List<ArticulatedFilePath>();

            if (filePaths != null)
            {
                if (filePaths.Count() > 0)
                {
                    // The whole batch runs under the essential list's lock, so a collector task
                    // cannot add entries between the duplicate check and the additions.
                    lock (EssentialFiles)
                    {
                        //  Since CRs are non-essential, the only thing we need to check for here is
                        //  whether the user is trying to add a duplicate file to the report.
                        foreach (string filePath in filePaths)
                        {
                            // If any input matches an existing source path, ignoring case, the
                            // method throws before adding anything, so a rejected batch leaves the
                            // list unchanged; paths repeated within one batch are not checked here
                            // and both get added under distinct entry names.
                            foreach (ArchiveFile ArchiveFile in EssentialFiles)
                            {
                                if (string.Compare(ArchiveFile.FileName, filePath, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    throw new ExceptionAddingAttachedFile(filePath ?? "");       //filePath=null makes Intellisense unhappy...
                                }
                            }
                        }

                        foreach (string path in filePaths)
                        {
                            afpAdds.Add(new ArticulatedFilePath(path));

                            ArchiveFile archiveFile = null;

                            string fileNameOnly = Path.GetFileName(path);
                            string archiveFileName = UserAddedAttachmentsFolder + fileNameOnly;

                            bool fileNameExists = false;
                            int renamedFileCount = 0;
                            // The name is split at its last period so the counter goes before the
                            // extension: report.tar.gz becomes report.tar plus .gz, and a name
                            // without a period keeps an empty extension.
                            int periodIndex = fileNameOnly.LastIndexOf('.');
                            string fileNamePart = (periodIndex < 0) ? fileNameOnly : fileNameOnly.Substring(0, periodIndex);
                            string extensionPart = (periodIndex < 0) ? string.Empty : fileNameOnly.Substring(periodIndex);

                            // Retries until the entry name is free, comparing case-sensitively; if
                            // notes.txt and notes(1).txt are both taken, the counter runs 1 then
                            // 2, and the new file becomes notes(2).txt.
                            do
                            {
                                fileNameExists = false;
                                archiveFile = EssentialFiles.Where(x => string.CompareOrdinal(archiveFileName, x.ArchiveFileName) == 0).FirstOrDefault();
                                if (archiveFile == null)
                                {
                                    EssentialFiles.Add(new ArchiveFile() { FileName = path, ArchiveFileName = archiveFileName });
                                }
                                else
                                {
                                    archiveFileName = $@"{UserAddedAttachmentsFolder}{fileNamePart}({++renamedFileCount}){extensionPart}";
                                }
                            } while (archiveFile != null);
                        }
                    }
                }
            }
            return afpAdds;
        }

        /// <summary>
        /// For each item, removes the first essential entry whose source path equals its FullPath
        /// exactly (case-sensitive) and ignores items with no match; the same collection comes
        /// back, null included.
        /// </summary>
        public ObservableCollection<IArticulatedFilePath> RemoveAttachment(ObservableCollection<IArticulatedFilePath> itemsToBeRemoved)
        {
            if (itemsToBeRemoved?.Count > 0)
            {
                lock (EssentialFiles)
                {
                    foreach (IArticulatedFilePath item in itemsToBeRemoved)
                    {
                        ArchiveFile removeFile = EssentialFiles.Where(x => string.CompareOrdinal(item.FullPath, x.FileName) == 0).FirstOrDefault();
                        if (removeFile != null)
                        {
                            EssentialFiles.Remove(removeFile);
                        }
                    }
                }
            }

            return itemsToBeRemoved;
        }

        /// <summary>
        /// Reset to true at the start of each capture and set to false only after the PNG is saved,
        /// so a capture that failed or never ran reads as failed.
        /// </summary>
        public bool OriginalCaptureScreenMethodFailed { get; private set; } = true;
        public bool AlternativeCaptureScreenMethodFailed { get; private set; } = true;

        /// <summary>
        /// Copies the whole virtual desktop, spanning all monitors, to ScreenCapture.png under
        /// CurrentDirectory and registers it as essential; a failure is logged and leaves the flag
        /// set and the list unchanged.
        /// </summary>
        private void CaptureScreenMethodCurrent()
        {
            try
            {
                OriginalCaptureScreenMethodFailed = true;

                // The virtual screen's origin is negative when a monitor sits left of or above the
                // primary one, so the copy starts at (Left, Top) and fills the bitmap from its own
                // origin.
                int left = SystemInformation.VirtualScreen.Left;
                int top = SystemInformation.VirtualScreen.Top;
                int width = SystemInformation.VirtualScreen.Width;
                int height = SystemInformation.VirtualScreen.Height;

                ScreenCaptureFilePath = CurrentDirectory + @"\" + ScreenCaptureFileName;
                using (Bitmap printscreen = new Bitmap(width, height))
                {
                    using (Graphics graphics = Graphics.FromImage(printscreen))
                    {
                        graphics.CopyFromScreen(left, top, 0, 0, printscreen.Size);
                    }
                    printscreen.Save(ScreenCaptureFilePath, ImageFormat.Png);
                    logger.Info($"Original Screen Capture Succeeded, {ScreenCaptureFileName} saved.");
                    OriginalCaptureScreenMethodFailed = false;
                }

                // Reached only after a successful save, because any exception above jumps to the
                // catch.
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile() { FileName = ScreenCaptureFilePath, ArchiveFileName = ScreenCaptureFileName });
                }
            }
            catch (Exception x)
            {
                OriginalCaptureScreenMethodFailed = true;
                logger.Error(x);
            }
        }

        public void CaptureScreen()
        {
            CaptureScreenMethodCurrent();
        }

        /// <summary>
        /// Returns enough spaces to pad text to colWidth characters; CreateReportFile sets each
        /// width to the longest measured value plus 4, e.g. width 24 with the 14-character header
        /// Software Name: gives 10 spaces.
        /// </summary>
        private string CalculateSpacer(int colWidth, string textOutput)
        {
            string Spacer = new String(' ', colWidth - textOutput.Length);
            return Spacer;
        }

        /// <summary>
        /// Writes Report.txt with the report fields and, when software versions are known, an
        /// aligned text table, while building the same table as HTML in report.SystemInfo; the file
        /// is registered as essential only if writing completes.
        /// </summary>
        public void CreateReportFile(Report report, bool isCrashReport)
        {
            try
            {
                using (StreamWriter swReport = new StreamWriter(new FileStream(CurrentDirectory + "\\" + reportFileName, FileMode.Create)))
                {
                    swReport.WriteLine("To:  support@bugreports.example");
                    swReport.WriteLine("Date:  " + DateTime.Now.ToString());
                    if (report.ProvidedException != null)
                    {
                        swReport.Write("Exception: ");
                        swReport.WriteLine(report.ProvidedException.ToString());
                    }
                    else
                    {
                        swReport.WriteLine("No exception information");
                    }
                    swReport.WriteLine("Product:  " + report.Product);
                    swReport.WriteLine("Component:  " + report.Component);
                    swReport.WriteLine("Version:  " + report.Version);
                    // The summary passes through AnnotateCrashTitle with the crash flag, so the
                    // written title can differ from report.Summary.
                    swReport.WriteLine("Summary:  " + UtilityMethods.AnnotateCrashTitle(report.Summary, isCrashReport));
                    swReport.WriteLine(report.Description);
                    swReport.WriteLine("O/S:  " + report.Op_sys);
                    swReport.WriteLine("Platform:  " + report.Platform);

                    if (ComputerEnvironment?.SoftwareVersions != null)
                    {
                        if (ComputerEnvironment?.SoftwareVersions.Count > 0)
                        {
                            string[] colText = { "Software Name:", "File Version:", "DevOps File Version: ", "Product Version:" };
                            // Added 3/3/2023: Estimate known maximum length of text output field to support case where no data record happens to have maximum length.
                            int softwareNameMaxLength = colText[0].Length;
                            int fileVersionMaxLength = colText[1].Length;
                            int devOpsFileVersionMaxLength = colText[2].Length;
                            int productVersionMaxLength = colText[3].Length;
                            // First pass finds each column's longest value, starting from the
                            // header length: with names of 9 and 20 characters,
                            // softwareNameMaxLength ends at 20 and colWidth1 at 24, while names
                            // all under 14 characters leave it at the header's 14.
                            foreach (ApplicationVersion applicationVersion in ComputerEnvironment?.SoftwareVersions)
                            {
                                softwareNameMaxLength = Math.Max(softwareNameMaxLength, applicationVersion.ApplicationName.Length);
                                fileVersionMaxLength = Math.Max(fileVersionMaxLength, applicationVersion.VersionFile.Length);
                                // 3/3/2023: Added devOps file version.
                                devOpsFileVersionMaxLength = Math.Max(devOpsFileVersionMaxLength, applicationVersion.VersionFileAsIntegerForSearchingAzureDevOps.Length);
                                productVersionMaxLength = Math.Max(productVersionMaxLength, applicationVersion.VersionProduct.Length);
                            }
                            // Word wrap 120ish, from experiments could be as high as 300 (does not word wrap at 500).
                            int colWidth1 = softwareNameMaxLength + 4;
                            int colWidth2 = fileVersionMaxLength + 4;
                            int colWidth3 = devOpsFileVersionMaxLength + 4;
                            StringBuilder textOutputLine1 = new StringBuilder();
                            StringBuilder textOutputLine2 = new StringBuilder();
                            string Spacer1 = CalculateSpacer(colWidth1, colText[0]);
                            string Spacer2 = CalculateSpacer(colWidth2, colText[1]);
                            string Spacer3 = CalculateSpacer(colWidth3, colText[2]);
                            // Underlines match each column's measured width, so the divider row
                            // lines up with the header row under the same column widths.
                            string[] dividerText = { new String('_', softwareNameMaxLength), new String('_', fileVersionMaxLength), new String('_', devOpsFileVersionMaxLength), new String('_', productVersionMaxLength) };
                            string DividerSpacer1 = CalculateSpacer(colWidth1, dividerText[0]);
                            string DividerSpacer2 = CalculateSpacer(colWidth2, dividerText[1]);
                            string DividerSpacer3 = CalculateSpacer(colWidth3, dividerText[2]);
                            // The last column ends the line and needs no spacer.
                            string textOutputLine11 = colText[0] + Spacer1 + colText[1] + Spacer2 + colText[2] + Spacer3 + colText[3];
                            string textOutputLine12 = dividerText[0] + DividerSpacer1 + dividerText[1] + DividerSpacer2 + dividerText[2] + DividerSpacer3 + dividerText[3];
                            swReport.WriteLine();
                            swReport.WriteLine(textOutputLine11);
                            swReport.WriteLine(textOutputLine12);

                            // The HTML copy is filled in the same loop as the text rows, with
                            // values inserted as they are; the DevOps column is right-aligned in
                            // the header and in every cell.
                            StringBuilder htmlTable = new StringBuilder(@"<Table><TR>");
                            htmlTable.Append(@"<TD><B>" + colText[0] + "</B></TD>");
                            htmlTable.Append(@"<TD><B>" + colText[1] + "</B></TD>");
                            htmlTable.Append(@"<TD style=""text-align: right;""><B>" + colText[2] + "</B></TD>");
                            htmlTable.Append(@"<TD><B>" + colText[3] + "</B></TD>");
                            // An empty spacer row separates the header from the data rows.
                            htmlTable.Append(@"</TR><tr style=""height: 10px;""><td></td></tr>");

                            foreach (ApplicationVersion applicationVersion in ComputerEnvironment?.SoftwareVersions)
                            {
                                htmlTable.Append(@"<TR>");
                                string Spacer1sys = CalculateSpacer(colWidth1, applicationVersion.ApplicationName);
                                string Spacer2sys = CalculateSpacer(colWidth2, applicationVersion.VersionFile);
                                string Spacer3sys = CalculateSpacer(colWidth3, applicationVersion.VersionFileAsIntegerForSearchingAzureDevOps);

                                swReport.Write(applicationVersion.ApplicationName);
                                swReport.Write(Spacer1sys);
                                swReport.Write(applicationVersion.VersionFile);
                                swReport.Write(Spacer2sys);
                                swReport.Write(applicationVersion.VersionFileAsIntegerForSearchingAzureDevOps);
                                swReport.Write(Spacer3sys);
                                swReport.WriteLine(applicationVersion.VersionProduct);

                                htmlTable.Append(@"<TD>" + applicationVersion.ApplicationName + "</TD>");
                                htmlTable.Append(@"<TD>" + applicationVersion.VersionFile + "</TD>");
                                htmlTable.Append(@"<TD style=""text-align: right;"">" + applicationVersion.VersionFileAsIntegerForSearchingAzureDevOps + "</TD>");
                                htmlTable.Append(@"<TD>" + applicationVersion.VersionProduct + "</TD>");
                                htmlTable.Append(@"</TR>");
                            }
                            htmlTable.Append(@"</table>");
                            // Assigned only when at least one version exists; otherwise SystemInfo
                            // keeps whatever value it had.
                            report.SystemInfo = htmlTable.ToString();
                        }
                    }
                }

                // Locked because collector tasks started by CreateSystemFiles may be adding to the
                // essential list at the same moment.
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile() { FileName = CurrentDirectory + "\\" + reportFileName, ArchiveFileName = reportFileName });
                }
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Collects source paths from all four lists that exist neither as a file nor as a folder,
        /// writes them one per line to MissingFiles.txt (an empty file if none) and registers that
        /// file; CreateZipFile hands the returned list to LogAllArchiveFiles.
        /// </summary>
        public List<string> LogMissingFiles()
        {
            List<string> missingFiles = null;
            try
            {
                missingFiles = new List<string>();

                // A path that appears in several lists is reported once, since
                // CheckForMissingFiles skips paths already collected.
                CheckForMissingFiles(missingFiles, EssentialFiles);
                CheckForMissingFiles(missingFiles, HighPriorityFiles);
                CheckForMissingFiles(missingFiles, MediumPriorityFiles);
                CheckForMissingFiles(missingFiles, LowPriorityFiles);

                string missingFilesName = CurrentDirectory + "\\" + missingFilesListFileName;
                using (StreamWriter swMissingFiles = new StreamWriter(new FileStream(missingFilesName, FileMode.Create)))
                {
                    foreach (string missingFile in missingFiles)
                    {
                        swMissingFiles.WriteLine(missingFile);
                    }
                }

                logger.Info($"Missing Files Count: {missingFiles.Count}");
                // Each call adds this entry again; RemoveDuplicates later keeps only the first
                // entry with this name.
                EssentialFiles.Add(new ArchiveFile() { FileName = missingFilesName, ArchiveFileName = missingFilesListFileName });
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
            return missingFiles;
        }

        /// <summary>
        /// Appends to the shared result; an exception is logged and ends the scan of this list
        /// only, keeping what was found before it.
        /// </summary>
        private void CheckForMissingFiles(List<string> missingFiles, List<ArchiveFile> archiveFileList)
        {
            try
            {
                foreach (ArchiveFile archiveFile in archiveFileList)
                {
                    if (!File.Exists(archiveFile.FileName) && !Directory.Exists(archiveFile.FileName))
                    {
                        if (!missingFiles.Contains(archiveFile.FileName))
                        {
                            missingFiles.Add(archiveFile.FileName);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Starts three collectors on the thread pool and returns at once; each writes its files
        /// under CurrentDirectory and merges its entries through UpdateArchiveFileLists, which is
        /// why those lists are locked.
        /// </summary>
        public void CreateSystemFiles(uint existingSyncDomainHandle)
        {
            try
            {
                ComputerEnvironment = new ComputerEnvironment();
                computerEnvironmentTask = Task.Run(() => { CreateComputerSpecificFiles(ComputerEnvironment); });
                controllerEnvironmentTask = Task.Run(() => { CreateControllerSpecificFiles(existingSyncDomainHandle); });
                evrariaScanInfoTask = Task.Run(() => { CreateEvrariaScanSpecificFiles(); });
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Blocks until the collectors finish while reporting progress: TotalItems becomes 3, or 4
        /// when a monitor task exists; if all are done already, ItemsCollected jumps to the total,
        /// otherwise ProcessNamedTaskList runs with a callback that adds one per task.
        /// </summary>
        public void WaitForSystemFiles()
        {
            try
            {
                List<NameTaskPair> nameTaskPairs = new List<NameTaskPair>();
                nameTaskPairs.SafeAdd(new NameTaskPair(computerEnvironmentTask, nameof(computerEnvironmentTask)), logger);
                nameTaskPairs.SafeAdd(new NameTaskPair(controllerEnvironmentTask, nameof(controllerEnvironmentTask)), logger);
                nameTaskPairs.SafeAdd(new NameTaskPair(evrariaScanInfoTask, nameof(evrariaScanInfoTask) + " "), logger);
                if (evrariaMonitorInfoTask != null)
                {
                    nameTaskPairs.SafeAdd(new NameTaskPair(evrariaMonitorInfoTask, nameof(evrariaMonitorInfoTask)), logger);
                }
                SystemInformationCollectionProgress.TotalItems = nameTaskPairs.Count();
                SystemInformationCollectionProgress.ProgressBarMessage = "Collecting system information";

                // If CreateSystemFiles never ran, a null task causes an exception here at the
                // latest; it is logged and the method returns without waiting.
                if (computerEnvironmentTask.IsCompleted && controllerEnvironmentTask.IsCompleted && evrariaScanInfoTask.IsCompleted)
                {
                    // A null monitor task counts as complete.
                    if (evrariaMonitorInfoTask?.IsCompleted ?? true)   // EVRARIA Monitor info may not be available
                    {
                        SystemInformationCollectionProgress.ItemsCollected = SystemInformationCollectionProgress.TotalItems;
                        return;
                    }
                }

                EvrariaControllerEnvironment.ProcessNamedTaskList(nameTaskPairs, () => SystemInformationCollectionProgress.ItemsCollected++);
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Saves the computer-environment files, then merges their entries; it runs on a collector
        /// thread, so errors are only logged.
        /// </summary>
        public void CreateComputerSpecificFiles(ComputerEnvironment computerSpecificFiles)
        {
            try
            {
                computerSpecificFiles.SaveComputerEnvironment(CurrentDirectory);
                UpdateArchiveFileLists(computerSpecificFiles);
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        // 2/24/2022: Added to guarantee/demand that locks are placed indivdually on each archive file list.

        /// <summary>
        /// Add files to a <see cref="FileOperations"/> instance's individual archive lists from a <see cref="IArchiveFileProvider"/> instance.
        /// </summary>
        /// <param name="archiveFileProvider">The source files</param>
        /// <param name="calledFromDescriptor">Used to identify the source of the invocation (via logging).</param>
        public void UpdateArchiveFileLists(IArchiveFileProvider archiveFileProvider, [CallerMemberName] string calledFromDescriptor = null)
        {
            // Added 2/14/2023.
            try
            {
                calledFromDescriptor = calledFromDescriptor.SafeName("Unknown");
                // CallerMemberName fills in the caller, so the log reads e.g. Start
                // UpdateArchiveFileLists (from CreateControllerSpecificFiles).
                logger.Info($"Start UpdateArchiveFileLists (from {calledFromDescriptor})");

                // 2/1/2022: Modified so add each entity with an exclusive lock, created duplicate so Report is not modified...
                lock (EssentialFiles)
                {
                    // Each entry is copied into a new ArchiveFile, so later changes to the
                    // provider's objects do not reach these lists, and only one list lock is held
                    // at a time, so parallel collectors never wait while holding another list.
                    foreach (ArchiveFile archiveFile in archiveFileProvider.EssentialFiles)
                    {
                        EssentialFiles.Add(new ArchiveFile() { FileName = archiveFile.FileName, ArchiveFileName = archiveFile.ArchiveFileName });
                    }
                }
                lock (HighPriorityFiles)
                {
                    foreach (ArchiveFile archiveFile in archiveFileProvider.HighPriorityFiles)
                    {
                        HighPriorityFiles.Add(new ArchiveFile() { FileName = archiveFile.FileName, ArchiveFileName = archiveFile.ArchiveFileName });
                    }
                }
                lock (MediumPriorityFiles)
                {
                    foreach (ArchiveFile archiveFile in archiveFileProvider.MediumPriorityFiles)
                    {
                        MediumPriorityFiles.Add(new ArchiveFile() { FileName = archiveFile.FileName, ArchiveFileName = archiveFile.ArchiveFileName });
                    }
                }
                lock (LowPriorityFiles)
                {
                    foreach (ArchiveFile archiveFile in archiveFileProvider.LowPriorityFiles)
                    {
                        LowPriorityFiles.Add(new ArchiveFile() { FileName = archiveFile.FileName, ArchiveFileName = archiveFile.ArchiveFileName });
                    }
                }
                logger.Info($"End UpdateArchiveFileLists (from {calledFromDescriptor})");
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Saves the controller files, passing existingSyncDomainHandle through unchanged, then
        /// merges their entries.
        /// </summary>
        public void CreateControllerSpecificFiles(uint existingSyncDomainHandle)
        {
            try
            {
                EvrariaControllerEnvironment controllerSpecificFiles = new EvrariaControllerEnvironment();
                controllerSpecificFiles.SaveControllerEnvironment(CurrentDirectory, existingSyncDomainHandle);
                UpdateArchiveFileLists(controllerSpecificFiles);
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Writes scan info, then DLL version info, into CurrentDirectory and merges the entries; a
        /// failure in an earlier step skips the later ones.
        /// </summary>
        public void CreateEvrariaScanSpecificFiles()
        {
            try
            {
                EvrariaScanInfo evrariaScanSpecificFiles = new EvrariaScanInfo();
                evrariaScanSpecificFiles.GetEvrariaScanInfo(CurrentDirectory);
                evrariaScanSpecificFiles.GetEvrariaScanDllVersionInfo(CurrentDirectory);
                UpdateArchiveFileLists(evrariaScanSpecificFiles);
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Follows the same pattern for monitor info: write the files, merge the entries, and only
        /// log a failure.
        /// </summary>
        public void CreateEvrariaMonitorSpecificFiles()
        {
            try
            {
                EvrariaMonitorInfo evrariaMonitorSpecificFiles = new EvrariaMonitorInfo();
                evrariaMonitorSpecificFiles.GetEvrariaMonitorInfo(CurrentDirectory);
                UpdateArchiveFileLists(evrariaMonitorSpecificFiles);
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Deletes the finished zip by its stored full path, then clears the rest of the working
        /// folder; if deleting the zip throws, the exception is logged and the folder cleanup is
        /// skipped.
        /// </summary>
        public void DeleteAllFiles(Report report, string movedLogName)
        {
            try
            {
                string reportFileName = report?.ReportFileName;
                if (!string.IsNullOrEmpty(reportFileName))
                {
                    // Delete Zip File since know name
                    File.Delete(reportFileName);
                }
                // Delete remaining non-essential files.
                DeleteComponentFiles(report, movedLogName);
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        // 1/9/2023: Added to directly delete remaining non-essential files AKA extraneous files created during svc evaluation.
        public void DeleteComponentFiles(Report report, string movedLogName = null)
        {
            // Deletes every top-level file in CurrentDirectory except the zip, AllFiles.txt,
            // autofill.xml, the log and the screenshots, then deletes every subfolder recursively,
            // including the per-version folder that LocalUserAppDataPath points to. The first
            // failure, e.g. a locked file, is logged and stops the remaining deletions.
            try
            {
                DirectoryInfo directory = new DirectoryInfo(CurrentDirectory);
                // Delete the files.
                FileInfo[] files = directory.GetFiles("*");
                string screenCaptureFilePath = Path.GetFileName(ScreenCaptureFilePath);
                string screenCaptureFilePathAlternative = Path.GetFileName(ScreenCaptureFilePathAlternative);
                // A moved log name replaces BRULog.log as the file to keep; null or empty falls
                // back to the default.
                string logName = string.IsNullOrEmpty(movedLogName) ? BRULogFileName : movedLogName;

                foreach (FileInfo file in files)
                {
                    // The zip is matched by full path, the other kept files by file name only.
                    if (file.FullName != report?.ReportFileName &&
                        file.Name != allFilesListFileName &&
                        file.Name != AutoFillData &&
                        file.Name != logName &&
                        file.Name != screenCaptureFilePath &&
                        file.Name != screenCaptureFilePathAlternative)
                    {
                        File.Delete(file.FullName);
                    }
                }

                // Delete the directories.
                DirectoryInfo[] directories = directory.GetDirectories();
                foreach (DirectoryInfo dir in directories)
                {
                    Directory.Delete(dir.FullName, true);
                }
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Produces BugID_, the id, an underscore, a local timestamp in yyyyMMdd-HHmmss form and
        /// .crpt for crash reports or .brpt otherwise, e.g. BugID_0042_ plus the timestamp plus
        /// .brpt; the result carries no folder.
        /// </summary>
        private string BuildReportFileName(string defectId, bool crashReport)
        {
            StringBuilder reportFileName = new StringBuilder("BugID_");
            reportFileName.Append(defectId);
            reportFileName.Append("_");
            reportFileName.Append(DateTime.Now.ToString("yyyyMMdd-HHmmss"));  // Added 12/8/2021: Need fine grain resolution to differentiate one report from the next with same BugID...
            reportFileName.Append(crashReport ? ".crpt" : ".brpt");

            return reportFileName.ToString();
        }

        /// <summary>
        /// When a zip from an earlier attempt exists, renames it to the new name in that zip's
        /// folder instead of rebuilding and returns true; if the rename fails, the names are reset
        /// so the caller rebuilds, listeners get a failure event, and false is returned.
        /// </summary>
        private bool IsZipFileAlreadyGenerated(Report report)
        {
            bool fileAlreadyGenerated = false;
            // 2/9/2023: Reused when retrying.
            if (!string.IsNullOrEmpty(report.GeneratedReportFileName))
            {
                string defaultName = report.ReportFileName;

                //  The last time the user chose to save the file, the compression took a long
                //  time, and the user had already seen the notification that the zip file has
                //  been generated and attached it elsewhere.  Now, they want to save a new
                //  version of the report, and the zip file has already been generated.
                //  Now we need to rename the file so the user gets a version that reflects
                //  what they have just chosen (crash report or defect?) and possibly the
                //  new title.
                // 12/3/2021: Added to support navigating to a relative path and then performing Save As with a filename
                // with only the file name replaced (not with a new document path).
                try
                {
                    FileInfo fi = new FileInfo(report.GeneratedReportFileName);
                    string docPath = fi.Directory.FullName;
                    // ReportFileName is a bare name from BuildReportFileName at this point, so the
                    // combined path puts the new name beside the earlier zip.
                    report.ReportFileName = Path.Combine(docPath, report.ReportFileName);

                    // Equal paths need no move; because the name carries a timestamp in seconds,
                    // only a call in the same second with the same id and crash flag gives the
                    // same path.
                    if (string.CompareOrdinal(report.GeneratedReportFileName, report.ReportFileName) != 0)
                    {
                        // Any file already at the target is removed first, because File.Move fails
                        // when the destination exists.
                        if (File.Exists(report.ReportFileName))
                        {
                            File.Delete(report.ReportFileName);
                        }
                        File.Move(report.GeneratedReportFileName, report.ReportFileName);

                        report.GeneratedReportFileName = report.ReportFileName;
                    }
                    fileAlreadyGenerated = true;
                }
                catch (Exception)
                {
                    // defaultName is the bare name, which CreateZipFile then prefixes with
                    // CurrentDirectory when it builds afresh.
                    report.ReportFileName = defaultName;
                    report.GeneratedReportFileName = null;
                    ArchiveGenerated?.Invoke(this, new EventArgsArchiveGenerated(false));
                }
            }
            return fileAlreadyGenerated;
        }

        /// <summary>
        /// D4 pads with zeros to at least four digits: 42 becomes 0042, while 12345 stays 12345.
        /// </summary>
        public void CreateZipFile(Report report, int defectId, bool crashReport)
        {
            // DefectId is int in order to ensure correct number rendering.
            report.ReportFileName = BuildReportFileName(defectId.ToString("D4"), crashReport);
            report.HyperlinkDisplayName = crashReport ? "Crash Report" : "Bug Report";
            CreateZipFile(report);
        }

        /// <summary>
        /// Unlike the numbered overload, this one leaves HyperlinkDisplayName unchanged.
        /// </summary>
        public void CreateZipFile(Report report, bool crashReport)
        {
            // defectId = "XXXX" means internal build utility to create build analysis dictionary.
            report.ReportFileName = BuildReportFileName("XXXX", crashReport);
            CreateZipFile(report);
        }

        /// <summary>
        /// Builds the archive under CurrentDirectory unless an earlier one can be reused, trims an
        /// entry that overflowed the cap, records the generated path for later reuse and raises
        /// ArchiveGenerated.
        /// </summary>
        private void CreateZipFile(Report report)
        {
            if (IsZipFileAlreadyGenerated(report))
            {
                return;
            }

            bool maxSizeExceeded = false;
            logger.Info("Creating Zip File: " + report.ReportFileName);

            // From here on ReportFileName is the full path, which DeleteAllFiles and
            // DeleteComponentFiles compare against.
            report.ReportFileName = CurrentDirectory + "\\" + report.ReportFileName;
            if (File.Exists(report.ReportFileName))
            {
                // e.g. user saved the report, still exists, the user creates a new one.
                File.Delete(report.ReportFileName);
            }

            using (ZipArchive archive = ZipFile.Open(report.ReportFileName, ZipArchiveMode.Create))
            {
                WaitForSystemFiles();
                List<string> missingFiles = LogMissingFiles();
                // The all-files listing is written after MissingFiles.txt has been registered, so
                // it names that file but not itself or the log, which are registered afterwards.
                LogAllArchiveFiles(missingFiles);
                // Being registered last among the essentials, the log is archived after the
                // waiting and listing steps have written their messages.
                EssentialFiles.Add(new ArchiveFile() { FileName = BRULogPath, ArchiveFileName = BRULogFileName });

                // Add all files that are determined to be priority in this order;
                // if unable to save the complete package, these take priority:
                // The next two entities...
                maxSizeExceeded = AddFiles(archive, report, RemoveDuplicates(EssentialFiles), ARCHIVE_SIZE_ESSENTIAL);    // File size limit = -1 (i.e., no limit), 12/3/2021: Changed due to the NLog file no longer locked.
                bool isArchiveFull = false;
                // The essentials result is overwritten by a check against the non-essential cap:
                // if the essentials alone brought the zip to 1073741824 bytes or more, no other
                // list is added, and the out flag is ignored, so no essential entry is removed.
                maxSizeExceeded = IsArchiveFull(report.ReportFileName, ARCHIVE_SIZE_NONESSENTIAL, out isArchiveFull);
                if (!maxSizeExceeded)
                {
                    // These entities starting next...
                    maxSizeExceeded = AddFiles(archive, report, RemoveDuplicates(HighPriorityFiles), ARCHIVE_SIZE_NONESSENTIAL);
                }
                if (!maxSizeExceeded)
                {
                    maxSizeExceeded = AddFiles(archive, report, RemoveDuplicates(MediumPriorityFiles), ARCHIVE_SIZE_NONESSENTIAL);
                }
                if(!maxSizeExceeded)
                {
                    AddFiles(archive, report, RemoveDuplicates(LowPriorityFiles), ARCHIVE_SIZE_NONESSENTIAL);
                }
            }

            // 5/24/2022: Added to delete attachments that were being digested CreateEntry only to exceed file size exceptions.
            if (this.DeleteLastEntryInZipFile)
            {
                // Runs after the create-mode archive is disposed, because entries can be deleted
                // only in update mode; Entries.Last() is the entry added last, the one that
                // crossed the cap.
                using (ZipArchive archive = ZipFile.Open(report.ReportFileName, ZipArchiveMode.Update))
                {
                    archive.Entries.Last().Delete();
                }
                this.DeleteLastEntryInZipFile = false;
            }

            // 2/9/2023: Added to support complete retry attempts.
            report.GeneratedReportFileName = report.ReportFileName;
            // Setting GeneratedReportFileName just above lets a later call reuse this zip through
            // IsZipFileAlreadyGenerated.
            logger.Info("Zip File Created: " + report.ReportFileName);
            ArchiveGenerated?.Invoke(this, new EventArgsArchiveGenerated(true));
        }

        /// <summary>
        /// Takes the screenshot synchronously before any collector starts, then launches the
        /// collectors in the background.
        /// </summary>
        public void StartGatheringFiles(uint existingSyncDomainHandle)
        {
            CaptureScreen();
            CreateSystemFiles(existingSyncDomainHandle);
        }

        /// <summary>
        /// Adds a folder's files, then its subfolders recursively, under entry names joined with
        /// backslashes: x.log in subfolder Old of an entry named Logs becomes Logs\Old\x.log.
        /// Returns true once the cap is reached, which stops the whole walk up to AddFiles.
        /// </summary>
        private bool AddDirectory(ZipArchive archive, Report report, ArchiveFile directory, long maxArchiveSize)
        {
            bool maximumSizeExceeded = false;
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(directory.FileName);
                FileInfo[] files = directoryInfo.GetFiles("*");
                foreach (FileInfo fileInfo in files)
                {
                    // 12/3/2021: Added this try-catch block to gracefully continue if the special case of the locked NLog file is encountered...
                    try
                    {
                        archive.CreateEntryFromFile(fileInfo.FullName, directory.ArchiveFileName + "\\" + fileInfo.Name);
                    }
                    catch (Exception x)
                    {
                        logger.Error(x.ConstructExceptionDescription("Add Directory: " + fileInfo.FullName));
                    }

                    // Check file size after each file to avoid exceeding limit.
                    bool isMaximumSizeExceeded = false;
                    // The size check also follows a file that failed to be added.
                    if (IsArchiveFull(report.ReportFileName, maxArchiveSize, out isMaximumSizeExceeded))
                    {
                        // Only a size strictly over the cap marks the last entry for removal;
                        // hitting the cap exactly keeps it.
                        if(isMaximumSizeExceeded)
                        {
                            this.DeleteLastEntryInZipFile = true;
                        }
                        maximumSizeExceeded = true;
                        break;
                    }
                }
                // If not exceeding limit, recursive call of subdirectories...
                if (!maximumSizeExceeded)
                {
                    DirectoryInfo[] directoryInfos = directoryInfo.GetDirectories();
                    foreach (DirectoryInfo subDirectoryInfo in directoryInfos)
                    {
                        maximumSizeExceeded = AddDirectory(archive, report, new ArchiveFile() { FileName = subDirectoryInfo.FullName, ArchiveFileName = directory.ArchiveFileName + "\\" + subDirectoryInfo.Name }, maxArchiveSize);
                        if(maximumSizeExceeded)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
            return maximumSizeExceeded;
        }

        /// <summary>
        /// When logging was closed, reopens it without deleting the log and returns false, the new
        /// closed state; given false, it does nothing and returns false.
        /// </summary>
        private bool ConditionallyReopenNLog(bool isNlogClosed)
        {
            bool retval = isNlogClosed;
            if (isNlogClosed)
            {
                this.ConfigureNLog(false);
                logger.Info("Reopening NLog:Logger after inserting the BRU Log in the Zip file archive.");
                retval = false; // Now is open.
            }
            return retval;
        }

        // Its own method: the message box is made of WPF types, and AddFiles must compile where WPF can't load (Mono).
        private void DisplayMessageBoxAsynchronously(string msgText, string msgCaption)
        {
            ReportViewModel.DisplayMessageBoxAsynchronously(this, new EventArgsMessageBoxParameters(msgText, msgCaption));
        }

        /// <summary>
        /// Adds each listed path that exists, folders through AddDirectory, and checks the zip size
        /// after each; returns true when the cap is reached. Paths that exist neither as file nor
        /// as folder are skipped without a message.
        /// </summary>
        private bool AddFiles(ZipArchive archive, Report report, List<ArchiveFile> fileNames, long maxArchiveSize)
        {
            bool isMaximumSizeExceeded = false;
            try
            {
                if (fileNames.Count > 0)
                {
                    foreach (ArchiveFile archiveFile in fileNames)
                    {
                        if (File.Exists(archiveFile.FileName) || Directory.Exists(archiveFile.FileName))
                        {
                            // GetAttributes tells a folder from a file, since an entry here can be
                            // either.
                            if ((File.GetAttributes(archiveFile.FileName) & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                isMaximumSizeExceeded = AddDirectory(archive, report, archiveFile, maxArchiveSize);
                                if(isMaximumSizeExceeded)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // 11/10/2024: Added mitigation to NLog when the log file is too big and the rest of the files were failing to be added to the zip file.
                                bool isLogClosed = false;
                                try
                                {
                                    // Logging is shut down first so the log is flushed and
                                    // released before it is read into the zip.
                                    if(archiveFile.FileName.Contains(BRULogFileName))
                                    {
                                        CloseNLog(true);
                                        isLogClosed = true;
                                    }
                                    archive.CreateEntryFromFile(archiveFile.FileName, archiveFile.ArchiveFileName);
                                }
                                catch (Exception x)
                                {
                                    // Logging is reopened before the error is handled, so
                                    // isLogClosed is false by the check below and the error
                                    // reaches the log too.
                                    isLogClosed = ConditionallyReopenNLog(isLogClosed);
                                    string msgCaption = "Exception Caught!";
                                    string msgText = x.ConstructExceptionDescription($"Exception Caught while adding a file ({archiveFile.FileName}) to the Bug Report");
                                    // The counter rises with every failure, so with a limit of 3
                                    // the fourth and later failures are only logged.
                                    if (fileExceptions++ < MAX_NOTIFICATIONS_ADD_FILE_EXCEPTIONS)
                                        DisplayMessageBoxAsynchronously(msgText, msgCaption);
                                    if (!isLogClosed)
                                    {
                                        logger.Error(msgText);
                                    }
                                }
                                finally
                                {
                                    try
                                    {
                                        // After a successful addition this reopens logging; after
                                        // a failure the catch has already reopened it, so the call
                                        // does nothing. Errors from reopening are swallowed so the
                                        // loop continues.
                                        isLogClosed = ConditionallyReopenNLog(isLogClosed);
                                    }
                                    catch (Exception) { }
                                }
                            }

                            // Check file size after each file to avoid exceeding limit.
                            bool wasMaximumSizeExceeded = false;
                            if (IsArchiveFull(report.ReportFileName, maxArchiveSize, out wasMaximumSizeExceeded))
                            {
                                if(wasMaximumSizeExceeded)
                                {
                                    this.DeleteLastEntryInZipFile = true;
                                }
                                isMaximumSizeExceeded = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
            return isMaximumSizeExceeded;
        }

        /// <summary>
        /// Returns true when the zip size is at or above the cap and sets the out flag only when it
        /// is strictly above: with a 1073741824-byte cap, exactly that size gives true and false,
        /// one byte more gives true and true. NO_FILE_LIMIT returns false at once, and a failure
        /// reading the size is logged and counts as not full.
        /// </summary>
        private bool IsArchiveFull(string reportFileName, long maxSizeInBytes, out bool maxSizeExceeded)
        {
            bool isFileSizeGreaterThanMax = false;
            maxSizeExceeded = false;
            if(maxSizeInBytes == NO_FILE_LIMIT)
            {
                // 2/1/2022: Added to ultimately disable since the limit requirements are not required for Release MS Teams...
                return false;
            }
            try
            {
                FileInfo zipFileInfo = new FileInfo(reportFileName);
                if (zipFileInfo.Length >= maxSizeInBytes)
                {
                    isFileSizeGreaterThanMax = true;
                    if (zipFileInfo.Length > maxSizeInBytes)
                    {
                        maxSizeExceeded = true;
                    }
                }
            }
            catch (Exception x)
            {
                logger.Error(x);
            }

            return isFileSizeGreaterThanMax;
        }

        /// <summary>
        /// Writes AllFiles.txt with each de-duplicated list under its own heading, then the missing
        /// paths, and registers it as essential; a null missingFiles stops the write at that
        /// section with a logged error and the file is not registered.
        /// </summary>
        private void LogAllArchiveFiles(List<string> missingFiles)
        {
            try
            {
                string filesName = CurrentDirectory + "\\" + allFilesListFileName;
                using (StreamWriter swFiles = new StreamWriter(new FileStream(filesName, FileMode.Create)))
                {
                    swFiles.WriteLine("All files includable in attachment");
                    swFiles.WriteLine("");

                    swFiles.WriteLine("Essential files:");
                    swFiles.WriteLine("");
                    foreach (ArchiveFile archiveFile in RemoveDuplicates(EssentialFiles))
                    {
                        swFiles.WriteLine("File: " + archiveFile.FileName + ", Archive Name: " + archiveFile.ArchiveFileName);
                    }
                    swFiles.WriteLine("");

                    swFiles.WriteLine("High priority files:");
                    swFiles.WriteLine("");
                    foreach (ArchiveFile archiveFile in RemoveDuplicates(HighPriorityFiles))
                    {
                        swFiles.WriteLine("File: " + archiveFile.FileName + ", Archive Name: " + archiveFile.ArchiveFileName);
                    }
                    swFiles.WriteLine("");

                    swFiles.WriteLine("Medium priority files:");
                    swFiles.WriteLine("");
                    foreach (ArchiveFile archiveFile in RemoveDuplicates(MediumPriorityFiles))
                    {
                        swFiles.WriteLine("File: " + archiveFile.FileName + ", Archive Name: " + archiveFile.ArchiveFileName);
                    }
                    swFiles.WriteLine("");

                    swFiles.WriteLine("Low priority files:");
                    swFiles.WriteLine("");
                    foreach (ArchiveFile archiveFile in RemoveDuplicates(LowPriorityFiles))
                    {
                        swFiles.WriteLine("File: " + archiveFile.FileName + ", Archive Name: " + archiveFile.ArchiveFileName);
                    }
                    swFiles.WriteLine("");

                    swFiles.WriteLine("Missing files:");
                    swFiles.WriteLine("");
                    foreach (string missingFile in missingFiles)
                    {
                        swFiles.WriteLine("File: " + missingFile);
                    }
                    swFiles.WriteLine("");
                }

                EssentialFiles.Add(new ArchiveFile() { FileName = filesName, ArchiveFileName = allFilesListFileName });
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
        }

        /// <summary>
        /// Returns a new list that keeps the first entry for each entry name, compared
        /// case-sensitively and in original order, e.g. two MissingFiles.txt entries collapse to
        /// the first; the input is not changed.
        /// </summary>
        private List<ArchiveFile> RemoveDuplicates(List<ArchiveFile> archiveFiles)
        {
            List<ArchiveFile> removeDuplicates = new List<ArchiveFile>();
            try
            {
                foreach (ArchiveFile archiveFile in archiveFiles)
                {
                    if (!removeDuplicates.Exists(item => item.ArchiveFileName == archiveFile.ArchiveFileName))
                    {
                        removeDuplicates.Add(archiveFile);
                    }
                }
            }
            catch (Exception x)
            {
                logger.Error(x);
            }
            return removeDuplicates;
        }

        public void SetSystemInformationCollectionProgress(SystemInformationCollectionProgress systemInformationCollectionProgress)
        {
            SystemInformationCollectionProgress = systemInformationCollectionProgress;
        }

        /// <summary>
        /// Gets the full path where the BRU log will be written/appended to/etc.,
        /// which is the temp working directory for the application.
        /// </summary>
        /// <returns>String containing the full path</returns>
        public string BRULogPath => Path.Combine(CurrentDirectory, BRULogFileName);

        // Redirect file at load time...https://github.com/NLog/NLog/wiki/Tutorial
        public void ConfigureNLog(bool deleteOldFileOnStartup = true)
        {
            // Builds a new configuration on each call, sending Info through Fatal to BRULogPath as
            // CSV and to the console, and installs it globally; true starts a fresh log file,
            // while false, as used when reopening, keeps appending to the same file.
            try
            {
                LoggingConfiguration config = new LoggingConfiguration();

                // Each row holds the time, the upper-case level, the call site with its source
                // path, and the message followed by any exception details.
                FileTarget fileTarget = new FileTarget("logfile")
                {
                    FileName = this.BRULogPath,
                    Layout = new CsvLayout()
                    {
                        Delimiter = CsvColumnDelimiterMode.Comma,
                        WithHeader = false,                               // People can search headers in VSCode via Regex...
                        Columns =
                        {
                            new CsvColumn("time", "${longdate}"),
                            new CsvColumn("level", "${level:upperCase=true}"),
                            // 5/17/2023: Added call-site source (file path, line number)...
                            new CsvColumn("CallSite", "${callsite:includeSourcePath=true}"),
                            // 11/10/2024: Added maxInnerExceptionLevel=5 to ensure maximum, but not excessive, exception information is logged.
                            new CsvColumn("Message", "${message}${exception:maxInnerExceptionLevel=5}"),
                        },
                    },
                    DeleteOldFileOnStartup = deleteOldFileOnStartup
                };

                config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, fileTarget, "*");

                var consoleTarget = new ConsoleTarget("logconsole");
                config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, consoleTarget, "*");

                LogManager.Configuration = config;

                // The start message tells a first start apart from a reopen after the log was
                // archived.
                string wasStartedMessage = deleteOldFileOnStartup ? "Started" : "Restarted";

                logger.Info($"Bug Reporting Utility {wasStartedMessage}!");
            }
            catch (Exception x)
            {
                logger.Error(x);
                // Rethrown after logging so callers see configuration failures; AddFiles swallows
                // them when reopening.
                throw;
            }
        }

        public void CloseNLog(bool notifyOfClosure = false)
        {
            // LogManager.Shutdown flushes and closes every target, releasing BRULog.log, and
            // logging stays off until ConfigureNLog runs again.
            if (notifyOfClosure)
            {
                logger.Info("Closing NLog:Logger in order to insert the BRULog.log file into the zip file archive.");
            }
            LogManager.Shutdown();
        }

        /// <summary>
        /// Shared by all instances; because it is obtained from LogManager, it follows whatever
        /// configuration ConfigureNLog last installed.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();      // Declare a logger object
    }
}
