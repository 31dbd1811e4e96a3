namespace ZenroFen.Model
{
    public class ArchiveFile
    {
        public string FileName { get; set; }
        public string ArchiveFileName { get; set; }  // no path, simple filename, does not need to be an original file
    }
}
