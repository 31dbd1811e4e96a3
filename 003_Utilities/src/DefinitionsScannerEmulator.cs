/*
 * Groups one public string constant so every caller shares the same service name literal.
 */
namespace Utilities
{
    public static class DefinitionsScannerEmulator
    {
        public const string EVRARIAScanControllerEmulatorServiceName = "EVRARIAScanControllerEmulatorService";
    }
}
