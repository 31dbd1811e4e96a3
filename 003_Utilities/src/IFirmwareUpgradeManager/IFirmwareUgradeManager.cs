/*
 * Declares a single parameterless void operation that implementers must supply; no state is
 * defined here.
 */
namespace Utilities.IFirmwareUpgradeManager
{
    public interface IFirmwareUgradeManager
    {
        void ReiterateBonjourTask();
    }
}
