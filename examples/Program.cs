using System;
using System.Linq;
using System.Reflection;

namespace Examples
{
    /// <summary>
    /// Examples.exe &lt;name&gt; [args]: runs the static Run(string[]) of the class Examples.&lt;name&gt;Example.
    /// Each example does the host program's part for one library job group.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var examples = typeof(Program).Assembly.GetTypes().Where(t => t.Name.EndsWith("Example")).ToList();
            var chosen = args.Length > 0 ? examples.FirstOrDefault(t => string.Equals(t.Name, args[0] + "Example", StringComparison.OrdinalIgnoreCase)) : null;
            if (chosen == null)
            {
                Console.WriteLine("usage: Examples.exe <name> [args]; names: " + string.Join(", ", examples.Select(t => t.Name.Substring(0, t.Name.Length - "Example".Length)).OrderBy(n => n)));
                return 1;
            }
            chosen.GetMethod("Run", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { args.Skip(1).ToArray() });
            return 0;
        }
    }
}
