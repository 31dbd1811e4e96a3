/*
 * Sets the assembly and file version and repeats it as a constant.
 */
using System.Reflection;

[assembly: AssemblyVersion("1.0.1.482")]
[assembly: AssemblyFileVersion("1.0.1.482")]

namespace CognexIpc
{
    internal class VersionInfo
    {
        public const string Version = "1.0.1.482";
    }
}
