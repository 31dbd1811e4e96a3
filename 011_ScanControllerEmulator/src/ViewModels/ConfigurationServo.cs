using System.Windows;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// These configurations aren't really in use.
    /// It's something to hang from when this becomes useful.
    /// </summary>
    public class ConfigurationServo : Configuration
    {
    }
}
