#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using devDept.Geometry;
using ScanPackHelper;
using Cognex.VisionPro;
using Cognex.VisionPro.PMAlign;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Blob;
using PriraTor.EVRARIACommon.DLLImports;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters
{
    #region Component Results Parameters

    #region Cognex

    /// <summary>
    /// Parameters for FindEllipse detector.
    /// </summary>
    public class DetectorCognexFindEllipseComponentResultsParameters : DetectorCognexComponentResultsParameters<CogFindEllipseResults>
    {
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="sourceComponent">Component that was used to generate these results.</param>
        /// <param name="parentResults">Collection of results that were passed to the source component.</param>
        /// <param name="resultPose">Pose (calculated using the transformation obtained in the inspection).</param>
        /// <param name="passMetricThreshold">Pass threshold of the metric that will be used to evaluate whether an inspection has failed or not.</param>
        /// <param name="calculatedMetric">Actual value of the metric obtained during the inspection.</param>
        /// <param name="detectorResults">Inspection success indicator.e.  True if pass, False if fail.</param>
        /// <param name="detectorOrientation">Orientation of the component's detector.</param>
        /// <param name="resultWeight">Result Weight to be applied during group inspecion.</param>
        /// <param name="cognexResults">Cognex results obtained from the inspection.</param>
        internal DetectorCognexFindEllipseComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            CogFindEllipseResults cognexResults,
            ICogImage inputImage,
            Xform_3d_type pxToMmXform,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults,
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                detectorResults,
                detectorOrientation,
                resultWeight,
                cognexResults,
                inputImage,
                pxToMmXform,
                errorMessage)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Parameters for Blob detector.
    /// </summary>
    public class DetectorCognexBlobComponentResultsParameters : DetectorCognexComponentResultsParameters<CogBlobResult>
    {
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="sourceComponent">Component that was used to generate these results.</param>
        /// <param name="parentResults">Collection of results that were passed to the source component.</param>
        /// <param name="resultPose">Pose (calculated using the transformation obtained in the inspection).</param>
        /// <param name="passMetricThreshold">Pass threshold of the metric that will be used to evaluate whether an inspection has failed or not.</param>
        /// <param name="calculatedMetric">Actual value of the metric obtained during the inspection.</param>
        /// <param name="detectorResults">Inspection success indicator.e.  True if pass, False if fail.</param>
        /// <param name="detectorOrientation">Orientation of the component's detector.</param>
        /// <param name="resultWeight">Result Weight to be applied during group inspecion.</param>
        /// <param name="cognexResults">Cognex results obtained from the inspection.</param>
        internal DetectorCognexBlobComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            CogBlobResult cognexResults,
            ICogImage inputImage,
            Xform_3d_type pxToMmXform,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults,
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                detectorResults,
                detectorOrientation,
                resultWeight,
                cognexResults,
                inputImage,
                pxToMmXform,
                errorMessage)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Parameters for Caliper detector.
    /// </summary>
    public class DetectorCognexCaliperComponentResultsParameters : DetectorCognexComponentResultsParameters<CogCaliperResult>
    {
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="sourceComponent">Component that was used to generate these results.</param>
        /// <param name="parentResults">Collection of results that were passed to the source component.</param>
        /// <param name="resultPose">Pose (calculated using the transformation obtained in the inspection).</param>
        /// <param name="passMetricThreshold">Pass threshold of the metric that will be used to evaluate whether an inspection has failed or not.</param>
        /// <param name="calculatedMetric">Actual value of the metric obtained during the inspection.</param>
        /// <param name="detectorResults">Inspection success indicator.e.  True if pass, False if fail.</param>
        /// <param name="detectorOrientation">Orientation of the component's detector.</param>
        /// <param name="resultWeight">Result Weight to be applied during group inspecion.</param>
        /// <param name="cognexResults">Cognex results obtained from the inspection.</param>
        internal DetectorCognexCaliperComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            CogCaliperResult cognexResults,
            ICogImage inputImage,
            Xform_3d_type pxToMmXform,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults,
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                detectorResults,
                detectorOrientation,
                resultWeight,
                cognexResults,
                inputImage,
                pxToMmXform,
                errorMessage)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Common parameters that are used in Cognex component results parameters.
    /// </summary>
    /// <typeparam name="TCogResult">Cognex result type.</typeparam>
    public class DetectorCognexComponentResultsParameters<TCogResult> : DetectorComponentResultsParameters
        where TCogResult : Cognex.VisionPro.Implementation.CogObjectBase
    {
        #region Properties

        internal TCogResult CognexResults
        {
            get;
            private set;
        }

        internal ICogImage InputImage
        {
            get;
            private set;
        }

        internal Xform_3d_type PxToMmXform
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="sourceComponent">Component that was used to generate these results.</param>
        /// <param name="parentResults">Collection of results that were passed to the source component.</param>
        /// <param name="resultPose">Pose (calculated using the transformation obtained in the inspection).</param>
        /// <param name="passMetricThreshold">Pass threshold of the metric that will be used to evaluate whether an inspection has failed or not.</param>
        /// <param name="calculatedMetric">Actual value of the metric obtained during the inspection.</param>
        /// <param name="detectorResults">Inspection success indicator.e.  True if pass, False if fail.</param>
        /// <param name="detectorOrientation">Orientation of the component's detector.</param>
        /// <param name="resultWeight">Result Weight to be applied during group inspecion.</param>
        /// <param name="cognexResults">Cognex results obtained from the inspection.</param>
        protected DetectorCognexComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            TCogResult cognexResults,
            ICogImage inputImage,
            Xform_3d_type pxToMmXform,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults.ToList(),
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                detectorResults,
                detectorOrientation,
                resultWeight,
                detectorResults == DetectorResultEnum.Pass ?
                    VISION_ECR.VISION_OK :
                    VISION_ECR.VISION_FAILED,
                errorMessage)
        {
            this.CognexResults = cognexResults;
            this.InputImage = inputImage;
            this.PxToMmXform = pxToMmXform;
        }

        #endregion Constructor
    }

    /// <summary>
    /// Parameters for FindCircle detector.
    /// </summary>
    public class DetectorCognexFindCircleComponentResultsParameters : DetectorCognexComponentResultsParameters<CogFindCircleResults>
    {
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="sourceComponent">Component that was used to generate these results.</param>
        /// <param name="parentResults">Collection of results that were passed to the source component.</param>
        /// <param name="resultPose">Pose (calculated using the transformation obtained in the inspection).</param>
        /// <param name="passMetricThreshold">Pass threshold of the metric that will be used to evaluate whether an inspection has failed or not.</param>
        /// <param name="calculatedMetric">Actual value of the metric obtained during the inspection.</param>
        /// <param name="detectorResults">Inspection success indicator.e.  True if pass, False if fail.</param>
        /// <param name="detectorOrientation">Orientation of the component's detector.</param>
        /// <param name="resultWeight">Result Weight to be applied during group inspecion.</param>
        /// <param name="cognexResults">Cognex results obtained from the inspection.</param>
        internal DetectorCognexFindCircleComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            CogFindCircleResults cognexResults,
            ICogImage inputImage,
            Xform_3d_type pxToMmXform,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults,
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                detectorResults,
                detectorOrientation,
                resultWeight,
                cognexResults,
                inputImage,
                pxToMmXform,
                errorMessage)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Parameters for FindLine detector.
    /// </summary>
    public class DetectorCognexFindLineComponentResultsParameters : DetectorCognexComponentResultsParameters<CogFindLineResults>
    {
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="sourceComponent">Component that was used to generate these results.</param>
        /// <param name="parentResults">Collection of results that were passed to the source component.</param>
        /// <param name="resultPose">Pose (calculated using the transformation obtained in the inspection).</param>
        /// <param name="passMetricThreshold">Pass threshold of the metric that will be used to evaluate whether an inspection has failed or not.</param>
        /// <param name="calculatedMetric">Actual value of the metric obtained during the inspection.</param>
        /// <param name="detectorResults">Inspection success indicator.e.  True if pass, False if fail.</param>
        /// <param name="detectorOrientation">Orientation of the component's detector.</param>
        /// <param name="resultWeight">Result Weight to be applied during group inspecion.</param>
        /// <param name="cognexResults">Cognex results obtained from the inspection.</param>
        internal DetectorCognexFindLineComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            CogFindLineResults cognexResults,
            ICogImage inputImage,
            Xform_3d_type pxToMmXform,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults,
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                detectorResults,
                detectorOrientation,
                resultWeight,
                cognexResults,
                inputImage,
                pxToMmXform,
                errorMessage)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Parameters for PatMax detector.
    /// </summary>
    public class DetectorCognexPatMaxComponentResultsParameters : DetectorCognexComponentResultsParameters<CogPMAlignResult>
    {
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="sourceComponent">Component that was used to generate these results.</param>
        /// <param name="parentResults">Collection of results that were passed to the source component.</param>
        /// <param name="resultPose">Pose (calculated using the transformation obtained in the inspection).</param>
        /// <param name="passMetricThreshold">Pass threshold of the metric that will be used to evaluate whether an inspection has failed or not.</param>
        /// <param name="calculatedMetric">Actual value of the metric obtained during the inspection.</param>
        /// <param name="detectorResults">Inspection success indicator.e.  True if pass, False if fail.</param>
        /// <param name="detectorOrientation">Orientation of the component's detector.</param>
        /// <param name="resultWeight">Result Weight to be applied during group inspecion.</param>
        /// <param name="cognexResults">Cognex results obtained from the inspection.</param>
        internal DetectorCognexPatMaxComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            CogPMAlignResult cognexResults,
            ICogImage inputImage,
            Xform_3d_type pxToMmXform,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults,
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                detectorResults,
                detectorOrientation,
                resultWeight,
                cognexResults,
                inputImage,
                pxToMmXform,
                errorMessage)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Drawing results for detector components.
    /// </summary>
    public class DetectorComponentDrawingResults
    {
        #region Properties

        #region General Results

        public bool Pass
        {
            get;
            set;
        }

        #endregion General Results

        #region Cognex Results

        public DetectorResult DetectorResult
        {
            get;
            set;
        }

        #endregion Cognex Results

        #region General Detector Results

        public Point2d[] AOICornersPix
        {
            get;
            set;
        }

        public BitmapInfo BitmapObject
        {
            get;
            set;
        }

        public bool PointVsEdge
        {
            get;
            set;
        }

        public Transformation Pix2WorkXform
        {
            get;
            set;
        }

        #endregion General Detector Results

        #endregion Properties


        public DetectorComponentDrawingResults()
        {
        }
    }

    #endregion Cognex

    #region Parameters Objects

    #region Core

    #region Component Base Results Parameters

    /// <summary>
    /// Parameters for AlignmentComponentResultsBase.
    /// </summary>
    public abstract class AlignmentComponentResultsBaseParameters
    {
        #region Data Members

        protected const long LONG_DEFAULT = Int64.MinValue;

        protected const VISION_ECR ERROR_CODE_DEFAULT = VISION_ECR.VISION_OK;

        protected const AlignmentComponentTypes ALIGNMENT_COMPONENT_TYPE_DEFAULT = AlignmentComponentTypes.None;

        internal const object OBJECT_DEFAULT = null;

        #endregion Data Members

        #region Properties

        internal AlignmentComponent SourceComponent
        {
            get;
            set;
        }

        internal IReadOnlyList<AlignmentComponentResultsBase> ParentResults
        {
            get;
            private set;
        }

        internal AlignmentComponentTypes AlignmentComponentType
        {
            get;
            set;
        }


        internal long ComponentExecutionTimeUs
        {
            get;
            set;
        }

        internal long ProcessExecutionTimeUs
        {
            get;
            set;
        }

        public VISION_ECR Errorcode
        {
            get;
            set;
        }

        internal string ErrorMessage
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructor

        internal AlignmentComponentResultsBaseParameters()
        {
            this.SourceComponent = null;
            this.ParentResults = null;
            this.AlignmentComponentType = AlignmentComponentTypes.None;
            this.ComponentExecutionTimeUs = LONG_DEFAULT;
            this.ProcessExecutionTimeUs = LONG_DEFAULT;
            this.Errorcode = VISION_ECR.VISION_OK;
            this.ErrorMessage = null;
        }

        internal AlignmentComponentResultsBaseParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            VISION_ECR errorCode,
            string errorMessage) : this()
        {
            this.SourceComponent = sourceComponent;
            this.ParentResults = parentResults ?? Array.Empty<AlignmentComponentResultsBase>();
            this.AlignmentComponentType = sourceComponent.ComponentType;
            this.Errorcode = errorCode;

            if (errorMessage != null)
            {
                this.ErrorMessage = errorMessage;
            }
            else if (errorCode != VISION_ECR.VISION_OK)
            {
                this.ErrorMessage = VisionErrorHelper.GetErrorString(errorCode);
            }
        }


        internal AlignmentComponentResultsBaseParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            long componentExecutionTimeUs,
            long processExecutionTimeUs,
            VISION_ECR errorCode,
            string errorMessage) : this(sourceComponent, parentResults, errorCode, errorMessage)
        {
            this.ComponentExecutionTimeUs = componentExecutionTimeUs;
            this.ProcessExecutionTimeUs = processExecutionTimeUs;
        }

        #endregion Constructor

        #region Methods

        internal virtual void CheckAllParametersSet()
        {
            string paramaterName = null;

            if (this.ParentResults == null)
            {
                this.ParentResults = Array.Empty<AlignmentComponentResultsBase>();
            }

            if(this.SourceComponent == null)
            {
                paramaterName = "SourceComponent";
            }
            else if(this.AlignmentComponentType == AlignmentComponentTypes.None)
            {
                paramaterName = "AlignmentComponentType";
            }

            if (!String.IsNullOrEmpty(paramaterName))
            {
                throw new ArgumentException(this.GetParameterNotSetExceptionMessage(paramaterName));
            }
        }

        #endregion Methods

        #region Helper Methods

        protected string GetParameterNotSetExceptionMessage(
            string parameterName)
        {
            return String.Format(Properties.Resources.AlignmentResultsParameterNotSet, parameterName);
        }

        #endregion Helper Methods
    }

    /// <summary>
    /// Parameters for DenseProcessingComponentResults.
    /// </summary>
    internal abstract class DenseProcessingComponentResultsParameters : ProcessingComponentResultsParameters
    {
        #region Properties

        internal Pose ResultsPose
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructor

        internal DenseProcessingComponentResultsParameters() : base()
        {
            this.ResultsPose = null;
        }

        internal DenseProcessingComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultsPose,
            VISION_ECR errorCode,
            string errorMessage) : base(sourceComponent, parentResults, errorCode, errorMessage)
        {
            Initialize(resultsPose);
        }

        internal DenseProcessingComponentResultsParameters(
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            long componentExecutionTimeUs,
            long processExecutionTimeUs,
            Pose resultsPose,
            VISION_ECR errorCode,
            string errorMessage) :
            base(
                sourceComponent,
                parentResults,
                componentExecutionTimeUs,
                processExecutionTimeUs,
                errorCode,
                errorMessage)
        {
            Initialize(resultsPose);
        }

        private void Initialize(Pose resultsPose)
        {
            this.ResultsPose = resultsPose;
        }

        #endregion Constructor

        #region Methods

        internal override void CheckAllParametersSet()
        {
            string paramaterName = null;

            base.CheckAllParametersSet();
            if (this.ResultsPose == null)
            {
                paramaterName = "ResultsPose";
            }

            if (!String.IsNullOrEmpty(paramaterName))
            {
                throw new ArgumentException(this.GetParameterNotSetExceptionMessage(paramaterName));
            }
        }

        #endregion Methods
    }

    #endregion Component Base Results Parameters

    #endregion Core

    #endregion Parameters Objects
    #endregion Component Results Parameters
}
