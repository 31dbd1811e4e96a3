/*
 * Transfer failure that can be caught alone or as ExceptionFileTransfer.
 */
namespace FirmwareUpdate.Exceptions
{
    public class ExceptionFileTransferFailed : ExceptionFileTransfer
    {
        public ExceptionFileTransferFailed(string message) : base(message)
        { }
    }
}
