/*
 * Adds a bitmap to the dense processing result and releases it on disposal. The constructor takes
 * the bitmap from the parameters object. Dispose disposes it once and clears the field, after
 * which BitmapInfo reads as null.
 */
#region Using Directives

using System.ComponentModel;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class ProcessingComponentResults2D : DenseProcessingComponentResults
    {
        #region Fields

        /// <summary>
        /// Guards Dispose so that every call after the first does nothing.
        /// </summary>
        private bool _disposed;

        private BitmapInfo _bitmapInfo;

        #endregion Fields

        #region Properties

        #region Results

        [Browsable(false)]
        public BitmapInfo BitmapInfo
        {
            get
            {
                return _bitmapInfo;
            }
            internal set
            {
                _bitmapInfo = value;
            }
        }

        #endregion Results

        #endregion Properties

        #region Constructor

        internal ProcessingComponentResults2D(ProcessingComponentResults2DParameters processingComponentResults2DParameters) :
            base(processingComponentResults2DParameters)
        {
            processingComponentResults2DParameters.CheckAllParametersSet();
            this.BitmapInfo = processingComponentResults2DParameters.Bitmap;
        }

        #endregion Constructor

        #region Methods

        public void Dispose()
        {
            // Return without disposing if we're already disposed
            if (_disposed)
            {
                return;
            }

            // The null-conditional call tolerates a result created without a bitmap; clearing the
            // field lets later reads see null instead of a disposed object.
            _bitmapInfo?.Dispose();
            _bitmapInfo = null;

            _disposed = true;
        }

        #endregion Methods

    }
}
