/*
 * Collects the inputs for a 2D detector result by adding two values to the shared detector values
 * held by the base class: the detector AOI location and size. One constructor also stores drawing
 * results. Each constructor hands the shared values to a base constructor and then stores the AOI
 * pair through the private Initialize, so every path sets both fields the same way. The first two
 * constructors always pass VISION_ECR.VISION_OK as the error code, while the pose-taking one
 * passes the caller's code through. The parameterless constructor leaves the location null and the
 * size empty, so if a caller fills the properties later, CheckAllParametersSet can tell which were
 * never set and throw an ArgumentException naming the first.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using System;
using System.Collections.Generic;
using System.Drawing;
using devDept.Geometry;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters
{
    internal class DetectorComponentResults2DParameters : DetectorComponentResultsParameters
    {
        /// <summary>
        /// Marker for an unset AOI size. Size.Empty is 0 by 0 and converts implicitly to SizeF, so
        /// a real 0 by 0 AOI cannot be told apart from an unset one and fails the check. A 0 by 5
        /// AOI passes, because both components must match the marker.
        /// </summary>
        private static readonly Size SIZE_DEFAULT = Size.Empty;

        /// <summary>
        /// Null means not set, and CheckAllParametersSet rejects it.
        /// </summary>
        internal Point2d DetectorAoiLocation { get; set; }
        internal SizeF DetectorAoiSize { get; set; }
        /// <summary>
        /// Only the pose-taking constructor assigns this; the other paths leave it null, and the
        /// check does not look at it.
        /// </summary>
        internal DetectorComponentDrawingResults DrawingResults { get; set; }

        /// <summary>
        /// Starts from the unset markers so the object can be filled through its setters and
        /// validated afterwards.
        /// </summary>
        internal DetectorComponentResults2DParameters() : base()
        {
            DetectorAoiLocation = null;
            DetectorAoiSize = SIZE_DEFAULT;
        }

        /// <summary>
        /// Takes no timings and fixes the error code at VISION_OK; the base clears ResultPose to
        /// null on this path.
        /// </summary>
        internal DetectorComponentResults2DParameters(AlignmentComponent sourceComponent,
                                                      IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                      double passMetricThreshold,
                                                      double calculatedMetric,
                                                      DetectorResultEnum detectorResults,
                                                      Transformation detectorOrientation,
                                                      ResultWeights resultWeight,
                                                      Point2d detectorAoiLocation,
                                                      SizeF detectorAoiSize,
                                                      string errorMessage) : base(sourceComponent,
                                                                                  parentResults,
                                                                                  passMetricThreshold,
                                                                                  calculatedMetric,
                                                                                  detectorResults,
                                                                                  detectorOrientation,
                                                                                  resultWeight,
                                                                                  VISION_ECR.VISION_OK,
                                                                                  errorMessage)
        {           
            Initialize(detectorAoiLocation, detectorAoiSize);
        }

        /// <summary>
        /// Same as the previous constructor, but also forwards component and process execution
        /// times to the base.
        /// </summary>
        internal DetectorComponentResults2DParameters(AlignmentComponent sourceComponent,
                                                   IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                   long componentExecutionTimeUs,
                                                   long processExecutionTimeUs,
                                                   double passMetricThreshold,
                                                   double calculatedMetric,
                                                   DetectorResultEnum detectorResults,
                                                   Transformation detectorOrientation,
                                                   ResultWeights resultWeight,
                                                   Point2d detectorAoiLocation,
                                                   SizeF detectorAoiSize,
                                                   string errorMessage) : base(sourceComponent,
                                                                               parentResults,
                                                                               componentExecutionTimeUs,
                                                                               processExecutionTimeUs,
                                                                               passMetricThreshold,
                                                                               calculatedMetric,
                                                                               detectorResults,
                                                                               detectorOrientation,
                                                                               resultWeight,
                                                                               VISION_ECR.VISION_OK,
                                                                               errorMessage)
        {
            Initialize(detectorAoiLocation, detectorAoiSize);
        }

        /// <summary>
        /// Use when the pose needs to be different from the input pose
        /// </summary>
        internal DetectorComponentResults2DParameters(AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            Point2d detectorAoiLocation,
            SizeF detectorAoiSize,
            DetectorComponentDrawingResults drawingResults,
            Xform_3d_type bitmapTransform,
            VISION_ECR errorCode,
            string errorMessage) : base(sourceComponent,
                                        parentResults,
                                        resultPose,
                                        passMetricThreshold,
                                        calculatedMetric,
                                        detectorResults,
                                        detectorOrientation,
                                        resultWeight,
                                        errorCode,
                                        errorMessage)
        {
            // The base constructor used here keeps resultPose instead of clearing it, which is how
            // the result carries a pose different from its input.
            Initialize(detectorAoiLocation,
                       detectorAoiSize);

            // Set after the AOI values; no other constructor fills this property.
            DrawingResults = drawingResults;
        }

        private void Initialize(Point2d detectorAoiLocation, SizeF detectorAoiSize)
        {
            DetectorAoiLocation = detectorAoiLocation;
            DetectorAoiSize = detectorAoiSize;
        }

        /// <summary>
        /// Runs the base checks first, so a missing shared value throws before any AOI value is
        /// examined. Only one missing name is reported, and location wins over size when both are
        /// unset.
        /// </summary>
        internal override void CheckAllParametersSet()
        {
            // Stays empty when everything is set, which is how the final test knows not to throw.
            var parameterNotSetName = string.Empty;

            base.CheckAllParametersSet();

            if (DetectorAoiLocation == null)
            {
                parameterNotSetName = nameof(DetectorAoiLocation);
            }
            else if (DetectorAoiSize == SIZE_DEFAULT)
            {
                parameterNotSetName = nameof(DetectorAoiSize);
            }

            if (!string.IsNullOrEmpty(parameterNotSetName))
            {
                throw new ArgumentException(GetParameterNotSetExceptionMessage(parameterNotSetName));
            }
        }
    }
}
