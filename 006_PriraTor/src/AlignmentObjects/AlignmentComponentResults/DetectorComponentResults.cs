/*
 * Base result for detector components: it stores the pose, metric, weighting and orientation
 * handed over in a parameters object and decides the final pass or fail. The constructor validates
 * the parameters, copies the pose and metric, and runs HasPassedLimitCheck against the source
 * component's configured limits. If any limit is broken it downgrades the reported result to Fail.
 * It then derives either the pose from the transformation or the transformation from the pose, so
 * both forms of the result can be read.
 */
#region Using Directives

using System.ComponentModel;
using System.Drawing.Design;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.UITypeEditors;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using ScanPackHelper;
using devDept.Geometry;
using PriraTor.AlignmentObjects.HelperClasses;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public abstract class DetectorComponentResults : AlignmentComponentResultsBase
    {
        #region Fields

        /// <summary>
        /// Assigned only in the constructor, computed from the pose by
        /// HelperMethods.CalculateTransform, and exposed read-only through ResultTransformation.
        /// </summary>
        private Xform_3d_type _resultTransformation;

        private Pose _resultPose;

        #endregion Fields

        #region Properties

        #region Results

        [DisplayNameLocalizedML(typeof(Properties.Resources), "ResultTransformation")]
        public Xform_3d_type ResultTransformation
        {
            get
            {
                return _resultTransformation;
            }
        }

        [TypeConverter(typeof(PoseDataConverter))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "ResultPose")]
        public Pose ResultPose
        {
            get
            {
                return _resultPose;
            }
        }

        [Browsable(false)]
        public double PassMetricThreshold
        {
            get;
            private set;
        }

        [TypeConverter(typeof(DoubleDataConverter))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "CalculatedMetric")]
        public double CalculatedMetric
        {
            get;
            private set;
        }

        [Editor(typeof(HighlightedValueEditor), typeof(UITypeEditor))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "DetectorResults")]
        public DetectorResultEnum DetectorResults
        {
            get;
            private set;
        }

        [Browsable(false)]
        public ResultWeights ResultWeight
        {
            get;
            private set;
        }

        [Browsable(false)]
        public Transformation DetectorOrientation
        {
            get;
            private set;
        }

        #endregion Results

        #endregion Properties

        #region Constructors

        internal DetectorComponentResults(DetectorComponentResultsParameters detectorComponentResultsParameters) :
            base(detectorComponentResultsParameters)
        {
            detectorComponentResultsParameters.CheckAllParametersSet();
            _resultPose = detectorComponentResultsParameters.ResultPose;
            PassMetricThreshold = detectorComponentResultsParameters.PassMetricThreshold;
            CalculatedMetric = detectorComponentResultsParameters.CalculatedMetric;
            // The pose and metric must already be assigned here, because the limit check reads
            // ResultPose and CalculatedMetric; it also reads SourceComponent, which the base
            // constructor sets.
            bool withinLimits = HasPassedLimitCheck(CalculatedMetric, PassMetricThreshold, ResultPose, checkLimits: true);
            // A Fail from the parameters stays Fail; a Pass from the parameters survives only if
            // the limit check passes.
            this.DetectorResults = withinLimits ? detectorComponentResultsParameters.DetectorResults : DetectorResultEnum.Fail;
            ResultWeight = detectorComponentResultsParameters.ResultWeight;
            DetectorOrientation = detectorComponentResultsParameters.DetectorOrientation;

            if (_resultPose.Equals(null))
            {
                _resultPose = HelperMethods.CalculatePose(_resultTransformation);
            }
            else
            {
                _resultTransformation = HelperMethods.CalculateTransform(_resultPose);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// With checkLimits false the method returns true without checking anything. Otherwise the
        /// metric must be at least the threshold, with equality passing. Each of X, Y and RZ is
        /// tested only when its limit is enabled and greater than zero, against the closed range
        /// from minus to plus that limit. Example: XLimit 0.5 accepts X = -0.5 and X = 0.5 but
        /// rejects X = 0.6, while XLimit 0 disables the X check even when enabled.
        /// </summary>
        internal bool HasPassedLimitCheck(double calculatedMetric, double passMetricThreshold, Pose resultPose, bool checkLimits = false)
        {
            if(checkLimits)
            {
                // Check metric score
                if (calculatedMetric<passMetricThreshold) return false;

                // The cast throws InvalidCastException if the source component is not a
                // DetectorComponent, so results of this type require a detector as their source.
                var detectorComponent = ((Components.Detectors.DetectorComponent)this.SourceComponent);

                // Check X, Y, and Angle results using enables and limit/target values
                var resultsLimits = detectorComponent.ResultsLimits;
                if ((resultsLimits.XLimitEnabled && resultsLimits.XLimit > 0 && !IsWithinPlusMinusTarget(resultPose.X, resultsLimits.XLimit))
                    || (resultsLimits.YLimitEnabled && resultsLimits.YLimit > 0 && !IsWithinPlusMinusTarget(resultPose.Y, resultsLimits.YLimit))
                    || (resultsLimits.AngleLimitEnabled && resultsLimits.AngleRz > 0 && !IsWithinPlusMinusTarget(resultPose.RZ, resultsLimits.AngleRz)))
                    return false;
            }
            return true;
        }

        bool IsWithinPlusMinusTarget(double value, double target)
        {
            return (value>=-target && value <= target);
        }

        /// <summary>
        /// Formats each pose value with three decimals in the current culture, e.g. X 1.23456, Y 0
        /// and RZ -2.5 give "(X=1.235, Y=0.000, RZ=-2.500)".
        /// </summary>
        internal virtual string ResultPoseToString()
        {
            return string.Format("(X={0:F3}, Y={1:F3}, RZ={2:F3})",
                _resultPose.X,
                _resultPose.Y,
                _resultPose.RZ);
        }

        #endregion Methods
    }
}
