/*
 * Collects the locations of an EVRARIAScan installation's job, trajectory, configuration, log and
 * board-map files into ArchiveFile lists, each pairing a local path with its name inside an
 * archive, and writes two generated text files into a directory the caller supplies.
 * GetEvrariaScanInfo reads the recent-jobs list from a binary MRU file through a restricted
 * binder, picks the newest trajectory CSVs by creation time, records the security bypass registry
 * setting, gives clashing job names numbered suffixes, and then fills EssentialFiles and
 * LowPriorityFiles. GetEvrariaScanDllVersionInfo writes column-aligned tables of referenced
 * assemblies and of the program and ScanPack binaries with their versions. Failures are logged and
 * swallowed, and inner try blocks let the MRU, trajectory and security steps fail without stopping
 * later ones.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Utilities;
using ZenroFen;
using static ZenroFen.Externals.Externs;

namespace ZenroFen.Model
{
    /// <summary>
    /// Calls append to the public lists rather than replacing them, and HighPriorityFiles and
    /// MediumPriorityFiles are not filled by this class's code.
    /// </summary>
    public class EvrariaScanInfo : IArchiveFileProvider
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Applied after trimming and de-duplication, so the cap counts distinct paths.
        /// </summary>
        private static readonly int MaximumMRUFiles = 10; // This was the behavior at time of implementation
        /// <summary>
        /// Counted across all creation-time groups, not per group.
        /// </summary>
        private static readonly int MaximumTrajectoryFiles = 20;

        /// <summary>
        /// Only the security status file is written under directory; every other entry points at
        /// files where they already are.
        /// </summary>
        public void GetEvrariaScanInfo(string directory)
        {
            try
            {
                //First, get the MRU job files, which will be added to the Essentials.  We do this separately due to strange
                //ordering of how files are packed in zip files.
                try
                {
                    string mapPath = @"C:\ZALMETO\EVRARIAScan\MRU\EVRARIAScanMRU.bin";

                    // Cleared first, so a failed read leaves no jobs from an earlier call and the
                    // job loop below then adds nothing.
                    MruJobFiles.Clear();

                    // Sharing ReadWrite and Delete lets another process keep writing or replacing
                    // the MRU file while it is read here.
                    using (Stream stream = File.Open(mapPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    {
                        BinaryFormatter bin = new BinaryFormatter();
                        // Any serialized type other than the three allowed ones makes the binder
                        // throw, which ends up in the catch below with MruJobFiles empty.
                        bin.Binder = new MruPathsBinder();

                        // The binder also admits string and string[], but a root object that is
                        // not a List<string> fails this cast and is caught below.
                        List<string> MRUPaths = (List<string>)bin.Deserialize(stream);

                        // The null-conditional makes a null list compare as false, so it is
                        // skipped.
                        if (MRUPaths?.Count > 0)
                        {
                            foreach (string mru in MRUPaths)
                            {
                                string path = mru.Trim();
                                if (!string.IsNullOrEmpty(path))
                                {
                                    // Keeps the first spelling and its order; [" C:\a.job",
                                    // "c:\A.JOB", ""] becomes ["C:\a.job"].
                                    if (!MruJobFiles.Contains(path, StringComparer.OrdinalIgnoreCase))
                                    {
                                        MruJobFiles.Add(path);
                                    }
                                }
                            }
                        }

                        // Keeps the first ten entries; with 13 distinct paths extra is 3 and
                        // RemoveRange(10, 3) drops the last three.
                        int extra = MruJobFiles.Count - MaximumMRUFiles;
                        if (extra > 0)
                        {
                            MruJobFiles.RemoveRange(MaximumMRUFiles, extra);
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }

                //Get recent lateral offset files. For those by time order, to match earlier code.

                List<FileSystemInfo> lateralOffsetFiles = new List<FileSystemInfo>();

                try
                {
                    // Groups files sharing a creation time; the sorted keys are ascending, so the
                    // last entry is always the newest group.
                    SortedDictionary<DateTime, IList<FileSystemInfo>> dict = new SortedDictionary<DateTime, IList<FileSystemInfo>>();

                    DirectoryInfo di = new DirectoryInfo(@"C:\ZALMETO\EVRARIAScan\Trajectories\");

                    foreach (FileSystemInfo fsi in di.EnumerateFileSystemInfos("*.csv", SearchOption.TopDirectoryOnly))
                    {
                        IList<FileSystemInfo> list = null;

                        DateTime creationTime = fsi.CreationTime;

                        // TryGetValue sets list to null when the time is new, so the else branch
                        // only runs for an existing group.
                        if (!dict.TryGetValue(creationTime, out list))
                        {
                            dict.Add(creationTime, new List<FileSystemInfo>() { fsi });
                        }
                        else
                        {
                            list.Add(fsi);
                        }
                    }

                    // Each round takes the newest remaining group and removes it; once the
                    // dictionary is empty LastOrDefault returns a pair keyed by DateTime.MinValue,
                    // which ends the loop.
                    while (true)
                    {
                        KeyValuePair<DateTime, IList<FileSystemInfo>> kvp = dict.LastOrDefault();

                        DateTime key = kvp.Key;

                        if (key == default(DateTime)) break;

                        IList<FileSystemInfo> fss = kvp.Value;

                        if (fss != null)
                        {
                            foreach (var fs in fss)
                            {
                                lateralOffsetFiles.Add(fs);
                                // Breaking inside a group makes the limit exact: groups of 15 and
                                // then 8 files give 15 plus 5, so 20.
                                if (lateralOffsetFiles.Count >= MaximumTrajectoryFiles) break;
                            }
                        }

                        dict.Remove(key);

                        if (lateralOffsetFiles.Count >= MaximumTrajectoryFiles) break;
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }

                // Create a file indicating whether security is enabled or not
                try
                {
                    // Read the registry value to determine if bypass is active
                    object bypassSecurityValue = Microsoft.Win32.Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\ZALMETO\EvrariaScan",
                        "BypassSecurity",
                        -1);

                    // If the value is 1, bypass is enabled (Security NOT Enabled)
                    // If the value is 0 or doesn't exist, bypass is disabled (Security Enabled)
                    this.SecurityEnabled = (bypassSecurityValue != null && (int)bypassSecurityValue == 1)
                        ? "NO (Bypass Active)"
                        : "YES";

                    // The trailing backslash matters because the file name below is joined to this
                    // path by plain concatenation.
                    string evrariaScanArchiveFileDirectory = @"EvrariaScan\";
                    string evrariaScanArchiveFileDirectoryPath = Path.Combine(directory, evrariaScanArchiveFileDirectory);
                    string fileName = "" + evrariaScanArchiveFileDirectoryPath + @"SecurityEnabledStatus.txt";
                    // Does nothing if the folder already exists.
                    Directory.CreateDirectory(evrariaScanArchiveFileDirectoryPath);
                    // FileMode.Create overwrites a status file left by an earlier run.
                    using (StreamWriter writer = new StreamWriter(new FileStream(fileName, FileMode.Create)))
                    {
                        writer.WriteLine($"Security Enabled: {this.SecurityEnabled}");
                    }

                    // Stored in the archive as EvrariaScan\SecurityEnabledStatus.txt.
                    this.LowPriorityFiles.Add(new ArchiveFile
                    {
                        FileName = fileName,
                        ArchiveFileName = evrariaScanArchiveFileDirectory + Path.GetFileName(fileName)
                    });
                }
                catch (Exception ex)
                {
                    // Also reached when the registry value is not an int, since the cast throws;
                    // SecurityEnabled then keeps its earlier value and no status file is written.
                    logger.Error(ex);
                }

                //Create dictionary to keep track of names we used.  We need to assume there may be identical names in collections
                //added by different methods.
                Dictionary<string, int> otherDict = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
                // Pairs each MRU path with a name unique within the Jobs archive folder, while
                // otherDict remembers the last suffix number used for each original name so
                // numbering continues from it.
                List<FilePair> otherJobs = new List<FilePair>();
                foreach (string path in MruJobFiles)
                {
                    // Only the file name is kept, so jobs with the same name in different folders
                    // clash here.
                    string uniqueFileName = new FileInfo(path).Name;

                    string fileAccessorName = uniqueFileName;

                    int count = 0;

                    // count stays 0 for a name not seen before.
                    otherDict.TryGetValue(fileAccessorName, out count);

                    //If we've used the filename before, let's modify its filename until its unique.  Also, worry about
                    //very unlikely infinite loop (which in theory is possible if all other possible combinations of
                    //filenames have been exhausted).

                    //WE don't have the list populated outside of below (since we can't indentify an additional job until
                    //we know its file name, chicken/egg problem), so we keep another dictionary to keep track of the actual file name, so
                    //we don't have to search through a list for each file filename decomposition/reconstruction needed

                    while (otherJobs.Holds(uniqueFileName))
                    {
                        // With C:\x\job.xml, C:\y\job.xml and C:\z\job.xml, and Holds reporting
                        // job.xml as taken, the second starts at count 0 and becomes job(1).xml,
                        // and the third starts at the stored 1 and becomes job(2).xml.
                        uniqueFileName = ModifyFileName(uniqueFileName, ref count);
                    }

                    // Saves the suffix reached so the next job with this original name starts
                    // numbering after it.
                    otherDict[fileAccessorName] = count;

                    otherJobs.Add(new FilePair(path, uniqueFileName));
                }

                // Signal-data CSVs go into the low-priority list, while the job file itself is
                // essential and uses its de-duplicated archive name.
                foreach (FilePair pair in otherJobs)
                {
                    //Let's get CSV files by the same as the job
                    LoadAssociatedSignalDataCSVs(pair.FullLocalPath, LowPriorityFiles);

                    this.EssentialFiles.Add(new ArchiveFile
                    {
                        FileName = pair.FullLocalPath,
                        ArchiveFileName = @"EvrariaScan\Jobs\" + pair.ArchiveFileName
                    });
                }

                // Added newest first, in the order the selection loop produced.
                foreach (FileSystemInfo info in lateralOffsetFiles)
                {
                    this.EssentialFiles.Add(new ArchiveFile
                    {
                        FileName = info.FullName,
                        ArchiveFileName = @"EvrariaScan\Trajectories\" + info.Name
                    });
                }

                // Archived from its path even when deserializing it failed above.
                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\MRU\EVRARIAScanMRU.bin",
                    ArchiveFileName = @"EVRARIAScan\MRU\EVRARIAScanMRU.bin"
                });

                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\PointAndShootDefaults",
                    ArchiveFileName = @"EVRARIAScan\PointAndShootDefaults"
                });

                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\Users",
                    ArchiveFileName = @"EVRARIAScan\Users"
                });
                
                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\evrariaScanAlarms.bin",
                    ArchiveFileName = @"EVRARIAScan\evrariaScanAlarms.bin"
                });

                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\evrariaScanConfiguration.xml",
                    ArchiveFileName = @"EVRARIAScan\evrariaScanConfiguration.xml"
                });

                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\SecurityConfiguration.xml",
                    ArchiveFileName = @"EVRARIAScan\SecurityConfiguration.xml"
                });

                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\FieldbusFiles",
                    ArchiveFileName = @"EVRARIAScan\FieldbusFiles"
                });

                // Add EVRARIAScan logs
                this.LowPriorityFiles.Add(new ArchiveFile
                {
                    FileName = @"C:\ZALMETO\EVRARIAScan\Logs",
                    ArchiveFileName = @"EVRARIAScan\Logs"
                });

                // Add BoardTypeMaps
                LoadBoardTypeMaps(this.EssentialFiles);
            }
            catch (Exception e)
            {
                // An exception after the inner try blocks stops every later addition; entries
                // already added stay in the lists.
                logger.Error(e);
            }
        }

        /// <summary>
        /// Returns a modified search filename in the form:
        ///
        /// name(n).ext
        ///
        /// </summary>
        private string ModifyFileName(string filename, ref int index)
        {
            // Only the last dot splits name from extension, so scan.job.xml gives name scan.job
            // and extension .xml.
            int pos = filename.LastIndexOf(".");

            string ext = pos > -1 ? filename.Substring(pos) : string.Empty;

            // Without a dot the whole name is kept and no extension is appended: notes becomes
            // notes(1).
            string namePart = pos > -1 ? filename.Substring(0, pos) : filename;

            // Incremented before use and passed by ref, so the caller gets back the number it just
            // used and can store it.
            index++;

            StringBuilder sb = new StringBuilder(namePart);

            sb.Append("(");
            sb.Append(index);
            sb.Append(")");
            sb.Append(ext);

            return sb.ToString();
        }

        //This one was previously present by itself, and there was a separate file to get EVRARIAScanDLLInfo.txt.
        public void GetEvrariaScanDllVersionInfo(string directory)
        {
            try
            {
                // Lists the assemblies the executable references, read from its metadata, rather
                // than the files present on disk.
                List<AssemblyName> assemblyNames = Assembly.LoadFile(@"C:\Program Files\ZALMETO\EVRARIAScan\EVRARIAScan.exe").GetReferencedAssemblies().ToList<AssemblyName>();
                // Entries with a null FullName sort first; the rest use culture-sensitive string
                // comparison.
                assemblyNames.Sort((a1, a2) => (a1.FullName == null && a2.FullName == null) ? 0 :
                (a1.FullName == null) ? -1 : (a2.FullName == null) ? 1 : a1.FullName.CompareTo(a2.FullName));

                // EndsWith here is case-sensitive, so only lowercase .dll and .exe endings are
                // matched.
                List<string> files = Directory.GetFiles(@"C:\Program Files\ZALMETO\EVRARIAScan").Where(x => x.EndsWith(".dll") || x.EndsWith(".exe")).ToList<string>();

                List<string> scanPackFiles = Directory.GetFiles(@"C:\Program Files\ZALMETO\ScanPack\bin").Where(x => x.EndsWith(".dll") || x.EndsWith(".exe")).ToList<string>();

                // Written straight into directory, not into a subfolder, and archived under its
                // bare name.
                string fileName = directory + @"\EVRARIAScanDLLInfo.txt";

                using (StreamWriter writer = new StreamWriter(new FileStream(fileName, FileMode.Create)))
                {
                    writer.WriteLine("EVRARIAScan Assemblies");
                    writer.WriteLine("");

                    // Widths start at the header lengths so a column is never narrower than its
                    // title; names no longer than the 13-character Assembly Name leave that column
                    // at 13.
                    int[] sizing = new int[] { "Assembly Name".Length, "Version".Length };

                    foreach (AssemblyName assemblyName in assemblyNames)
                    {
                        if (sizing[0] < assemblyName.Name.Length)
                        {
                            sizing[0] = assemblyName.Name.Length;
                        }
                        if (sizing[1] < assemblyName.Version.ToString().Length)
                        {
                            sizing[1] = assemblyName.Version.ToString().Length;
                        }
                    }
                    // Each padded column is followed by one space; the last header is written
                    // unpadded.
                    writer.Write("Assembly Name".PadRight(sizing[0], ' ') + " ");
                    writer.Write("Version");
                    writer.WriteLine();
                    // The separator row uses each column's width in equals signs.
                    writer.Write("".PadRight(sizing[0], '=') + " ");
                    writer.Write("".PadRight(sizing[1], '=') + " ");
                    writer.WriteLine();

                    foreach (AssemblyName assemblyName in assemblyNames)
                    {
                        writer.Write((assemblyName.Name.PadRight(sizing[0], ' ')) + " ");
                        writer.Write(assemblyName.Version.ToString());
                        writer.WriteLine();
                    }

                    writer.WriteLine("");
                    writer.WriteLine("");

                    writer.WriteLine("EVRARIAScan applications and DLLs");
                    writer.WriteLine("");

                    // The same measure-then-write pattern, with three columns: name, creation time
                    // and file version.
                    sizing = new int[] { "File Name".Length, "Created".Length, "File Version".Length };

                    foreach (string file in files)
                    {
                        FileInfo info = new FileInfo(file);

                        FileVersionInfo version = FileVersionInfo.GetVersionInfo(file);

                        if (sizing[0] < Path.GetFileName(file).Length)
                        {
                            sizing[0] = Path.GetFileName(file).Length;
                        }
                        // CreationTime is formatted with the current culture both here and when
                        // rows are written, so measured and written widths match.
                        if (sizing[1] < info.CreationTime.ToString().Length)
                        {
                            sizing[1] = info.CreationTime.ToString().Length;
                        }
                        // A missing FileVersion counts as empty for width; writing a null string
                        // below writes nothing.
                        if (sizing[2] < (version.FileVersion ?? string.Empty).Length)
                        {
                            sizing[2] = (version.FileVersion ?? string.Empty).Length;
                        }
                    }

                    writer.Write(("File Name").PadRight(sizing[0], ' ') + " ");
                    writer.Write(("Created").PadRight(sizing[1], ' ') + " ");
                    writer.Write("File Version");
                    writer.WriteLine();
                    writer.Write("".PadRight(sizing[0], '=') + " ");
                    writer.Write("".PadRight(sizing[1], '=') + " ");
                    writer.Write("".PadRight(sizing[2], '=') + " ");
                    writer.WriteLine();

                    foreach (string file in files)
                    {
                        // FileInfo and version data are read again for each row rather than cached
                        // from the sizing pass.
                        writer.Write(Path.GetFileName(file).PadRight(sizing[0], ' ') + " ");

                        FileInfo info = new FileInfo(file);

                        writer.Write(info.CreationTime.ToString().PadRight(sizing[1], ' ') + " ");

                        FileVersionInfo version = FileVersionInfo.GetVersionInfo(file);

                        writer.Write(version.FileVersion);
                        writer.WriteLine();
                    }

                    writer.WriteLine("");
                    writer.WriteLine("");

                    // Mirrors the previous table for the ScanPack bin folder.
                    writer.WriteLine("ScanPack DLLs");
                    writer.WriteLine("");

                    sizing = new int[] { "File Name".Length, "Created".Length, "File Version".Length };

                    foreach (string file in scanPackFiles)
                    {
                        FileInfo info = new FileInfo(file);

                        FileVersionInfo version = FileVersionInfo.GetVersionInfo(file);

                        if (sizing[0] < Path.GetFileName(file).Length)
                        {
                            sizing[0] = Path.GetFileName(file).Length;
                        }
                        if (sizing[1] < info.CreationTime.ToString().Length)
                        {
                            sizing[1] = info.CreationTime.ToString().Length;
                        }
                        if (sizing[2] < (version.FileVersion ?? "").Length)
                        {
                            sizing[2] = (version.FileVersion ?? "").Length;
                        }
                    }

                    writer.Write(("File Name").PadRight(sizing[0], ' ') + " ");
                    writer.Write(("Created").PadRight(sizing[1], ' ') + " ");
                    writer.Write("File Version");
                    writer.WriteLine();
                    writer.Write("".PadRight(sizing[0], '=') + " ");
                    writer.Write("".PadRight(sizing[1], '=') + " ");
                    writer.Write("".PadRight(sizing[2], '=') + " ");
                    writer.WriteLine();

                    foreach (string file in scanPackFiles)
                    {
                        writer.Write(Path.GetFileName(file).PadRight(sizing[0], ' ') + " ");

                        FileInfo info = new FileInfo(file);

                        writer.Write(info.CreationTime.ToString().PadRight(sizing[1], ' ') + " ");

                        FileVersionInfo version = FileVersionInfo.GetVersionInfo(file);

                        writer.Write(version.FileVersion);

                        writer.WriteLine();
                    }
                }

                // Added only after the whole file has been written; on any exception nothing is
                // added, though a partly written file may remain.
                this.EssentialFiles.Add(new ArchiveFile
                {
                    FileName = fileName,
                    ArchiveFileName = Path.GetFileName(fileName)
                });
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }


        private const string evrariaScanDllInfoFileName = @"EVRARIAScanDLLInfo.txt";

        /// <summary>
        /// This was (slightly modified) from the previous plugin
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="archiveList"></param>
        private void LoadAssociatedSignalDataCSVs(string s1, List<ArchiveFile> archiveList)
        {
            //Let's get CSV files by the same as the job

            if (archiveList != null && !string.IsNullOrEmpty(s1))
            {
                // A missing SignalData folder throws on enumeration and is logged without
                // affecting the caller.
                try
                {
                    string fileDir = @"C:\ZALMETO\EVRARIAScan\SignalData\";

                    // The job's name without extension becomes a prefix wildcard:
                    // C:\jobs\Line3.job gives Line3*.csv, which also matches Line30.csv.
                    string pattern = Path.GetFileNameWithoutExtension(s1) + "*.csv";

                    foreach (string file in Directory.EnumerateFiles(fileDir, pattern, SearchOption.TopDirectoryOnly))
                    {
                        string archiveFileName = @"EvrariaScan\SignalData\" + Path.GetFileName(file);

                        // Skips an archive name already in the list, so jobs whose names share a
                        // prefix do not add the same CSV twice; the comparison is ordinal and
                        // case-sensitive.
                        if (!archiveList.Exists(x => x.ArchiveFileName == archiveFileName))
                        {
                            archiveList.Add(new ArchiveFile
                            {
                                FileName = file,
                                ArchiveFileName = archiveFileName
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }
        }

        /// <summary>
        /// This was (slightly modified) from the previous plugin
        /// </summary>
        /// <param name="archiveList"></param>
        private void LoadBoardTypeMaps(List<ArchiveFile> archiveList)
        {
            if (archiveList != null)
            {
                try
                {
                    // Add the BoardTypeMap folder contents
                    // THESE BOARD TYPE MAPS CANNOT BE CLEAR - THEY ARE CREATED AND DESIGNED TO BE FIXED IN TIME AND SPACE
                    string fileDir = @"C:\ProgramData\ZALMETO\EVRARIAScan\BoardTypeMap\";
                    // Only top-level XML files are taken; subfolders are not searched.
                    string strPattern = "*.xml";

                    foreach (string file in Directory.EnumerateFiles(fileDir, strPattern, SearchOption.TopDirectoryOnly))
                    {
                        string archiveFileName = @"EvrariaScan\BoardTypeMaps\" + Path.GetFileName(file);

                        // Same duplicate guard as for signal data, keyed on the archive name.
                        if (!archiveList.Exists(x => x.ArchiveFileName == archiveFileName))
                        {
                            archiveList.Add(new ArchiveFile
                            {
                                FileName = file,
                                ArchiveFileName = archiveFileName
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }
        }


        /// <summary>
        /// Filled only by GetEvrariaScanInfo and then used there to build the Jobs entries.
        /// </summary>
        private List<string> MruJobFiles { get; set; } = new List<string>();

        public List<ArchiveFile> EssentialFiles { get; set; } = new List<ArchiveFile>();

        public List<ArchiveFile> HighPriorityFiles { get; set; } = new List<ArchiveFile>();

        public List<ArchiveFile> MediumPriorityFiles { get; set; } = new List<ArchiveFile>();

        public List<ArchiveFile> LowPriorityFiles { get; set; } = new List<ArchiveFile>();

        /// <summary>
        /// Empty until GetEvrariaScanInfo reads the registry, then YES or NO (Bypass Active).
        /// </summary>
        public string SecurityEnabled { get; set; } = "";

        /// <summary>
        /// Restricts deserialization of the MRU file to a list of strings.
        /// </summary>
        private sealed class MruPathsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false an unresolvable name yields null, which matches none of
                // the allowed types and leads to the exception below.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);

                // string[] is admitted as well because a serialized List<string> stores its items
                // in a string array.
                if (type == typeof(List<string>) || type == typeof(string) || type == typeof(string[]))
                {
                    return type;
                }

                // Thrown from inside Deserialize, so the MRU read stops and its caller's catch
                // logs it.
                throw new SerializationException("Unexpected type in MRU file: " + typeName);
            }
        }
    }
}
