namespace ZenroFen.Model
{
    /// <summary>
    /// Used to represent one archive on the remote machine.
    /// </summary>
    internal class FilePair
    {
        /// <summary>
        /// The full path of the archive on the local machine.
        /// </summary>
        public string FullLocalPath { get; private set; } = null;

        /// <summary>
        /// The archive name.
        /// </summary>
        public string ArchiveFileName { get; private set; } = null;

        internal FilePair(string fullLocalPath, string archiveFileName)
        {
            FullLocalPath = fullLocalPath;
            ArchiveFileName = archiveFileName;
        }
    }
}
