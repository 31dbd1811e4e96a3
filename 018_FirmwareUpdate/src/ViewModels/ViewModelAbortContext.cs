/*
 * Turns an abort request or a cancelled token into an ExceptionOperationCancelled during an
 * upgrade of one firmware record. Each public call either throws or only records the isAbort flag.
 */
using FirmwareUpdate.Exceptions;
using FirmwareUpdate.Resources;
using FirmwareUpdateUtilities.ViewModels;
using System.Threading;

namespace FirmwareUpdate.ViewModels
{
    public class ViewModelAbortContext : ViewModelBase
    {
        private ViewModelFirmwareRecord parent;
        private bool isAbort;
        private CancellationToken cancellationToken;

        public ViewModelAbortContext(ViewModelFirmwareRecord parent, CancellationToken cancellationToken)
        {
            this.parent = parent;
            this.cancellationToken = cancellationToken;
        }

        public void Abort()
        {
            Abort(string.Empty);
        }

        public void Abort(string isAbortReason)
        {
            Abort(true, isAbortReason);
        }

        public void Abort(bool isAbort, string isAbortReason)
        {
            Abort(isAbort, cancellationToken.IsCancellationRequested, isAbortReason);
        }

        /// <summary>
        /// Throws whenever either flag is set. A requested cancellation replaces any given reason
        /// with the cancelled-operation text, and an empty reason gives an empty exception message
        /// instead of the formatted aborted text. For example, Abort(false, "x") with no
        /// cancellation only stores false and returns.
        /// </summary>
        private void Abort(bool isAbort, bool cancellationRequested, string isAbortReason)
        {
            this.isAbort = isAbort;
            if (cancellationRequested || isAbort)
            {
                if (cancellationRequested)
                {
                    isAbortReason = ResourceSharedControls.UpgradeOperationCancelled;
                }
                if (isAbortReason == null)
                {
                    isAbortReason = string.Empty;
                }
                throw new ExceptionOperationCancelled(cancellationRequested, isAbort, (!string.IsNullOrEmpty(isAbortReason)) ? string.Format(ResourceSharedControls.FormatUpgradeOperationAborted, isAbortReason) : string.Empty);
            }
        }

        /// <summary>
        /// Throws with isAbort false, unlike Abort(), which reports isAbort true.
        /// </summary>
        public void CheckCancellation()
        {
            if (cancellationToken.IsCancellationRequested)
            {
                Abort(false, true, string.Empty);
            }
        }
    }
}
