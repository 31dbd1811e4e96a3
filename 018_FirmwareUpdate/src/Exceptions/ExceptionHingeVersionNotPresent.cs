/*
 * Exception with no message or data; its type alone signals the condition.
 */
using System;

namespace FirmwareUpdate.Exceptions
{
    public class ExceptionHingeVersionNotPresent : Exception
    {
        public ExceptionHingeVersionNotPresent() : base() { }
    }
}
