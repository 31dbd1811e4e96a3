/*
 * A lens configuration, known only by the folder name and path it caches.
 */
using System.Windows;

namespace ScanControllerEmulator.ViewModels
{
    public class ConfigurationLens : Configuration
    {
    }
}
