/*
 * Wraps a FileVersionInfo and renders its file version as four dotted numbers.
 */
using System.Diagnostics;
namespace ZenroFen.Model
{
    internal class ApplicationConstructedFileVersion
    {
        private FileVersionInfo fvi;
        public ApplicationConstructedFileVersion(FileVersionInfo fvi)
        {
            this.fvi = fvi;
        }
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}",fvi.FileMajorPart,fvi.FileMinorPart,fvi.FileBuildPart,fvi.FilePrivatePart);
        }
    }
}
