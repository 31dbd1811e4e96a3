/*
 * Holds one binary's application name, assembly name, product and file versions and path, turning
 * every null input into an empty string at construction so later string work needs no null checks.
 * Instances sort by application name through CompareTo. The search version string starts empty and
 * is filled only when CalculateVersionFileAsIntegerForSearchingAzureDevOps is called, which looks
 * it up by this object's name in a supplied list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZenroFen.Model
{
    public class ApplicationVersion : IComparable<ApplicationVersion>
    {
        private string applicationName;

        private string assemblyName;

        private string versionProduct;

        private string versionFile;

        private string versionFileAsIntegerForSearchingAzureDevOps;

        private string filePath;

        private string ReplaceNullWithEmpty(string arg)
        {
            return arg ?? string.Empty;
        }

        /// <summary>
        /// Only the file name and full path come from the file; for C:\x\A.exe the name is "A.exe"
        /// and both versions stay empty.
        /// </summary>
        public ApplicationVersion(FileInfo fi) : 
            this(fi.Name, string.Empty, string.Empty, string.Empty, fi.FullName)
        { }

        public ApplicationVersion(string applicationName, string assemblyName, string versionProduct, string versionFile, string filePath)
        {
            ApplicationName = ReplaceNullWithEmpty(applicationName);
            AssemblyName = ReplaceNullWithEmpty(assemblyName);
            VersionProduct = ReplaceNullWithEmpty(versionProduct);
            VersionFile = ReplaceNullWithEmpty(versionFile);
            FilePath = ReplaceNullWithEmpty(filePath);
            // Stays empty until CalculateVersionFileAsIntegerForSearchingAzureDevOps runs.
            versionFileAsIntegerForSearchingAzureDevOps = string.Empty;
        }

        /// <summary>
        /// A null argument sorts before this, and an empty name sorts before any non-empty one; for
        /// example, empty against "A" gives -1 and empty against empty gives 0.
        /// </summary>
        public int CompareTo(ApplicationVersion av)
        {
            int rc = 0;

            if (av == null)
            {
                rc = 1;
            }
            else if (string.IsNullOrEmpty(ApplicationName) && string.IsNullOrEmpty(av.ApplicationName))
            {
                rc = 0;
            }
            else if (string.IsNullOrEmpty(ApplicationName))
            {
                rc = -1;
            }
            else
            {
                rc = ApplicationName.CompareTo(av.ApplicationName);
            }

            return rc;
        }

        /// <summary>
        /// The result depends on this object's application name and on the list and bitness passed
        /// in; the bitness may be null.
        /// </summary>
        public void CalculateVersionFileAsIntegerForSearchingAzureDevOps(
            IList<ApplicationVersion> softwareVersions, bool? scanPackBitnessIs64)
        {
            versionFileAsIntegerForSearchingAzureDevOps = ComputerEnvironment.FetchFileVersion(
                softwareVersions, applicationName, scanPackBitnessIs64);
        }

        public string ApplicationName { get => applicationName; set => applicationName = value; }

        public string AssemblyName { get => assemblyName; set => assemblyName = value; }

        public string VersionFile { get => versionFile; set => versionFile = value; }

        public string VersionProduct { get => versionProduct; set => versionProduct = value; }

        public string FilePath { get => filePath; set => filePath = value; }

        public string VersionFileAsIntegerForSearchingAzureDevOps
        {
            get => versionFileAsIntegerForSearchingAzureDevOps;
            set => versionFileAsIntegerForSearchingAzureDevOps = value;
        }
    }
}
