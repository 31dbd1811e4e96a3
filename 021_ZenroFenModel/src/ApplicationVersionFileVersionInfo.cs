/*
 * Builds an ApplicationVersion from a file's Win32 version resource alone, so it also serves
 * native binaries: the description is used as the assembly name, and the file version is rebuilt
 * from its numeric parts.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ZenroFen.Model
{
    public class ApplicationVersionFileVersionInfo : ApplicationVersion, IComparable<ApplicationVersionFileVersionInfo>
    {
        public ApplicationVersionFileVersionInfo(FileInfo fi) : this(fi, FileVersionInfo.GetVersionInfo(fi.FullName))
        {
        }
        /// <summary>
        /// The constructed file version is always four dotted numbers, even when the resource's
        /// FileVersion text is formatted differently or is empty.
        /// </summary>
        public ApplicationVersionFileVersionInfo(FileInfo fi, FileVersionInfo fvi) : 
            base(fi.Name, fvi.FileDescription, fvi.ProductVersion, new ApplicationConstructedFileVersion(fvi).ToString(), fi.FullName)
        {
        }
        public int CompareTo(ApplicationVersionFileVersionInfo av)
        {
            return base.CompareTo(av);
        }
    }
}
