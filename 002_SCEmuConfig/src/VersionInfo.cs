/// <summary>
/// Holds a single version string as a compile-time constant.
/// </summary>
internal class VersionInfo
{
    public const string Version = "1.0.1.2651";
}
