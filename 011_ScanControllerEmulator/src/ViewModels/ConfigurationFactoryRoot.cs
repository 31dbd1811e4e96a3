/*
 * Walks a folder tree and reports only leaf folders to AddItem, recursing into any folder that has
 * children; a folder with children is never reported itself. For root/A/B and root/C, B and C are
 * added but A is not.
 */
using System.IO;
using System.Linq;
using System.Windows;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// This just shows the beginnings of an attempt generalize.
    /// </summary>
    public abstract class ConfigurationFactoryRoot
    {
        public abstract void AddItem(DirectoryInfo directoryInfo);

        public void Walk(string root)
        {
            Walk(new DirectoryInfo(root));
        }

        public void Walk(DirectoryInfo rootDirectory)
        {
            // The child directories will be included
            // as long as there are no further child directories.
            foreach (var directory in rootDirectory.EnumerateDirectories())
            {
                // Any tests for at least one child folder without listing them all.
                if (directory.EnumerateDirectories().Any())
                {
                    // recurse, as long as we are finding directories
                    Walk(directory);
                }
                else
                {
                    AddItem(directory);
                }
            }
        }
    }
}
