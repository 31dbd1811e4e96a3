namespace ZenroFen.Model
{
    /// <summary>
    /// One part of a controller's software version record.
    /// </summary>
    public class VersionDataItem
    {
        public string Part { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
}
