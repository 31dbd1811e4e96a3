using System.Collections.Generic;

namespace ZenroFen.Model
{
    /// <summary>
    /// A collector of files for the report archive, sorted by priority.
    /// </summary>
    public interface IArchiveFileProvider
    {
        List<ArchiveFile> EssentialFiles { get; }
        List<ArchiveFile> HighPriorityFiles { get; }
        List<ArchiveFile> MediumPriorityFiles { get; }
        List<ArchiveFile> LowPriorityFiles { get; }
    }
}
