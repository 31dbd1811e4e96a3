/*
 * Upgrade failure that can be caught alone or as ExceptionFileTransfer.
 */
namespace FirmwareUpdate.Exceptions
{
    public class ExceptionFileTransferUpgradeFailed : ExceptionFileTransfer
    {
        public ExceptionFileTransferUpgradeFailed(string message) : base(message)
        { }
    }
}
