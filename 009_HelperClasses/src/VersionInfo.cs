using System;

class VersionInfo
{
    /// <summary>
    /// Version format: major.minor.build.revision
    /// </summary>
    public const String Version = "1.0.1.2651";
}
