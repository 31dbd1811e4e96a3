using Cognex.VisionPro;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Factory;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.HelperClasses.ReferenceOffset;
using PriraTor.AlignmentObjects.TypeEditors;
using PriraTor.AlignmentObjects.UITypeEditors;
using PriraTor.Properties;
using ScanPackHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using static PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure.CognexLicenseHelper;
using static PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math.CognexMathCalculations;
using static ScanPackHelper.ScanPackLib;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    /// <summary>
    /// Class that represents a Cognex tool that detects some entity in an image and reports its location.
    /// </summary>
    /// <typeparam name="TToolset">
    /// The toolset that hosts the driver of the Cognex tool.
    /// </typeparam>
    /// <typeparam name="TDriver">
    /// The driver that manages the state and execution of the Cognex tool.
    /// </typeparam>
    /// <typeparam name="TCogTool">
    /// The Cognex tool that provides the actual image processing.
    /// </typeparam>
    /// <typeparam name="TCogResult">
    /// The type of the single verified result that is returned by the tool.
    /// </typeparam>
    /// <typeparam name="TResultParams">
    /// The type of the parameters object that are needed to construct a result for this component.
    /// </typeparam>
    /// <typeparam name="TResultObject">
    /// The type of the object that holds the results of this component.
    /// </typeparam>
    [Serializable]
    public abstract class DetectorCognex<TToolset, TDriver, TCogTool, TCogResult, TResultParams, TResultObject> :
        DetectorComponent, IDeserializationCallback, ICognexDetector where TCogTool : CogToolBase
                                              where TCogResult : CogObjectBase
                                              where TResultParams : DetectorCognexComponentResultsParameters<TCogResult>
                                              where TResultObject : DetectorCognexComponentResults<TCogResult>
                                              where TToolset : CognexFixturedToolset<TDriver>, ICognexSerializable
                                              where TDriver : CognexVisionProDriver, ICognexDetectorDriver<TCogResult>, ICognexSerializable
    {
        /// <summary>
        /// Class that manages the reference offset.
        /// </summary>
        protected ReferenceOffsetWrapper _referenceOffsetWrapper;
        /// <summary>
        /// Handle to the toolset.
        /// </summary>
        [NonSerialized]
        protected TToolset _cogToolset;
        /// <summary>
        /// Tracks whether the tool's scoring has been calibrated from the master image.
        /// </summary>
        private bool _scoringCalibratedFromMasterImage;
        /// <summary>
        /// This property indicates if the m_offsetResult object is a displacement or an offset.  For some Cognex tools,
        /// the intention is not to see how far off from the expected location the best result is.  Sometimes the intention
        /// is to calculate a displacement from the result location to somewhere else.  In this case, use a specially designed
        /// transform to calculate offset.
        /// </summary>
        protected internal abstract bool OffsetIsDisplacement { get; }
        /// <summary>
        /// This property indicates if rotation can be used in this tool.  For example, BlobAnalysis is only
        /// capable of determining angle OF a blob, not the center location.
        /// </summary>
        protected internal abstract bool RotationAllowed { get; }
        /// <summary>
        /// Serialized byte section used for maintaining the tool state when restarting application
        /// </summary>
        protected byte[] _cognexDriverSerialization;
        /// <summary>
        /// Serialized xform used for maintaining the expected location when restarting application
        /// </summary>
        protected Xform_3d_type _cognexExpectedLocationSerialized;

        /// <summary>
        /// Gets the rotation weight of the result.
        /// </summary>
        /// <param name="cogBestResult">The best Cognex result.</param>
        /// <returns>The rotation weight.</returns>
        protected abstract Point_3d_type GetRotationWeight(TCogResult cogBestResult);

        /// <summary>
        /// Gets the position weight of the result.
        /// </summary>
        /// <returns>The position weight.</returns>
        protected abstract Point_3d_type GetPositionWeight();

        /// <summary>
        /// Creates the parameters object needed to construct the result of this component.
        /// </summary>
        /// <param name="sourceComponent">The component producing the result.</param>
        /// <param name="parentResults">The results of the input components.</param>
        /// <param name="resultPose">The result pose.</param>
        /// <param name="passMetricThreshold">The metric threshold for this tool.</param>
        /// <param name="calculatedMetric">The calculated metric reported from Cognex.</param>
        /// <param name="detectorResults">The detection condition.</param>
        /// <param name="detectorOrientation">The detector orientation.</param>
        /// <param name="resultWeight">Result translation and rotation weights.</param>
        /// <param name="cognexResults">The Cognex result.</param>
        /// <param name="inputImage">The input image.</param>
        /// <param name="pxToMmXform">The pixel to mm transform.</param>
        /// <param name="errorMessage">An error message.</param>
        /// <returns>The parameters object.</returns>
        protected abstract TResultParams CreateResultParameters(AlignmentComponent sourceComponent, IReadOnlyList<AlignmentComponentResultsBase> parentResults, Pose resultPose, double passMetricThreshold, double calculatedMetric, DetectorResultEnum detectorResults, devDept.Geometry.Transformation detectorOrientation, ResultWeights resultWeight, TCogResult cognexResults, ICogImage inputImage, Xform_3d_type pxToMmXform, string errorMessage);

        /// <summary>
        /// Creates the result object from the parameters object.
        /// </summary>
        /// <param name="resultParams">The parameters object.</param>
        /// <returns>The result object.</returns>
        protected abstract TResultObject CreateResultObject(TResultParams resultParams);

        /// <summary> The deserialization error. </summary>
        public string DeserializationError { get { ThrowIfDisposed(); return _cogToolset?.DeserializationError ?? string.Empty; } }
        /// <summary> True to this object is valid. </summary>
        public bool IsValid { get { ThrowIfDisposed(); return _cogToolset?.IsValid ?? false; } }
        /// <summary> Gets or sets the reference offset wrapper. </summary>
        /// <value> The reference offset wrapper. </value>
        [TypeConverter(typeof(TransformsConverter))]
        [DisplayNameLocalizedML(typeof(Resources), "ReferenceOffsetDisplayName")]
        [DescriptionLocalizedML(typeof(Resources), "ReferenceOffsetDescription")]
        [VariantProperty]
        public ReferenceOffsetWrapper ReferenceOffsetWrapper
        {
            get { ThrowIfDisposed(); return _referenceOffsetWrapper; }
            set { ThrowIfDisposed(); _referenceOffsetWrapper = value; }
        }

        /// <summary> Property to get and set the passing threshold. </summary>
        [VariantProperty]
        public override double MetricPassThreshold
        {
            get => base.MetricPassThreshold;
            set
            {
                base.MetricPassThreshold = value;
                SyncPassThresholdToCognex();
            }
        }
        /// <summary> Gets the Cognex toolset. </summary>
        /// <value> The Cognex toolset. </value>
        internal TToolset CognexToolset
        {
            get { ThrowIfDisposed(); return _cogToolset; }
            set { ThrowIfDisposed(); _cogToolset = value; }
        }

        /// <summary> Gets or sets the wrapper for Cognex Fixtured Toolset. </summary>
        /// <value> Allows Conversions in the type editor. </value>
        [VariantProperty]
        [Editor(typeof(CognexToolTypeEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(CognexTypeConverter))]
        [DisplayNameLocalizedML(typeof(Resources), "CognexToolsetDisplayName")]
        [DescriptionLocalizedML(typeof(Resources), "CognexToolsetDescription")]
        [CategoryLocalizedML(typeof(Resources), "CategoryPatternConfiguration")]
        public CognexToolsetWrapper CognexToolsetWrapper
        {
            get { ThrowIfDisposed(); return new CognexToolsetWrapper() { CognexToolset = _cogToolset }; }
            set { ThrowIfDisposed(); _cogToolset = (TToolset)value?.CognexToolset; }
        }
        /// <summary>
        /// Construct an instance of the passed in type with a default name.
        /// </summary>
        public DetectorCognex()
        {
            Initialize();
        }
        /// <summary>
        /// Construct an instance of the passed in type.
        /// </summary>
        /// <param name="name">The name for this component, ignored if null or Whitespace.</param>
        public DetectorCognex(string name) : base(name)
        {
            Initialize();
        }
        /// <summary>
        /// Construct an instance of the passed in type.
        /// </summary>
        /// <param name="name">The name for this component, ignored if null or Whitespace.</param>
        /// <param name="guid">The GUID for the component.</param>
        public DetectorCognex(string name, Guid guid) : base(name, guid)
        {
            Initialize();
        }
        /// <summary>
        /// Initialize members of this class.
        /// </summary>
        protected virtual void Initialize()
        {
            if (_referenceOffsetWrapper == null)
            {
                _referenceOffsetWrapper = new ReferenceOffsetWrapper();
            }

            // The sensor category MUST be image
            SensorCategory = SensorCategories.Image;
            SyncPassThresholdToCognex();
        }

        /// <summary>
        /// Called after a UI value change. Re-calibrates the tool against the current master image
        /// and re-saves the driver serialization. Subclasses may extend the post-edit refresh path.
        /// </summary>
        public virtual void AfterUiEdit()
        {
            UpdateToolFromMasterImage();
            UpdateToolSerialization();
        }

        /// <summary>
        /// Prepares the tool for editing with the given master image.
        /// </summary>
        /// <param name="inputBitmapInfo">The input bitmap information that has the master image to set to the tool.</param>
        /// <param name="errorMessage">If the method returns false, this will contain the reason for the failure.</param>
        /// <returns>True if the tool is successfully prepared.</returns>
        /// <exception cref="ArgumentNullException">Null input.</exception>
        public bool TryPrepareForEditing(BitmapInfo inputBitmapInfo, out string errorMessage)
        {
            ThrowIfDisposed();
            if (inputBitmapInfo == null)
            {
                throw new ArgumentNullException(nameof(inputBitmapInfo));
            }

            errorMessage = null;

            // Reference offset must resolve before master-image setup; otherwise the tool cannot be trained in the intended coordinate frame.
            if (!TryConfigureReferenceOffset(CancellationToken.None))
            {
                errorMessage = string.Format(Resources.BindableTransformNotAvailable, _referenceOffsetWrapper.ReferenceOffset.ToString());
                return false;
            }

            _cogToolset.PrepareForEditing(inputBitmapInfo);
            return true;
        }

        /// <summary>
        /// Configures the Cognex toolset to apply the reference offset transform, if enabled.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>True if the reference offset was successfully configured; false if it is enabled but not ready.</returns>
        private bool TryConfigureReferenceOffset(CancellationToken cancellationToken)
        {
            if (!_referenceOffsetWrapper.UseReferenceOffset)
            {
                _cogToolset.UseReferenceOffset = false;
                return true;
            }

            if (!Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[_referenceOffsetWrapper.ReferenceOffset]
                .TryWaitAndGetValue(out Xform_3d_type referenceOffset, -1, cancellationToken))
            {
                return false;
            }

            _cogToolset.UseReferenceOffset = true;
            _cogToolset.SetReferenceOffsetTransform(referenceOffset);
            return true;
        }

        /// <summary>
        /// Updates the internal Cognex tool state based on the current master image and parameters.
        /// </summary>
        private void UpdateToolFromMasterImage()
        {
            // Use method overload with 2nd parameter true to clear before updating and re-add expected location.
            if (Tool == AlignmentComponentTools.DetectorCognexPatMax)
            {
                _cogToolset.CogDriver.SetExpectedLocation(null, false);
                UpdateExpectedLocationSerialization();
                return;
            }

            if (InputComponents == null || InputComponents.Count == 0 || InputComponents[0] is not SensorComponent inputSensor)
            {
                _cogToolset.CogDriver.SetExpectedLocation(null, true);
                UpdateExpectedLocationSerialization();
                return;
            }

            if (inputSensor.MasterImage == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    Resources.MissingMasterImage,
                    Resources.MissingMasterImageTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                Point3d effectivePoint = new Point3d();
                if (inputSensor is ICameraSensor cameraSensor)
                {
                    effectivePoint = cameraSensor.Location3d.EffectivePoint;
                }

                CogTransform2DLinear searchRegionCenter = _cogToolset.CogDriver.GetSearchRegionCenter(effectivePoint);
                _cogToolset.CogDriver.SetExpectedLocation(searchRegionCenter, true);
                UpdateExpectedLocationSerialization();
                return;
            }

            TCogResult startupResult = default;
            bool runSuccess = false;
            for (int runAttempt = 0; runAttempt < 2; runAttempt++)
            {
                startupResult = RunToolWithMasterImage(inputSensor);
                runSuccess = startupResult != null && _cogToolset.CogDriver.GetScore(startupResult) >= MetricPassThreshold;

                bool canTryEqualityCalibration = Tool != AlignmentComponentTools.DetectorCognexBlob
                    && startupResult != null
                    && (!_scoringCalibratedFromMasterImage || runSuccess);

                if (!canTryEqualityCalibration)
                {
                    break;
                }

                // Calibrate the scoring from the master image result, then run the tool again.
                if (_cogToolset.CogDriver is not CognexVisionProDetectorDriver<TCogResult> detectorDriver)
                {
                    break;
                }

                detectorDriver.UpdateScoringFromResult(startupResult);
                _scoringCalibratedFromMasterImage = true;
            }

            CogTransform2DLinear expectedLocation = null;
            if (runSuccess && startupResult != null)
            {
                expectedLocation = _cogToolset.CogDriver.GetResultLocation(startupResult);
            }
            _cogToolset.CogDriver.SetExpectedLocation(expectedLocation, true);
            UpdateExpectedLocationSerialization();
        }

        /// <summary>
        /// Convenience method to safely run the cognex tool on the master image.
        /// </summary>
        /// <param name="inputSensor">The input sensor component.</param>
        /// <returns>The result it the tool runs, or null if it fails.</returns>
        private TCogResult RunToolWithMasterImage(SensorComponent inputSensor)
        {
            TCogResult result = default;
            try
            {
                _cogToolset.SetInputImage(CognexImageInput.FromBitmapInfo(inputSensor.MasterImage));
                if (!_cogToolset.Run())
                {
                    return result;
                }

                result = _cogToolset.CogDriver.GetBestResult();
            }
            finally
            {
                if (inputSensor.ComponentResults != null)
                {
                    ProcessingComponentResults2D inputSensorResult = (ProcessingComponentResults2D)inputSensor.ComponentResults;
                    _cogToolset.SetInputImage(CognexImageInput.FromBitmapInfo(inputSensorResult.BitmapInfo));
                }
                else
                {
                    _cogToolset.ClearInputImage();
                }
            }

            return result;
        }

        /// <summary>
        /// Updates the serialization of the tool.
        /// </summary>
        protected void UpdateToolSerialization()
        {
            if (_cogToolset is ICognexSerializable serializable)
            {
                _cognexDriverSerialization = serializable.GetSerialization();
            }
        }

        /// <summary>
        /// Helper method to extract the values of the expected location. This saves the location to a class variable,
        /// which is used to reconstitute the expected location after deserialization.
        /// </summary>
        protected void UpdateExpectedLocationSerialization()
        {
            if (_cogToolset?.CogDriver != null)
            {
                if (_cogToolset.CogDriver.GetExpectedLocation(BindableTransform.IDENTITY_TRANSFORM) != null)
                {
                    CogTransform2DLinear expectedLocation = _cogToolset.CogDriver.GetExpectedLocation(BindableTransform.IDENTITY_TRANSFORM);
                    _cognexExpectedLocationSerialized = CognexMathConverter.CogTransformToXform3d(expectedLocation);
                }
                else
                {
                    _cognexExpectedLocationSerialized = default;
                }
            }
        }
        /// <summary>
        /// Variant-specific primary execution tasks. Constructs the result object.
        /// </summary>
        /// <param name="inputResults">A read only list containing result objects of the input Components.</param>
        /// <param name="cancellationToken">A cancellation token used to cancel processing.</param>
        /// <returns>No value is returned.</returns>
        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            // Only have to run the component if there is at least one input results. Tolerate
            // the negative case for safety, but the positive case is required to do any real
            // checking.
            bool transformInvalid = false;
            if (inputResults != null && inputResults.Count > 0)
            {
                // Check if the runtime has a valid license.
                if (CognexLicenseHelper.FullyLicensed() && IsValid)
                {
                    // Push the current pass threshold to the tool.
                    SyncPassThresholdToCognex();

                    if (CanExecute())
                    {
                        // Apply the image to the tool for the input results.
                        ProcessingComponentResults2D inputSensorResult = (ProcessingComponentResults2D)inputResults[0];
                        _cogToolset.SetInputImage(CognexImageInput.FromBitmapInfo(inputSensorResult.BitmapInfo));
                        transformInvalid = !TryConfigureReferenceOffset(cancellationToken);
                        if (!transformInvalid)
                        {
                            _cogToolset.Run();
                        }
                    }
                }
            }
            else
            {
                // Make sure that we clear the input image from cognex to clean up the memory.
                _cogToolset.ClearInputImage();
                _cogToolset.Run();
            }

            // Get the results from the tool.
            DetectorComponentResults results = BuildResultsObj(inputResults, transformInvalid);

            // Set the results to the public property.
            ComponentResults = results;
        }

        /// <summary>
        /// Generate the specific results object from the cognex results.
        /// </summary>
        /// <param name="inputResults">The results from the components input that feed information into this component.</param>
        /// <param name="transformInvalid">If true, the reference offset transform is not available and the result fails.</param>
        /// <returns>A detector results object.</returns>
        private DetectorComponentResults BuildResultsObj(IReadOnlyList<AlignmentComponentResultsBase> inputResults, bool transformInvalid = false)
        {
            TCogResult bestResult = default;
            Pose offsetResult = null;
            CogTransform2DLinear expectedLocation = null;
            ICogImage inputImage = null;
            double bestScore = double.NaN;

            bool resultInfoSuccess = false;
            if (IsValid)
            {
                // Attempt to get the result if information passed in.
                AlignmentComponentResultsBase input = null;
                if (inputResults != null && inputResults.Count > 0)
                {
                    input = inputResults[0];
                }

                resultInfoSuccess = GetResultInformation(input, out bestResult, out bestScore, out offsetResult, out expectedLocation, out inputImage);

                if (offsetResult != null)
                {
                    if (!TryApplyReferenceOffsetToResultPose(offsetResult, out Pose transformedOffsetResult))
                    {
                        resultInfoSuccess = false;
                        offsetResult = null;
                    }
                    else
                    {
                        offsetResult = transformedOffsetResult;
                    }
                }
            }

            // Provide an offset result whether the pattern found or not.
            if (offsetResult == null)
            {
                offsetResult = new Pose();
            }

            // Get the pixel to mm transform.
            Xform_3d_type pxToMmXform = BindableTransform.IDENTITY_TRANSFORM;
            if (inputResults != null && inputResults.Count > 0)
            {
                pxToMmXform = ((ProcessingComponentResults2D)inputResults[0]).BitmapInfo.Transform;
            }

            // Set up the result detection condition.
            DetectorResultEnum detectorResultEnum = DetectorResultEnum.Fail;
            if (resultInfoSuccess && bestResult != null)
            {
                detectorResultEnum = bestScore >= MetricPassThreshold ? DetectorResultEnum.Pass : DetectorResultEnum.Fail;
            }

            if (!CognexMathConverter.TryCogTransformToDevDeptTransformation(expectedLocation, out devDept.Geometry.Transformation bindableLocation))
            {
                bindableLocation = HelperMethods.Xform_3d_type_To_Transformation(BindableTransform.IDENTITY_TRANSFORM);
            }

            // Build up the translation and rotation weights.
            Point_3d_type positionWeight = GetPositionWeight();
            Point_3d_type rotationWeight = GetRotationWeight(bestResult);
            ResultWeights resultWeight = new ResultWeights(positionWeight, rotationWeight);

            // Now set the error message if it should exist.
            string errorMessage = null;
            if (!FullyLicensed(out string licenseError))
            {
                errorMessage = licenseError;
                detectorResultEnum = DetectorResultEnum.Fail;
            }
            else if (!IsValid)
            {
                errorMessage = DeserializationError;
                detectorResultEnum = DetectorResultEnum.Fail;
            }
            else if (transformInvalid)
            {
                errorMessage = string.Format(Resources.BindableTransformNotAvailable, _referenceOffsetWrapper.ReferenceOffset.ToString());
                detectorResultEnum = DetectorResultEnum.Fail;
            }
            else if (!UpdateResultError(ref errorMessage))
            {
                detectorResultEnum = DetectorResultEnum.Fail;
            }

            // Build the results object.
            return ConstructResultObject(
                inputResults,
                offsetResult,
                MetricPassThreshold,
                bestScore,
                detectorResultEnum,
                bindableLocation,
                resultWeight,
                bestResult,
                inputImage,
                pxToMmXform,
                errorMessage);
        }

        /// <summary>
        /// Transform a result pose from local tool coordinates into the configured reference-offset frame.
        /// </summary>
        /// <param name="localResultPose">The pose produced by this detector relative to the current working area.</param>
        /// <param name="result">The transformed pose in the configured reference-offset frame.</param>
        /// <returns>
        /// True when the pose is available or reference offset is disabled; false when reference offset is enabled
        /// but the configured transform is not currently valid.
        /// </returns>
        private bool TryApplyReferenceOffsetToResultPose(Pose localResultPose, out Pose result)
        {
            ThrowIfDisposed();

            if (!_referenceOffsetWrapper.UseReferenceOffset)
            {
                result = localResultPose;
                return true;
            }

            if (!Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[_referenceOffsetWrapper.ReferenceOffset]
                .TryWaitAndGetValue(out Xform_3d_type referenceOffset, -1, default))
            {
                result = null;
                return false;
            }

            Xform_3d_type localToolCenterToResultTransform = HelperMethods.CalculateTransform(localResultPose);
            Xform_3d_type networkConnectionToResultTransform = BindableTransform.IDENTITY_TRANSFORM;
            spk_mult_xform(ref referenceOffset, ref localToolCenterToResultTransform, ref networkConnectionToResultTransform);

            result = HelperMethods.CalculatePose(networkConnectionToResultTransform);
            return true;
        }

        /// <summary>
        /// Extracts values out of the toolset driver and computes data to assist with getting result information.
        /// </summary>
        /// <param name="inputResult">The input data.</param>
        /// <param name="bestResult">The best result.</param>
        /// <param name="bestScore">The bestScore.</param>
        /// <param name="offsetResult">The offset result.</param>
        /// <param name="expectedLocation">The expected location.</param>
        /// <param name="inputImage">The input image.</param>
        /// <returns>A boolean indicating whether result information could be extracted.</returns>
        /// <exception cref="InvalidOperationException">Driver null value error.</exception>
        internal bool GetResultInformation(AlignmentComponentResultsBase inputResult, out TCogResult bestResult, out double bestScore, out Pose offsetResult, out CogTransform2DLinear expectedLocation, out ICogImage inputImage)
        {
            ThrowIfDisposed();

            offsetResult = null;
            bestResult = default;
            bestScore = CognexVisionProDriver.DefaultScore;

            if (_cogToolset?.CogDriver is not ICognexDetectorDriver<TCogResult> cogDriver)
            {
                throw new InvalidOperationException("Could not get value for cogDriver");
            }

            Xform_3d_type inputTransform = BindableTransform.IDENTITY_TRANSFORM;
            if (inputResult != null && inputResult is ProcessingComponentResults2D processingResult &&
                processingResult != null && processingResult.BitmapInfo != null)
            {
                inputTransform = processingResult.BitmapInfo.Transform;
            }

            // Obtain the expected location and the input image, which are needed for multiple calculations below
            expectedLocation = cogDriver.GetExpectedLocation(inputTransform);
            inputImage = cogDriver.GetInputImage();

            bestResult = cogDriver.GetBestResult();
            if (bestResult == null)
            {
                // No detection - return false by default.
                return false;
            }

            // Track the score and get the best result Location.
            bestScore = cogDriver.GetScore(bestResult);

            // If there is a valid result, calculate result information.
            CogTransform2DLinear bestResultLocation = cogDriver.GetResultLocation(bestResult);
            if (bestResultLocation == null || expectedLocation == null)
            {
                return false;
            }

            offsetResult = CalculateOffset(bestResultLocation,
                                                                   expectedLocation,
                                                                   RotationAllowed,
                                                                   !OffsetIsDisplacement);

            // Normalize raw line angle into (-90, 90].
            if (RotationAllowed && OffsetIsDisplacement)
            {
                offsetResult.RZ = NormalizeLineAngleDegrees(offsetResult.RZ);
            }

            // Convert the offset to a displacement if required.
            if (OffsetIsDisplacement)
            {
                Point2d ocsUnitVector = cogDriver.GetUnitVector(inputTransform);

                offsetResult = ConvertOffsetToDisplacement(offsetResult, ocsUnitVector);

                expectedLocation = new CogTransform2DLinear
                {
                    TranslationX = expectedLocation.TranslationX,
                    TranslationY = expectedLocation.TranslationY,
                    Rotation = bestResultLocation.Rotation
                };
            }

            return true;
        }

        /// <summary>
        /// Constructs a variant-specific result object.
        /// </summary>
        /// <param name="inputResults">The results from the components input that feed information into this component.</param>
        /// <param name="offsetResult">The offset result.</param>
        /// <param name="metricPassThreshold">The metric threshold for this tool.</param>
        /// <param name="calculatedMetric">The calculated metric reported from Cognex.</param>
        /// <param name="detectorResultEnum">The enum indicating the detection condition.</param>
        /// <param name="cogPatternTransformationDevDept">The cognex pattern transform.</param>
        /// <param name="resultWeight">Result translation and rotation weights.</param>
        /// <param name="cogBestResult">The cognex model result that has been validated.</param>
        /// <param name="cogInputImage">The input image.</param>
        /// <param name="pxToMmXform">The pixel to mm transform.</param>
        /// <param name="errorMessage">An error message.</param>
        /// <returns>A detector results specific to the component used.</returns>
        private DetectorComponentResults ConstructResultObject(IReadOnlyList<AlignmentComponentResultsBase> inputResults, Pose offsetResult, double metricPassThreshold, double calculatedMetric, DetectorResultEnum detectorResultEnum, devDept.Geometry.Transformation cogPatternTransformationDevDept, ResultWeights resultWeight, object cogBestResult, ICogImage cogInputImage, Xform_3d_type pxToMmXform, string errorMessage)
        {
            TResultParams resultParams = CreateResultParameters(
                                        this,
                                        inputResults,
                                        offsetResult,
                                        metricPassThreshold,
                                        calculatedMetric,
                                        detectorResultEnum,
                                        cogPatternTransformationDevDept,
                                        resultWeight,
                                        (TCogResult)cogBestResult,
                                        cogInputImage,
                                        pxToMmXform,
                                        errorMessage);
            return CreateResultObject(resultParams);
        }

        /// <summary>
        /// Method for optional result evaluation. Succeeds by default.
        /// </summary>
        /// <param name="errorMessage">Error message if fail.</param>
        /// <returns>True on success, false on failure.</returns>
        protected virtual bool UpdateResultError(ref string errorMessage)
        {
            return true;
        }

        /// <summary>
        /// Determines if the Cognex tool can execute with the given parameters.
        /// </summary>
        /// <returns>True if the tool can execute; otherwise, false.</returns>
        protected virtual bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Gets the Reference Offset int to populate a serialization tag during persistence.
        /// </summary>
        /// <param name="referenceOffsetIndex">An int out parameter getting passed the enum.</param>
        /// <returns>True if the offset is used for the current tool.</returns>
        internal override bool TryGetReferenceOffsetIndex(out int referenceOffsetIndex)
        {
            referenceOffsetIndex = _referenceOffsetWrapper.ReferenceOffset;
            return _referenceOffsetWrapper.UseReferenceOffset;
        }

        /// <summary>
        /// Normalizes a line angle into the half-open interval (-90, 90].
        /// </summary>
        /// <param name="angleDegrees">The raw line angle in degrees.</param>
        /// <returns>The line angle normalized into (-90, 90].</returns>
        private static double NormalizeLineAngleDegrees(double angleDegrees)
        {
            // Reduce into (-180, 180) via fmod, then wrap to (-90, 90].
            // A line and its 180° opposite represent the same physical line.
            double normalized = angleDegrees % 180.0;
            if (normalized > 90.0)
            {
                normalized -= 180.0;
            }
            else if (normalized <= -90.0)
            {
                normalized += 180.0;
            }

            return normalized;
        }

        /// <summary>
        /// Notifies the Cognex tool whose score criterion threshold should update when the passing threshold changes in case of editing.
        /// </summary>
        private void SyncPassThresholdToCognex()
        {
            if (this is ICognexPassThresholdSync sync)
            {
                sync.SyncPassThresholdToCognex();
            }
        }

        /// <summary>
        /// Checks if the Reference offset at component level is ready.
        /// </summary>
        /// <returns>True if the reference offset is not used or is no longer initializing.</returns>
        protected override bool IsReferenceOffsetReady()
        {
            return (!this.ReferenceOffsetWrapper.UseReferenceOffset ||
                    (Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[this.ReferenceOffsetWrapper.ReferenceOffset].State != TransformStates.Uninitialized));
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        protected override void Dispose(bool disposing)
        {
            PerformDispose(disposing,
                () =>
                {
                    this.DisposeAndNull(ref _cogToolset);
                },
                () =>
                {
                    base.Dispose(disposing);
                },
                null);
        }

        /// <summary>
        /// Handles Component deserialization to instantiate the cognex tool.
        /// </summary>
        /// <param name="sender">Sender.</param>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            Initialize();

            // Cognex library objects need to be regenerated
            // Reconstitute the cognex driver serialization.
            bool success = true;
            if (_cognexDriverSerialization != null)
            {
                _cogToolset = CognexToolsetFactory.Create<TToolset>();
                success = _cogToolset.TryDeserialize(_cognexDriverSerialization);
            }

            // Reconstitute the expected location
            if (success)
            {
                if (_cogToolset?.CogDriver != null)
                {
                    // Reconstitute the expected location point if it had one
                    if (_cognexExpectedLocationSerialized.Dx != 0.0
                        || _cognexExpectedLocationSerialized.Dy != 0.0
                        || _cognexExpectedLocationSerialized.Dz != 0.0
                        || _cognexExpectedLocationSerialized.Xx != 0.0)
                    {
                        CogTransform2DLinear cogTransform2DLinear = CognexMathConverter.Xform3dToCogTransform(_cognexExpectedLocationSerialized);
                        _cogToolset.CogDriver.SetExpectedLocation(cogTransform2DLinear, false);
                    }
                }
            }
        }
    }
}
