/*
 * Holds the values every detector result needs on top of the common base set: pose, pass
 * threshold, calculated metric, pass/fail outcome, orientation and result weights. There are three
 * constructors: one without timings, one with component and process times, and one with an
 * explicit pose. Each forwards the source, parents, error code and message to the base, then
 * copies the rest through one of two Initialize overloads. The parameterless constructor instead
 * fills sentinel values. CheckAllParametersSet later compares against those sentinels to find a
 * value that was never supplied and throws an ArgumentException for the first. The 2D subclass
 * runs this check before its own.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.HelperClasses;
using System;
using System.Collections.Generic;
using devDept.Geometry;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters
{
    /// <summary>
    /// Parameters used to construct a <see cref="DetectorComponentResults2d"/> object.
    /// </summary>
    public abstract class DetectorComponentResultsParameters : AlignmentComponentResultsBaseParameters
    {
        private static readonly Xform_3d_type RESULT_TRANSFORMATION_DEFAULT = BindableTransform.IDENTITY_TRANSFORM; //Identity matrix
        /// <summary>
        /// Marks an unset outcome. Because None doubles as the marker, only Pass or Fail survive
        /// validation.
        /// </summary>
        private const DetectorResultEnum DETECOR_RESULTS_DEFAULT = DetectorResultEnum.None;

        /// <summary>
        /// Null unless the pose-taking constructor supplied it; never validated.
        /// </summary>
        internal Pose ResultPose { get; set; }
        /// <summary>
        /// Both metrics use the same large negative marker while unset, so a real value exactly
        /// equal to it is treated as missing.
        /// </summary>
        internal double PassMetricThreshold { get; set; }
        internal double CalculatedMetric { get; set; }
        internal DetectorResultEnum DetectorResults { get; set; }
        internal Transformation DetectorOrientation { get; set; }
        internal ResultWeights ResultWeight { get; set; }

        /// <summary>
        /// ResultPose is not touched here and keeps its default of null.
        /// </summary>
        internal DetectorComponentResultsParameters()
        {
            PassMetricThreshold = -9.223372036854776e+18;
            CalculatedMetric = -9.223372036854776e+18;
            DetectorResults = DETECOR_RESULTS_DEFAULT;
            ResultWeight = null;
            DetectorOrientation = null;
        }

        /// <summary>
        /// Error code and message come from the caller here, whereas two of the 2D subclass
        /// constructors fix the code at VISION_OK.
        /// </summary>
        internal DetectorComponentResultsParameters(AlignmentComponent sourceComponent,
                                                    IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                    double passMetricThreshold,
                                                    double calculatedMetric,
                                                    DetectorResultEnum detectorResults,
                                                    Transformation detectorOrientation,
                                                    ResultWeights resultWeight,
                                                    VISION_ECR errorCode,
                                                    string errorMessage) : base(sourceComponent,
                                                                                parentResults,
                                                                                errorCode,
                                                                                errorMessage)
        {
            Initialize(passMetricThreshold,
                     calculatedMetric,
                     detectorResults,
                     detectorOrientation,
                     resultWeight);
        }

        /// <summary>
        /// Adds component and process execution times, which are passed to the base.
        /// </summary>
        internal DetectorComponentResultsParameters(AlignmentComponent sourceComponent,
                                                    IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                                    long componentExecutionTimeUs,
                                                    long processExecutionTimeUs,
                                                    double passMetricThreshold,
                                                    double calculatedMetric,
                                                    DetectorResultEnum detectorResults,
                                                    Transformation detectorOrientation,
                                                    ResultWeights resultWeight,
                                                    VISION_ECR errorCode,
                                                    string errorMessage) : base(sourceComponent,
                                                                                parentResults,
                                                                                componentExecutionTimeUs,
                                                                                processExecutionTimeUs,
                                                                                errorCode,
                                                                                errorMessage)
        {
            Initialize(passMetricThreshold,
                       calculatedMetric,
                       detectorResults,
                       detectorOrientation,
                       resultWeight);
        }

        /// <summary>
        /// Calls the base constructor that takes no timings, so execution times are not forwarded
        /// when a pose is given.
        /// </summary>
        internal DetectorComponentResultsParameters(AlignmentComponent sourceComponent,
                                            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
                                            Pose resultPose,
                                            double passMetricThreshold,
                                            double calculatedMetric,
                                            DetectorResultEnum detectorResults,
                                            Transformation detectorOrientation,
                                            ResultWeights resultWeight,
                                            VISION_ECR errorCode,
                                            string errorMessage) : base(sourceComponent,
                                                                        parentResults,
                                                                        errorCode,
                                                                        errorMessage)
        {
            Initialize(resultPose,
       passMetricThreshold,
       calculatedMetric,
       detectorResults,
       detectorOrientation,
       resultWeight);
        }

        /// <summary>
        /// Used by the constructors without a pose; it sets ResultPose to null, so only the pose
        /// overload below ever fills it.
        /// </summary>
        private void Initialize(double passMetricThreshold, 
                                double calculatedMetric, 
                                DetectorResultEnum detectorResults,
                                Transformation detectorOrientation,
                                ResultWeights resultWeight)
        {
            ResultPose = null;
            PassMetricThreshold = passMetricThreshold;
            CalculatedMetric = calculatedMetric;
            DetectorResults = detectorResults;
            DetectorOrientation = detectorOrientation;
            ResultWeight = resultWeight;
        }

        private void Initialize(Pose resultPose, double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight)
        {
            ResultPose = resultPose;
            PassMetricThreshold = passMetricThreshold;
            CalculatedMetric = calculatedMetric;
            DetectorResults = detectorResults;
            DetectorOrientation = detectorOrientation;
            ResultWeight = resultWeight;
        }

        /// <summary>
        /// Checks in this order: base values, PassMetricThreshold, CalculatedMetric,
        /// DetectorResults, then ResultWeight, and throws for the first still unset.
        /// DetectorOrientation and ResultPose may stay null and still pass. Example: with threshold
        /// 0.5, the metric at the marker and outcome None, the exception names CalculatedMetric,
        /// because the else-if chain stops there.
        /// </summary>
        internal override void CheckAllParametersSet()
        {
            var parameterNotSetName = string.Empty;

            base.CheckAllParametersSet();

            // Equals on double is an exact match, so only the marker itself counts as unset; NaN
            // does not equal it and passes.
            if (PassMetricThreshold.Equals(-9.223372036854776e+18))
            {
                parameterNotSetName = nameof(PassMetricThreshold);
            }
            else if (CalculatedMetric.Equals(-9.223372036854776e+18))
            {
                parameterNotSetName = nameof(CalculatedMetric);
            }
            else if (DetectorResults.Equals(DETECOR_RESULTS_DEFAULT))
            {
                parameterNotSetName = nameof(DetectorResults);
            }
            else if (ResultWeight == null)
            {
                // Null weights are the only reference value this check rejects.
                parameterNotSetName = nameof(ResultWeight);
            }

            if (!string.IsNullOrEmpty(parameterNotSetName))
            {
                throw new ArgumentException(GetParameterNotSetExceptionMessage(parameterNotSetName));
            }
        }
    }
}
