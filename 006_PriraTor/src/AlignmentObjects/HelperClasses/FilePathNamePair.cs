/*
 * Holds a file's full path with its last segment, extension included, as Name. The FileInfo
 * constructor throws on a null, empty or invalid path, and Index stays 0 until set.
 */
using System.IO;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal class FilePathNamePair
    {
        public int Index { get; set; }
        public string Name { get; private set; }
        public string FullPath { get; private set; }

        internal FilePathNamePair(string fullPath)
        {
            FullPath = fullPath;
            Name = new FileInfo(fullPath).Name;
        }
    }
}
