/*
 * Holds the build version string as a compile-time constant.
 */
using ZeroConfNetwork;

internal class VersionInfo
{
    public const string Version = "1.0.1.2651";
}
