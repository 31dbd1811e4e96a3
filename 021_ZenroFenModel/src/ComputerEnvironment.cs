/*
 * Collects a diagnostic snapshot of the machine as text files in a given directory and records
 * each finished file in EssentialFiles for archiving. SaveComputerEnvironment runs every collector
 * on its own task and waits for all of them; most collectors catch and log their own errors, so
 * one failure does not stop the others. WMI queries produce the GPU, OS and process listings,
 * while external commands have their standard output dumped to files. The application step writes
 * a version table and also refills SoftwareVersions. Because collectors run concurrently, each
 * addition to EssentialFiles happens under a lock on that list.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using ZenroFen.Model;

namespace ZenroFen.Model
{
    public class ComputerEnvironment : IArchiveFileProvider
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Only these names, compared case-insensitively, appear in the first table of
        /// ApplicationInfo.txt and can enter SoftwareVersions; the second table lists every
        /// application found.
        /// </summary>
        private static readonly string[] firstIterationDesiredApplications =
            {
                "BugReportingUtility.exe", "EVRARIA Monitor.exe", "EvrariaScan.exe", "ScanControllerUpgradeUtility.exe", "ScanPack.dll",
                "ScanControllerEmulator.exe", "PriraTor.dll", "EVRARIAScanVision_x64.dll", "EVRARIAScanVision_Win32.dll"
            };

        /// <summary>
        /// Output file names, joined to the target directory; each write uses FileMode.Create, so
        /// an earlier file of the same name is overwritten.
        /// </summary>
        private const string gpuInfoFileName = "GPUInfo.txt";
        private const string systemInfoFileName = "SystemInfo.txt";
        private const string taskInfoFileName = "TaskInfo.txt";
        private const string applicationInfoFileName = "ApplicationInfo.txt";
        private const string ipconfigAllFileName = "ipconfigAllInfo.txt";
        private const string registryHardwareDescription = "HardwareDescription.txt";

        /// <summary>
        /// Column headers of the application table; their lengths are also the starting column
        /// widths, so a header always fits its column.
        /// </summary>
        private const string TitleApplicationName = "Application Name";
        private const string TitleAssemblyName = "Assembly Name";
        private const string TitleVersionProduct = "Product Version";
        private const string TitleVersionFile = "File Version";
        public const string TitleVersionFileAsIntegerForSearchingAzureDevOps = "DevOps File Version: ";
        private const string TitleFilePath = "File Path";

        /// <summary>
        /// Each Title is a header of the process table and sets that column's minimum width; each
        /// Index is the Win32_Process property name read for that column.
        /// </summary>
        private readonly string peakWorkingSetSizeTitle = "Peak Working Set Size";
        private readonly string peakWorkingSetSizeIndex = "PeakWorkingSetSize";
        private readonly string handleCountTitle = "Handle Count";
        private readonly string handleCountIndex = "HandleCount";
        private readonly string threadCountTitle = "Thread Count";
        private readonly string threadCountIndex = "ThreadCount";
        /// <summary>
        /// Suffix appended to memory figures; its length is counted in the column width so the
        /// suffix lines up at the right edge.
        /// </summary>
        private readonly string spaceK = " K";

        /// <summary>
        /// The application table is written this many times: pass 0 is filtered and computes
        /// versions, and the later pass lists everything.
        /// </summary>
        private const int printIterations = 2;

        /// <summary>
        /// Upper cap for each of the four parsed product-version parts in FetchFileVersion; for
        /// example, a major part of 150 is clamped to 99 before padding.
        /// </summary>
        private static long[] limit = { 99L, 99L, 99L, 65534L };

        //                                                               Major  Minor   Build   Private
        private static int[] columnCharacters = { 2, 2, 2, 5 };  // Must sum to 11 -- 65535 -- is FilePrivatePart

        /// <summary>
        /// Of these lists, this class only ever adds to EssentialFiles, and it locks that list
        /// around every addition.
        /// </summary>
        public List<ArchiveFile> EssentialFiles {get; set;} =  new List<ArchiveFile>();
        public List<ArchiveFile> HighPriorityFiles {get; set;} =  new List<ArchiveFile>();
        public List<ArchiveFile> MediumPriorityFiles {get; set;} =  new List<ArchiveFile>();
        public List<ArchiveFile> LowPriorityFiles {get; set;} =  new List<ArchiveFile>();

        /// <summary>
        /// Refilled by CreateEvrariaApplicationInfo with the filtered applications whose DevOps
        /// version has been calculated.
        /// </summary>
        public List<ApplicationVersion> SoftwareVersions{ get; set; } = new List<ApplicationVersion>();
        /// <summary>
        /// Starts twelve collectors at once on pool threads, each writing into directory, and then
        /// blocks until all of them finish. FetchControllerUpgrades can still fault, because its
        /// batch-file write is outside any try, and that failure surfaces through the task.
        /// </summary>
        public void SaveComputerEnvironment(string directory)
        {
            try
            {
                List<NameTaskPair> nameTaskList = new List<NameTaskPair>();

                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => CreateGPUInfo(directory)), "CreateGPUInfo"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => CreateSystemInfo(directory)), "CreateSystemInfo"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => CreateTaskList(directory)), "CreateTaskList"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => CreateEvrariaApplicationInfo(directory)), "CreateEvrariaApplicationInfo"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => DumpRegistryHardwareDescription(directory)), "DumpRegistryHardwareDescription"), logger);

                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => CreateEthernetControllerInfo(directory)), "CreateEthernetControllerInfo"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => FetchRoutingInformation(directory)), "FetchRoutingInformation"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => FetchControllerUpgrades(directory)), "FetchControllerUpgrades"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => FetchServicesInformation(directory)), "FetchServicesInformation"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => FetchSystemEventLogRecords(directory)), "FetchSystemEventLogRecords"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => FetchEmulatorServiceEventLogRecords(directory)), "FetchEmulatorServiceEventLogRecords"), logger);
                nameTaskList.SafeAdd(new NameTaskPair(Task.Run(() => FetchEnvironmentVariables(directory)), "FetchEnvironmentVariables"), logger);

                // WaitAll throws an AggregateException when any task faulted. In that case the
                // call below is skipped, and the catch below logs the failure instead.
                Task.WaitAll(nameTaskList.Select(x => x.Task).ToArray());

                // Reached only when no task threw; each task is paired with its name so any fault
                // can be logged against the collector that caused it.
                nameTaskList.ProcessPotentiallyFaultedTasks(logger, "SaveComputerEnvironment");
            }
            catch (AggregateException ae)
            {
                ae.LogAggregateException(logger, "Unknown Task", "SaveComputerEnvironment");
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
        /// <summary>
        /// Writes every property of every Win32_VideoController instance as "Name : value", with a
        /// blank line after each adapter. The file is registered only after both usings have closed
        /// it, so a half-written file is never listed.
        /// </summary>
        public void CreateGPUInfo(string directory)
        {
            ManagementObjectSearcher objgpu = null;
            try
            {
                objgpu = new ManagementObjectSearcher("select * from Win32_VideoController");

                string fileGpu = directory + @"\" + gpuInfoFileName;
                using (StreamWriter writeGpu = new StreamWriter(new FileStream(fileGpu, FileMode.Create)))
                using (ManagementObjectCollection gpuObjects = objgpu.Get())
                {
                    foreach (ManagementObject obj1 in gpuObjects)
                    {
                        foreach (PropertyData PC in obj1.Properties)
                        {
                            writeGpu.Write(PC.Name + " : ");
                            // The null-conditional call writes nothing for a null property value
                            // instead of throwing and losing the rest of the file.
                            writeGpu.Write(obj1[PC.Name]?.ToString());
                            writeGpu.WriteLine();
                        }
                        writeGpu.WriteLine();
                    }
                }
                // Collectors add from several threads at once, and List<T> is not safe for
                // concurrent writers.
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile { FileName = fileGpu, ArchiveFileName = Path.GetFileName(fileGpu) });
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            finally
            {
                // Disposed in finally so the searcher is released even when the query or the file
                // write fails.
                objgpu?.Dispose();
            }
        }
        /// <summary>
        /// Same "Name : value" dump as the GPU file, for Win32_OperatingSystem, but without blank
        /// lines between instances.
        /// </summary>
        public void CreateSystemInfo(string directory)
        {
            ManagementObjectSearcher objcs = null;
            try
            {
                objcs = new ManagementObjectSearcher("select * from Win32_OperatingSystem");

                string fileSystem = directory + @"\" + systemInfoFileName;
                using (StreamWriter writesys = new StreamWriter(new FileStream(fileSystem, FileMode.Create)))
                using (ManagementObjectCollection systemObjects = objcs.Get())
                {
                    foreach (ManagementObject obj1 in systemObjects)
                    {
                        foreach (PropertyData PC in obj1.Properties)
                        {
                            writesys.Write(PC.Name + " : ");
                            writesys.Write(obj1[PC.Name]?.ToString());
                            writesys.WriteLine();
                        }
                    }
                }
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile { FileName = fileSystem, ArchiveFileName = Path.GetFileName(fileSystem) });
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            finally
            {
                objcs?.Dispose();
            }
        }
        /// <summary>
        /// Produces a tasklist-style table of eight columns in two passes over Win32_Process: the
        /// first pass measures column widths and the second writes the rows. The query runs twice,
        /// so a process that appears only in the second pass can have a wider value; PadLeft and
        /// PadRight never truncate, so that value simply overflows its column.
        /// </summary>
        public void CreateTaskList(string directory)
        {
            ManagementObjectSearcher objProcess = null;
            try
            {
                objProcess = new ManagementObjectSearcher("select * from Win32_Process");

                // Widths start at the header lengths and only grow as values are measured, so
                // every header fits.
                int[] columns = new int[8] { "Image Name".Length, "PID".Length, "Session Name".Length, "Session#".Length, "Mem Usage".Length,
                    peakWorkingSetSizeTitle.Length, handleCountTitle.Length, threadCountTitle.Length };
                using (ManagementObjectCollection processColumns = objProcess.Get())
                foreach (ManagementObject obj1 in processColumns)
                {
                    columns.AdjustColumnWidth(0, ((string)obj1["Name"]).Length);
                    columns.AdjustColumnWidth(1, obj1["ProcessId"].ToString().Length);
                    // Session 0 is shown as Services, session 1 as Console and any other session
                    // as Unknown. The column is measured with the label text, not the number.
                    switch (((uint)obj1["SessionId"]))
                    {
                        case 0:
                            columns.AdjustColumnWidth(2, "Services".Length);
                            break;
                        case 1:
                            columns.AdjustColumnWidth(2, "Console".Length);
                            break;
                        default:
                            columns.AdjustColumnWidth(2, "Unknown".Length);
                            break;
                    }
                    columns.AdjustColumnWidth(3, obj1["SessionId"].ToString().Length);
                    // Mem Usage is VirtualSize divided by 1000 with group separators, plus " K".
                    // For example, 2,500,000,000 becomes "2,500,000" (9 characters), giving a
                    // width of 11. The separators follow the current culture.
                    int columnWidth = (((ulong)obj1["VirtualSize"] / 1000).ToString("#,##0").Length + spaceK.Length);
                    columns.AdjustColumnWidth(4, columnWidth);
                    // Unlike VirtualSize, the peak working set is printed as reported, without
                    // dividing, but it gets the same " K" suffix.
                    columnWidth = ((uint)obj1[peakWorkingSetSizeIndex]).ToString("#,##0").Length + spaceK.Length;
                    columns.AdjustColumnWidth(5, columnWidth);
                    columnWidth = ((uint)obj1[handleCountIndex]).ToString("#,##0").Length;
                    columns.AdjustColumnWidth(6, columnWidth);
                    columnWidth = ((uint)obj1[threadCountIndex]).ToString("#,##0").Length;
                    columns.AdjustColumnWidth(7, columnWidth);
                }

                string fileProcess = directory + @"\" + taskInfoFileName;
                using (StreamWriter writesys = new StreamWriter(new FileStream(fileProcess, FileMode.Create)))
                using (ManagementObjectCollection processRows = objProcess.Get())
                {
                    // Text columns are left-aligned and numeric columns right-aligned, separated
                    // by single spaces; the last column gets no trailing space.
                    writesys.Write("Image Name".PadRight(columns[0], ' ') + " ");
                    writesys.Write("PID".PadLeft(columns[1], ' ') + " ");
                    writesys.Write("Session Name".PadRight(columns[2], ' ') + " ");
                    writesys.Write("Session#".PadLeft(columns[3], ' ') + " ");
                    writesys.Write("Mem Usage".PadLeft(columns[4], ' ') + " ");
                    writesys.Write(peakWorkingSetSizeTitle.PadLeft(columns[5], ' ') + " ");
                    writesys.Write(handleCountTitle.PadLeft(columns[6], ' ') + " ");
                    writesys.Write(threadCountTitle.PadLeft(columns[7], ' '));
                    writesys.WriteLine();
                    // The underline row repeats '=' to each column's width so it matches the
                    // header above.
                    writesys.Write(string.Empty.PadRight(columns[0], '=') + " ");
                    writesys.Write(string.Empty.PadRight(columns[1], '=') + " ");
                    writesys.Write(string.Empty.PadRight(columns[2], '=') + " ");
                    writesys.Write(string.Empty.PadRight(columns[3], '=') + " ");
                    writesys.Write(string.Empty.PadRight(columns[4], '=') + " ");
                    writesys.Write(string.Empty.PadRight(columns[5], '=') + " ");
                    writesys.Write(string.Empty.PadRight(columns[6], '=') + " ");
                    writesys.Write(string.Empty.PadRight(columns[7], '='));
                    writesys.WriteLine();
                    foreach (ManagementObject obj1 in processRows)
                    {
                        writesys.Write(((string)obj1["Name"]).PadRight(columns[0], ' ') + " ");
                        writesys.Write(obj1["ProcessId"].ToString().PadLeft(columns[1], ' ') + " ");
                        switch (((uint)obj1["SessionId"]))
                        {
                            case 0:
                                writesys.Write("Services".PadRight(columns[2], ' ') + " ");
                                break;
                            case 1:
                                writesys.Write("Console".PadRight(columns[2], ' ') + " ");
                                break;
                            default:
                                writesys.Write("Unknown".PadRight(columns[2], ' ') + " ");
                                break;
                        }
                        writesys.Write(obj1["SessionId"].ToString().PadLeft(columns[3], ' ') + " ");
                        // The number is padded to the column width minus the suffix length, so the
                        // suffix ends exactly at the column edge.
                        writesys.Write(((ulong)obj1["VirtualSize"] / 1000).ToString("#,##0").PadLeft(columns[4] - spaceK.Length, ' ') + spaceK + " ");
                        writesys.Write(((uint)obj1[peakWorkingSetSizeIndex]).ToString("#,##0").PadLeft(columns[5] - spaceK.Length, ' ') + spaceK + " ");
                        writesys.Write(((uint)obj1[handleCountIndex]).ToString("#,##0").PadLeft(columns[6], ' ') + " ");
                        writesys.Write(((uint)obj1[threadCountIndex]).ToString("#,##0").PadLeft(columns[7], ' '));
                        writesys.WriteLine();
                    }
                }
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile { FileName = fileProcess, ArchiveFileName = Path.GetFileName(fileProcess) });
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            finally
            {
                objProcess?.Dispose();
            }
        }
        /// <summary>
        /// Widens a column to fit contentsColumn, ignoring indexes beyond the array. A null
        /// contentsColumn throws when its Length is read.
        /// </summary>
        private void SetColumnWidth(int[] columns, int columnIndex, string contentsColumn)
        {
            if (columnIndex < columns.Length)
            {
                columns[columnIndex] = Math.Max(columns[columnIndex], contentsColumn.Length);
            }
        }
        /// <summary>
        /// Finds the applications, measures six column widths, sorts once, and writes the table
        /// twice. The second pass prints the DevOps version values calculated during the first
        /// pass, so the order of the passes matters. Any failure is logged, and the file is then
        /// not registered.
        /// </summary>
        private void CreateEvrariaApplicationInfo(string directory) // dll's, exe's, 
        {
            try
            {
                EvrariaApplications evrariaApplications = new EvrariaApplications();
                evrariaApplications.FindAllEvrariaApplications();

                string fileApplication = directory + @"\" + applicationInfoFileName;

                // Cleared before refilling so a repeated call does not duplicate entries.
                SoftwareVersions?.Clear();

                using (StreamWriter writesys = new StreamWriter(new FileStream(fileApplication, FileMode.Create)))
                {
                    int[] columns = new int[] { TitleApplicationName.Length, TitleAssemblyName.Length, TitleVersionFile.Length, TitleVersionFileAsIntegerForSearchingAzureDevOps.Length, TitleVersionProduct.Length, TitleFilePath.Length };
                    foreach (ApplicationVersion application in evrariaApplications.ApplicationIdVersion)
                    {
                        SetColumnWidth(columns, 0, application.ApplicationName);
                        SetColumnWidth(columns, 1, application.AssemblyName);
                        SetColumnWidth(columns, 2, application.VersionFile);
                        SetColumnWidth(columns, 3, application.VersionFileAsIntegerForSearchingAzureDevOps);
                        SetColumnWidth(columns, 4, application.VersionProduct);
                        SetColumnWidth(columns, 5, application.FilePath);
                    }

                    // Sorted once so both tables list applications in the same order.
                    evrariaApplications.ApplicationIdVersion.Sort();
                    for (int i = 0; i < printIterations; i++)
                    {
                        writesys.Write(TitleApplicationName.PadRight(columns[0], ' ') + " ");
                        writesys.Write(TitleAssemblyName.PadRight(columns[1], ' ') + " ");
                        writesys.Write(TitleVersionFile.PadRight(columns[2], ' ') + " ");
                        writesys.Write(TitleVersionFileAsIntegerForSearchingAzureDevOps.PadRight(columns[3], ' ') + " ");
                        writesys.Write(TitleVersionProduct.PadRight(columns[4], ' ') + " ");
                        // File Path is the last column, so it is left unpadded; the underline row
                        // has no segment for it.
                        writesys.Write(TitleFilePath);
                        writesys.WriteLine();
                        writesys.Write(string.Empty.PadRight(columns[0], '=') + " ");
                        writesys.Write(string.Empty.PadRight(columns[1], '=') + " ");
                        writesys.Write(string.Empty.PadRight(columns[2], '=') + " ");
                        writesys.Write(string.Empty.PadRight(columns[3], '=') + " ");
                        writesys.Write(string.Empty.PadRight(columns[4], '=') + " ");
                        writesys.WriteLine();

                        foreach (ApplicationVersion application in evrariaApplications.ApplicationIdVersion)
                        {
                            // Pass 0 keeps only the desired applications; the later pass falls
                            // through for every application.
                            if (i == 0 && !firstIterationDesiredApplications.Contains(application.ApplicationName, StringComparer.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                            if (i == 0)
                            {
                                // is64Bit stays null for everything except ScanPack. For ScanPack
                                // it is true when the product version contains "64", so 32-bit
                                // ScanPack entries are kept out of SoftwareVersions.
                                bool? is64Bit = null;
                                if (application.ApplicationName.Contains("ScanPack", StringComparison.OrdinalIgnoreCase))
                                {
                                    is64Bit = application.VersionProduct.Contains("64");
                                }
                                application.CalculateVersionFileAsIntegerForSearchingAzureDevOps(evrariaApplications.ApplicationIdVersion, is64Bit);
                                if (!is64Bit.HasValue || is64Bit.Value)  // Need to limit the scan pack version to 64-bit because unknown if running on 32- or 64-bit os
                                {
                                    if (!application.ApplicationName.Contains("EVRARIAScanVision_Win32", StringComparison.OrdinalIgnoreCase))  // The scan vision dll does not have a 32-bit/64-bit version difference
                                    {
                                        SoftwareVersions.Add(application);
                                    }
                                }
                            }

                            writesys.Write(application.ApplicationName.PadRight(columns[0], ' ') + " ");
                            writesys.Write(application.AssemblyName.PadRight(columns[1], ' ') + " ");
                            writesys.Write(application.VersionFile.PadRight(columns[2], ' ') + " ");
                            writesys.Write(application.VersionFileAsIntegerForSearchingAzureDevOps.PadRight(columns[3], ' ') + " ");
                            writesys.Write(application.VersionProduct.PadRight(columns[4], ' ') + " ");
                            writesys.Write(application.FilePath);
                            writesys.WriteLine();
                        }
                        // Three blank lines separate the tables, with none after the last one.
                        if (i < printIterations - 1)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                writesys.WriteLine();
                            }
                        }
                    }
                }
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile { FileName = fileApplication, ArchiveFileName = Path.GetFileName(fileApplication) });
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
        /// <summary>
        /// Returns a .NET standard numeric format from columnCharacters. For example, index 3 maps
        /// to 5, giving "D5", which turns 42 into "00042"; a non-positive count gives plain "D"
        /// with no padding.
        /// </summary>
        static private string ColumnFormat(int index, int[] columnCharacters)
        {
            int characters = columnCharacters[index];
            if (characters <= 0)
            {
                return "D";
            }
            else
            {
                return "D" + characters;
            }
        }
        /// <summary>
        /// Picks the first application whose name contains applicationPartialName, ignoring case.
        /// When is64Bit is given, it also requires "64" or "32" in the product version. It then
        /// parses the first four product-version parts, clamps each to limit and zero-pads each per
        /// columnCharacters. For example, "1.2.3.4567 (x64)" splits into 1, 2, 3, 4567 and "x64)",
        /// giving "01.02.03.04567".
        /// </summary>
        static public string FetchFileVersion(IList<ApplicationVersion> softwareVersions, string applicationPartialName, bool? is64Bit = null)
        {
            // Returned unchanged when nothing matches, the product version is null, or it has
            // fewer than four parts.
            string versionString = "0";
            IEnumerable<ApplicationVersion> matches = softwareVersions.Where(x => x.ApplicationName.Contains(applicationPartialName, StringComparison.OrdinalIgnoreCase));
            ApplicationVersion av;
            if (!is64Bit.HasValue)
            {
                av = matches.FirstOrDefault();
            }
            else if (is64Bit.Value)
            {
                av = matches.Where(x => x.VersionProduct.Contains("64")).FirstOrDefault();
            }
            else
            {
                av = matches.Where(x => x.VersionProduct.Contains("32")).FirstOrDefault();
            }
            if(av != null)
            { 
                string versionProduct = av.VersionProduct;
                if(versionProduct != null)
                { 
                    // Dots become commas so dotted and comma-separated versions split the same
                    // way; trailing text such as "(x64)" only adds extra parts, which are never
                    // read.
                    versionProduct = versionProduct.Replace('.', ',');
                    versionProduct = versionProduct.Trim();
                    string[] split = versionProduct.Split(new char[]{'(', ',', ' '}, StringSplitOptions.RemoveEmptyEntries);

                    StringBuilder compositeString = new StringBuilder();
                    if(split.Count() >= 4)
                    { 
                        string segment = string.Empty;
                        for(int i = 0; i < 4; i++)
                        {
                            try
                            {
                                // A non-numeric part makes long.Parse throw; the catch then writes
                                // an all-zero segment of the column width, so the result keeps the
                                // same shape.
                                long l = long.Parse(split[i]);
                                if(l > limit[i])
                                { 
                                    l = limit[i];
                                }
                                segment = l.ToString(ColumnFormat(i, columnCharacters));
                            }
                            catch(Exception)
                            {
                                int characters = columnCharacters[i];
                                if( characters > 0)
                                {
                                    segment = string.Empty.PadLeft(characters, '0');    // provide 000 for 'D5' (and so forth)
                                }
                                else
                                {
                                    segment = "0";
                                }
                            }
                            compositeString.Append(segment);
                            if(i < 3)
                            {
                                compositeString.Append(".");
                            }
                        }
                        versionString = compositeString.ToString();
                        // Also written to the console, in addition to being returned.
                        Console.WriteLine("VersionDump: " + av.ApplicationName + ": " + versionString);
                    }
                }
            }
            return versionString;
        }
        /// <summary>
        /// Writes a one-line batch file that lists the folder recursively with file owners and
        /// returns its path so it can be run. An existing file of that name is overwritten.
        /// </summary>
        private string ConstructDirBatchFile(string directory, string batchFileName, string baseFolderControllerUpgrades)
        {
            string filenameDirExecuting = Path.Combine(directory, batchFileName);
            using (StreamWriter writeDirExecutingBatchFile = new StreamWriter(new FileStream(filenameDirExecuting, FileMode.Create)))
            {
                writeDirExecutingBatchFile.WriteLine("dir " + baseFolderControllerUpgrades + " /Q /S");
            }
            return filenameDirExecuting;
        }
        /// <summary>
        /// Recursive query of the HARDWARE\DESCRIPTION registry key, captured from reg's output.
        /// </summary>
        private void DumpRegistryHardwareDescription(string directory)
        {
            SpawnProcessAndDumpToRootFolderFile(directory, registryHardwareDescription, "Reg", @"query HKLM\HARDWARE\DESCRIPTION /s");
        }
        private void CreateEthernetControllerInfo(string directory)
        {
            SpawnProcessAndDumpToRootFolderFile(directory, ipconfigAllFileName, "ipconfig", @"/all");
        }
        /// <summary>
        /// The batch file is created in the output directory itself and then run with no arguments.
        /// An exception while writing it is not caught here, so it faults this collector's task.
        /// </summary>
        private void FetchControllerUpgrades(string directory)
        {
            string filenameDirExecuting = ConstructDirBatchFile(directory, "ExecuteDir.bat", @"C:\ProgramData\IPGP\ScanPack\ControllerUpgrades\");
            SpawnProcessAndDumpToRootFolderFile(directory, "ControllerUpgrades.txt", filenameDirExecuting, "");
        }
        private void FetchEnvironmentVariables(string directory)
        {
            SpawnProcessAndDumpToRootFolderFile(directory, "EnvironmentVariablesIncludingPath.txt", @"cmd","/C set");
        }
        private void FetchRoutingInformation(string directory)
        {
            // Out-String -Width 500 keeps the wide adapter and route tables from being cut at the
            // default console width.
            SpawnProcessAndDumpToRootFolderFile(directory, "RoutingInfo.txt", "powershell", "-Command \"Get-NetAdapter -IncludeHidden | Format-Table -AutoSize | Out-String -Width 500; Get-NetRoute | Format-Table -AutoSize AddressFamily, ifIndex, InterfaceAlias, DestinationPrefix, NextHop, RouteMetric, InterfaceMetric, Protocol, Store | Out-String -Width 500\"");
        }
        private void FetchServicesInformation(string directory)
        {
            SpawnProcessAndDumpToRootFolderFile(directory, "ServicesInfo.txt", "sc", "queryex");
        }
        private void FetchSystemEventLogRecords(string directory)
        {
            // Reads the newest 200 System log events, newest first, as plain text.
            SpawnProcessAndDumpToRootFolderFile(directory, "EventLogRecordsSystem.txt", "wevtutil", "qe System /c:200 /rd:true /f:text");
        }
        private void FetchEmulatorServiceEventLogRecords(string directory)
        {
            SpawnProcessAndDumpToRootFolderFile(directory, "EventLogRecordsEmulator.txt", "wevtutil", "qe \"EVRARIA Scan Controller Emulator Service Log\" /c:200 /rd:true /f:text");
        }
        /// <summary>
        /// Runs a program hidden and without the shell, captures its standard output into
        /// dumpFileName, and registers the file. Output is read to the end before WaitForExit so
        /// the child cannot block on a full pipe. Standard error is not redirected, so it is not
        /// captured. Any failure is logged together with the command line.
        /// </summary>
        private void SpawnProcessAndDumpToRootFolderFile(string directory, string dumpFileName, string programToExecute, string programArguments)
        {
            try
            {
                string results;
                using (Process proc = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(programToExecute, programArguments);
                    startInfo.CreateNoWindow = true;
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardOutput = true;
                    proc.StartInfo = startInfo;
                    proc.Start();
                    results = proc.StandardOutput.ReadToEnd();
                    proc.WaitForExit();
                }

                string file = directory + @"\" + dumpFileName;
                using (StreamWriter writeRegHw = new StreamWriter(new FileStream(file, FileMode.Create)))
                {
                    writeRegHw.Write(results);
                }
                lock (EssentialFiles)
                {
                    EssentialFiles.Add(new ArchiveFile { FileName = file, ArchiveFileName = Path.GetFileName(file) });
                }
            }
            catch (Exception e)
            {
                logger.Error(Extensions.ConstructExceptionDescription(e, "Spawning " + programToExecute + " " + programArguments, true));
            }
        }
    }
}
