/// <summary>
/// Holds a version string as a compile-time constant for internal use.
/// </summary>
internal class VersionInfo
{
    public const string Version = "1.0.1.117";
}
