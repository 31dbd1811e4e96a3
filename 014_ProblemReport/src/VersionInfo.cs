using System;

/// <summary>
///     Provides a customized for version information for the ProblemReport components.
/// </summary>
/// <remarks>
///     Usage is determined by the application.  This supports the installed library version
///     retrieval tool.
/// </remarks>
class VersionInfo
{
    /// <summary>
    ///     Provides the complete product version for all applications using the ProblemReport component.
    /// </summary>
    public const string Version = "1.0.1.117";
}
