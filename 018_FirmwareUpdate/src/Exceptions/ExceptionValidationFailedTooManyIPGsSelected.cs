/*
 * Exception with no message or data; its type alone reports the failure.
 */
using System;

namespace FirmwareUpdate.Exceptions
{
    public class ExceptionValidationFailedTooManyIPGsSelected : Exception
    {
        public ExceptionValidationFailedTooManyIPGsSelected() : base() { }
    }
}
