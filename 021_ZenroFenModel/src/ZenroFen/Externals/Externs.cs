namespace ZenroFen.Externals
{
    /// <summary>
    /// Native calls of the scan information collector.
    /// </summary>
    public static class Externs
    {
    }
}
