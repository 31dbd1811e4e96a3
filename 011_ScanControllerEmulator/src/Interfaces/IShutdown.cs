/*
 * Something that can be shut down before it is disposed (the TCP listeners).
 */
namespace ScanControllerEmulator.Interfaces
{
    public interface IShutdown
    {
        void Shutdown();
    }
}
