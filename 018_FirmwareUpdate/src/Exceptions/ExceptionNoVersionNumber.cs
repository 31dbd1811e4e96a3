/*
 * Exception that carries a message and can optionally wrap the inner exception that caused it.
 */
using System;

namespace FirmwareUpdate.Exceptions
{
    public class ExceptionNoVersionNumber : Exception
    {
        public ExceptionNoVersionNumber(string message) : base(message) {}
        public ExceptionNoVersionNumber(string message, Exception inner) : base(message, inner) { }
    }
}
