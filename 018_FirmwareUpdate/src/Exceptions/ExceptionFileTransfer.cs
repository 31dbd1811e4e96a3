/*
 * Base type for the failed and upgrade-failed transfer exceptions; carries only a message.
 */
using System;

namespace FirmwareUpdate.Exceptions
{
    public class ExceptionFileTransfer : Exception
    {
        public ExceptionFileTransfer(string message) : base (message)
        {
        }
    }
}
