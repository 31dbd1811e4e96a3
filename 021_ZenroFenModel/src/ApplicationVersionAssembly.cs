/*
 * Builds an ApplicationVersion for a managed assembly file. The name and version come from the
 * assembly metadata, and the file version comes from the file's Win32 version resource.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace ZenroFen.Model
{
    public class ApplicationVersionAssembly : ApplicationVersion, IComparable<ApplicationVersionAssembly>
    {
        /// <summary>
        /// Reads the assembly name from the file on disk; GetAssemblyName throws for files that are
        /// not managed assemblies, so use the FileVersionInfo variant for native binaries.
        /// </summary>
        public ApplicationVersionAssembly(FileInfo fi) : this(fi, System.Reflection.AssemblyName.GetAssemblyName(fi.FullName))
        {
        }
        public ApplicationVersionAssembly(FileInfo fi, AssemblyName assemblyName) : 
            base(fi.Name, assemblyName.Name, assemblyName.Version.ToString(), FileVersionInfo.GetVersionInfo(fi.FullName).FileVersion, fi.FullName)
        {
        }
        public int CompareTo(ApplicationVersionAssembly av)
        {
            return base.CompareTo(av);
        }
    }
}
