using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Policy;
using NLog;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace ZenroFen.Model
{
    /// <summary>
    /// This is used to pair an application name with the count of files found.
    /// </summary>
    public class AppDesc
    {
        /// <summary>
        /// The number of files of this name found.
        /// </summary>
        public int FoundCount { get; private set; } = 0;
        /// <summary>
        /// The name of the application.
        /// </summary>
        public string Name { get; private set; } = null;

        /// <summary>
        /// The constructor is simple enough.
        /// </summary>
        /// <param name="name">The name to be paired with the file count.</param>
        public AppDesc(string name)
        {
            Name = name;
        }

        /// <summary>
        /// This increments the found count, noting that a file with name found once more.
        /// </summary>
        public void Increment()
        {
            ++FoundCount;
        }
    }

    /// <summary>
    /// Used when building the original key forward map for directories.
    /// </summary>
    public class DirDesc
    {
        /// <summary>
        /// The raw directory path encountered before further normalization. Used during
        /// building a set of directories of interest where subsequent deduplication
        /// and prioritization may have been done.
        /// </summary>
        public string PathOriginal { get; private set; } = null;

        public DirDesc(string pathOriginal)
        {
            PathOriginal = pathOriginal;
        }
    }

    public class EvrariaApplications
    {
        /// <summary>
        /// This is used to hold the tuples of application names(or DLL names)
        /// along with versions of those applications or dynamic libraries as
        /// appropriate.
        /// </summary>
        public List<ApplicationVersion> ApplicationIdVersion { get; private set; } = null;

        /// <summary>
        /// This acquires all EVRARIA applications whose version strings should be included.
        /// </summary>
        private readonly List<AppDesc> applications = new List<AppDesc>()
        {
            new AppDesc("EVRARIAScan.exe"),
            new AppDesc("VirtualScopeConfigurator.exe"),
            new AppDesc("VirtualScopeViewer.exe"),
            new AppDesc("PriraTor.dll"),
            new AppDesc("EVRARIAScanVision_x64.dll"),
            new AppDesc("EVRARIAScanVision_Win32.dll"),
            new AppDesc("BugReportingUtility.exe"),
            new AppDesc("ScanControllerUpgradeUtility.exe"),
            new AppDesc("WeldMonitor.exe"),
            new AppDesc("BridgeStatusDisplay.exe"),
            new AppDesc("StageConfigurationUtility.exe" ),
            new AppDesc("EVRARIA Monitor.exe"),

            new AppDesc("BridgeStatusDisplay.exe"),
            new AppDesc("ScanControllerUtility.exe"),
            new AppDesc("ScanControllerEmulator.exe"),
        };

        /// <summary>
        /// This acquires all EVRARIA-driven dynamic libraries whose version strings should be included.
        /// </summary>
        private readonly List<AppDesc> DLLs = new List<AppDesc>()
        {
            new AppDesc("PriraTor.dll")
        };

        /// <summary>
        /// This acquires the ScanPack dynamic library needed to determine its architecture (32-bit or 64-bit).
        /// </summary>
        private readonly List<AppDesc> DLLsScanPack = new List<AppDesc>()
        {
            new AppDesc("ScanPack.dll")
        };

        /// <summary>
        /// All directories of interest. This will later be converted to a set of alphabetically-sorted
        /// case-insensitive directory names. The map will be from the case-insensitive names to
        /// the original directory path.
        /// </summary>
        private readonly List<string> directories = new List<string>()
        {
            @"C:\Program Files\ZALMETO\ScanPack\bin\",
            @"C:\Program Files\ZALMETO\ScanControllerUtility\",
            @"C:\Program Files\BelbeRio\EVRARIA Monitor\",
            @"C:\Program Files\BelbeRio\Problem Reporting Utility\",
            @"C:\Program Files\BelbeRio\WeldMonitor\",
            @"C:\Program Files\ZALMETO\Stage Configuration Utility\",
            @"C:\Program Files\ZALMETO\ScanPack\bin\",
            @"C:\Program Files\ZALMETO\EVRARIAScan\",
            @"C:\Program Files\ZALMETO\BridgeStatusDisplay\",
            @"C:\Program Files\BelbeRio\Virtual Scope Configurator\",
            @"C:\Program Files\BelbeRio\Virtual Scope Viewer\",
            @"C:\Program Files\BelbeRio\Problem Reporting Utility\",

            @"C:\Program Files (x86)\IPGP\Stage Configuration Utility\",
            @"C:\Program Files (x86)\IPGP\ScanPack\bin\",
            @"C:\Program Files (x86)\IPGP\EVRARIAScan\",
            @"C:\Program Files (x86)\IPGP\BridgeStatusDisplay\",
            @"C:\Program Files (x86)\EVRARIA Photonics\Virtual Scope Configurator\",
            @"C:\Program Files (x86)\EVRARIA Photonics\Virtual Scope Viewer\",
            @"C:\Program Files (x86)\EVRARIA Photonics\Problem Reporting Utility\",
            @"C:\Program Files\ZALMETO\ScanControllerEmulator\"
        };

        /// <summary>
        /// This dives into the ClassesRoot registry area to help find installed EVRARIA software
        /// even if that software is not registered or installed properly.
        /// </summary>
        /// <param name="directories">Instance variable which will be updated
        /// while this method runs to include every path found where the software of interest
        /// may be mapped to.</param>
        /// <param name="applications">List of applications where each
        /// pair is the assembly name and the number of times the assembly was found.
        /// </param>
        private void MineRegistryForPaths(SortedDictionary<string, DirDesc> directories, List<AppDesc> applications)
        {
            var subKeyRoot = Registry.ClassesRoot.OpenSubKey(@"Installer\Assemblies\");
            try
            {
                var names = subKeyRoot.GetSubKeyNames();
                if (names != null)
                {
                    foreach (var name in names)
                    {
                        if (name != null)
                        {
                            foreach (var app in applications)
                            {
                                if (name.Contains(app.Name))
                                {
                                    // name.ToLower() and OriginalCase are key and value for the maps below.
                                    // OriginalCase is the originally found name and will not be transformed.
                                    // Any insertions in the map unfortunately mess up the alphabetical
                                    // sorted order of the sorted maps used later.
                                    string OriginalCase = Path.GetDirectoryName(name.Replace('|', Definitions.BackslashAsCharacter)) + Definitions.BackslashAsCharacter;
                                    string LowerCase = OriginalCase.ToLower();
                                    if (directories.ContainsKey(LowerCase))
                                    {
                                        break;
                                    }
                                    directories.Add(LowerCase, new DirDesc(OriginalCase));
                                    System.Diagnostics.Trace.WriteLine("Adding directory: " + OriginalCase);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // No reaction...
            }
            finally
            {
                subKeyRoot?.Close();
            }
        }


        /// <summary>
        /// Builds a sorted dictionary from the supplied list of strings representing directories.
        /// </summary>
        /// <param name="directories">Original list of directories, each of which represent key-value
        /// pairs.</param>
        /// <returns>A sorted dictionary from the source directories.</returns>
        private SortedDictionary<string, DirDesc> BuildDirectorySortedDictionary(List<string> directories)
        {
            SortedDictionary<string, DirDesc> rc = new SortedDictionary<string, DirDesc>();
            foreach (var dir in directories)
            {
                if (!String.IsNullOrEmpty(dir))
                {
                    var key = dir.ToLower();
                    if (!rc.ContainsKey(key))
                    {
                        rc.Add(key, new DirDesc(dir));
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// General guard for any ApplicationVersion-derived class.
        /// </summary>
        /// <param name="appVersion">The ApplicationVersion argument which will be returned
        /// with possibly remapped contents.</param>
        /// <param name="file">The FileInfo argument which will only be used if the remap
        /// should take place (e.g. for Exe construction but not for DLLs).</param>
        /// <param name="lowerCaseExtension">The lower-case extension for which an association
        /// should be found for this remap to take effect.</param>
        /// <param name="dlg">This parameter is actually a callback of sorts in which an
        /// target-specific ApplicationVersion-derived object is created. So the return value
        /// of the dlg invoker is actually an ApplicationVersion of a different type than the
        /// incoming ApplicationVersion.
        /// </param>
        /// <returns>Either the incoming non-null ApplicationVersion with no change, or
        /// a category-specific, non-null ApplicationVersion-derived class with a remapping
        /// having been performed.
        /// </returns>
        private ApplicationVersion GenerateApplicationVersionIfMatches(
            ApplicationVersion appVersion,
            FileInfo file,
            string lowerCaseExtension,
            Func<FileInfo, ApplicationVersion> dlg)
        {
            if (file?.Extension?.ToLower().Equals(lowerCaseExtension, StringComparison.OrdinalIgnoreCase) == true)
            {
                try
                {
                    appVersion = dlg(file);
                }
                catch (Exception ex)
                {
                    // No reaction - the appVersion will be unchanged.
                }
            }
            return appVersion;
        }

        static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private enum ExeOrDLL
        {
            noNotAtAll=0, EXE=1, DLL=2
        }

        /// <summary>
        /// Determines whether the given file is an executable, a dynamic library or neither.
        /// </summary>
        /// <param name="file">The file to be classified.</param>
        /// <returns>The kind of the file, judged by its extension.</returns>
        private ExeOrDLL FileTypeExeOrDLL(FileInfo file)
        {
            ExeOrDLL exeOrDLL = ExeOrDLL.noNotAtAll; 
            string ext = file?.Extension?.ToLower(); 
            if (!string.IsNullOrEmpty(ext))
            {
                if (ext.Equals(Definitions.LowerCaseExe, StringComparison.Ordinal))
                {
                    exeOrDLL = ExeOrDLL.EXE;
                }
                else
                {
                    if (ext.Equals(Definitions.LowerCaseDll, StringComparison.Ordinal))
                    {
                        exeOrDLL = ExeOrDLL.DLL;
                    }
                }
            }
            return exeOrDLL; 
        }

        /// <summary>
        /// This method performs all tasks that this class needs to perform, populating the list
        /// of all versions of all EVRARIA applications, both executable (EXEs) and dynamic link libraries
        /// (DLLs).
        /// </summary>
        public void FindAllEvrariaApplications()
        {
            try
            {
                // Initialize some variables.
                ApplicationIdVersion = new List<ApplicationVersion>();
                // Get all directories to be investigated into a dictionary which is entirely sorted, in
                // which multiple identical entries in regard to case is not possible - but, a key
                // mismatched using a different case is possible. That is, it's possible for one directory
                // to have a different case than for another.

                // Solve this problem by normalizing to lowercase in some way.
                SortedDictionary<string, DirDesc> dir2originalCaseDirName = BuildDirectorySortedDictionary(directories);

                Func<AppDesc, bool> predicate = a => (a != null && !String.IsNullOrEmpty(a.Name));

                List<AppDesc> applicationsAndDLLs =
                    applications.Where(predicate).ToList()
                        .Concat(DLLs.Where(predicate)).ToList();

                Func<FileInfo, ApplicationVersion> dlgExeVersionCallback =
                    (FileInfo f) => { return (new ApplicationVersionAssembly(f)); };

                Func<FileInfo, ApplicationVersion> dlgDLLVersionCallback =
                    (FileInfo f) => { return (new ApplicationVersionFileVersionInfo(f)); };

                // Dive into moining the registry looking for the directories to investigate to complete
                // populating the dictionary. NOTE: A subsequent method will do a full enumeration for
                // dynamic libraries, the only apps not already found by those searched earlier.

                MineRegistryForPaths(dir2originalCaseDirName, applicationsAndDLLs);

                foreach (var dir in dir2originalCaseDirName)
                {
                    string currDir = dir.Value?.PathOriginal;

                    // Note: The paths that are not applications are not worth dwelling on now.
                    if (!String.IsNullOrEmpty(currDir))
                    {
                        try
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(currDir);
                            if (dirInfo.Exists)
                            {
                                foreach (FileInfo file in dirInfo.EnumerateFiles())
                                {
                                    try
                                    {
                                        ExeOrDLL exeOrDll = FileTypeExeOrDLL(file);
                                        if (exeOrDll != ExeOrDLL.noNotAtAll)
                                        {
                                            ApplicationVersion currVersion = new ApplicationVersion(file);
                                            switch (exeOrDll)
                                            {
                                                case ExeOrDLL.EXE:
                                                    currVersion = GenerateApplicationVersionIfMatches(
                                                        currVersion, file, Definitions.LowerCaseExe,
                                                        dlgExeVersionCallback);
                                                    break;
                                                case ExeOrDLL.DLL:
                                                    currVersion = GenerateApplicationVersionIfMatches(
                                                        currVersion, file, Definitions.LowerCaseDll,
                                                        dlgDLLVersionCallback);
                                                    break;
                                            }
                                            if (currVersion != null)
                                            {
                                                ApplicationIdVersion.Add(currVersion);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Some directory(s) may contain binary files we run into issues with, but this
                                        // doesn't prevent other directories from being properly processed.
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // No reaction - some directory may note exist.
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
    }
}
