// Stand-in for Rebex.Licensing (paid licence, not usable here): holds the key the program sets.
// No key is ever valid: FileServer.Start refuses to run.
namespace Rebex
{
    public static class Licensing
    {
        public static string Key { get; set; }

        internal static bool IsValid => false;
    }
}
