/*
 * Adds a BitmapInfo to the dense processing parameters, so a 2D processing result can carry its
 * image alongside pose, error code and message. One constructor takes no timings; the other
 * forwards component and process execution times to the base. Both end with the same bitmap
 * stored. The parameterless constructor sets the bitmap to null. The bitmap itself is not among
 * the values validated, so a null bitmap does not cause an exception here.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.HelperClasses;
using System;
using System.Collections.Generic;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters
{
    /// <summary>
    /// Parameters used to construct a <see cref="ProcessingComponentResults2d"/> object.
    /// </summary>
    internal class ProcessingComponentResults2DParameters : DenseProcessingComponentResultsParameters
    {
        /// <summary>
        /// May be null; nothing in this class tests it.
        /// </summary>
        public BitmapInfo Bitmap { get; set; }

        /// <summary>
        /// Leaves the bitmap null for later assignment through the setter.
        /// </summary>
        internal ProcessingComponentResults2DParameters() : base()
        {
            Bitmap = null;
        }

        /// <summary>
        /// Assigns the bitmap directly, which has the same effect as the Initialize call in the
        /// timed constructor.
        /// </summary>
        internal ProcessingComponentResults2DParameters(AlignmentComponent sourceComponent,
                                                     IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                     Pose resultsPose,
                                                     BitmapInfo bitmap,
                                                     VISION_ECR errorCode,
                                                     string errorMessage) : base(sourceComponent,
                                                            parentResults,
                                                            resultsPose,
                                                            errorCode,
                                                            errorMessage)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// Forwards execution times along with the pose, then stores the bitmap.
        /// </summary>
        internal ProcessingComponentResults2DParameters(AlignmentComponent sourceComponent,
                                                     IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                     long componentExecutionTimeUs,
                                                     long processExecutionTimeUs,
                                                     Pose resultsPose,
                                                     BitmapInfo bitmap,
                                                     VISION_ECR errorCode,
                                                     string errorMessage) : base(sourceComponent,
                                                                             parentResults,
                                                                             componentExecutionTimeUs,
                                                                             processExecutionTimeUs,
                                                                             resultsPose,
                                                                             errorCode,
                                                                             errorMessage)
        {
            Initialize(bitmap);
        }

        private void Initialize(BitmapInfo bitmap)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// Calls the base check first; no test on Bitmap follows it.
        /// </summary>
        internal override void CheckAllParametersSet()
        {
            var parameterNotSetName = default(string);

            base.CheckAllParametersSet();

            if (!string.IsNullOrEmpty(parameterNotSetName))
            {
                throw new ArgumentException(GetParameterNotSetExceptionMessage(parameterNotSetName));
            }
        }
    }
}
