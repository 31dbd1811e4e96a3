using System;

namespace FirmwareUpdate.Exceptions
{
    /// <summary>
    /// This class is used to hold details about whether a ApplyRPM or an upgrade operation was cancelled or
    /// aborted
    /// </summary>
    public class ExceptionOperationCancelled : Exception
    {
        public bool IsAborted { get; private set; }
        public bool IsCancelled { get; private set; }

        public ExceptionOperationCancelled(bool isCancelled, bool isAborted) :
            this(isCancelled, isAborted, FirmwareUpdate.Resources.ResourceSharedControls.OperationCancelled) { }

        public ExceptionOperationCancelled(bool isCancelled, bool isAborted, string message) : this(isCancelled, isAborted, message, null) { }

        public ExceptionOperationCancelled(bool isCancelled, bool isAborted, string message, Exception inner) : base(message, inner)
        {
            IsCancelled = isCancelled;
            IsAborted = isAborted;
        }
    }

}
