/// <summary>
/// Holds the assembly's version number as a compile-time string constant.
/// </summary>
internal class VersionInfo : object
{
    public const string Version = "1.0.1.117";
}
