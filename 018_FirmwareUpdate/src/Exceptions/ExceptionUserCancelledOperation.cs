/*
 * Exception whose three constructors mirror System.Exception: none, a message, or a message with
 * an inner exception. It adds no data of its own.
 */
using System;
namespace FirmwareUpdate.Exceptions
{
    public class ExceptionUserCancelledOperation : Exception
    {
        public ExceptionUserCancelledOperation() : base()
        { }

        public ExceptionUserCancelledOperation(string message) : base(message)
        { }

        public ExceptionUserCancelledOperation(string message, Exception inner) : base(message, inner)
        { }
    }
}
