/*
 * Locates a trained pattern inside an area of interest of a source image by calling a native FFT
 * correlation routine, and publishes the found position as an X/Y offset from the area's center.
 * Execution needs exactly two inputs, the source image first and the training image second. The
 * area is mapped from work coordinates into source pixels with the inverse of the source bitmap's
 * transform, and the native result is mapped back with the forward transform. Invalid input or a
 * native error code still produces a result, with a zero pose and a Fail status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Threading;
using devDept.Geometry;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;
using PriraTor.EVRARIACommon.DLLImports;
using System.Linq;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    [Serializable]
    public class DetectorCorrelation : DetectorComponent, IAoiComponent
    {
        /// <summary>
        /// Area of interest in work coordinates; each constructor starts it with the helper's
        /// default region.
        /// </summary>
        private SpatialRegion2d _aoi;

        public DetectorCorrelation()
        {
            _aoi = AoiComponentHelper.CreateDefaultAoi(true);
        }

        public DetectorCorrelation(string name)
            : base(name)
        {
            _aoi = AoiComponentHelper.CreateDefaultAoi(true);
        }

        /// <summary>
        /// Only this constructor sets Tool itself; SetToolEnum assigns the same value.
        /// </summary>
        public DetectorCorrelation(string name, Guid guid)
            : base(name, guid)
        {
            Tool = AlignmentComponentTools.DetectorCorrelation;
            _aoi = AoiComponentHelper.CreateDefaultAoi(true);
        }

        [VariantProperty]
        [Editor(typeof(UIControls.Inputs.InputSelectorEditor), typeof(UITypeEditor))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "CorrelationDetectionTrainingImage")]
        [CategoryLocalizedML(typeof(Properties.Resources), "Inputs")]
        public string TrainingImage
        {
            get
            {
                // Shows the name of the second input, the one execution uses as the training
                // image; with fewer than two inputs it is an empty string, and the empty setter
                // discards assignments.
                return InputComponents.Count > 1 ? InputComponents[1].Name : "";
            }
            set { }
        }

        [VariantProperty]
        [TypeConverter(typeof(CommonDataConverter))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "DetectorWithAoiDisplayName")]
        [DescriptionLocalizedML(typeof(Properties.Resources), "DetectorWithAoiDescription")]
        public SpatialRegion2d Aoi
        {
            get { return _aoi; }
            set
            {
                if (_aoi != value)
                {
                    _aoi = value;
                }
            }
        }

        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            // Defaults published when detection cannot run: zero pose, no limits, identity
            // placement and no weighted degrees of freedom.
            Pose resultPose = new Pose(0, 0, 0, 0, 0, 0);
            Pose resultLimitPose = new Pose(0, 0, 0, 0, 0, 0);
            Transformation positionTranformation = new Transformation(1f);
            ResultWeights resultWeighting = new ResultWeights(AlignmentResultDegreesOfFreedom.None);

            double width = Aoi.Size.Width;
            double height = Aoi.Size.Height;
            // Degrees to radians, so an AngleRz of 90 becomes about 1.5708.
            double angleRz = Aoi.AngleRz * Math.PI / 180.0;

            // The effective center places the area in pixels and is reported as the AOI center;
            // the actual center is the origin of the found offset and of the placement transform.
            Point2d aoiCenterLocationEffective = new Point2d(Aoi.CenterLocation.EffectivePoint);
            Point2d aoiCenterLocationActual = new Point2d(Aoi.CenterLocation.Point);

            VISION_ECR ecr = VISION_ECR.VISION_OK;

            DetectorResult result = new DetectorResult();
            DetectorComponentDrawingResults drawingParameters = null;
            ScanPackHelper.Xform_3d_type traingingImageXform = BindableTransform.IDENTITY_TRANSFORM;

            // Exactly two inputs are required; a null list counts as zero, and any other count
            // fails as invalid input.
            if ((InputComponents?.Count ?? 0) == 2)
            {
                // Input 0 is the searched image and must carry ProcessingComponentResults2D, since
                // the cast result is dereferenced directly.
                BitmapInfo sourceBitmapInfo = (InputComponents[0].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
                if (sourceBitmapInfo.IsValid)
                {
                    byte[] sourceBitmapArray = sourceBitmapInfo.BitmapByteArray;
                    int sourceBitmapWidth = sourceBitmapInfo.Width;
                    int sourceBitmapHeight = sourceBitmapInfo.Height;
                    // The training image contributes only its bytes; its size and transform are
                    // not read here.
                    byte[] trainingBitmapArray = (InputComponents[1].ComponentResults as ProcessingComponentResults2D).BitmapInfo.BitmapByteArray;

                    Transformation sourceTransform = new Transformation();
                    sourceTransform = HelperMethods.Xform_3d_type_To_Transformation(sourceBitmapInfo.Transform);

                    // The source transform maps centered pixels to work coordinates, so its
                    // inverse takes the AOI from work space into pixels.
                    Transformation invTransform = new Transformation(sourceTransform.Matrix);
                    invTransform.Invert();

                    // Integer division: a 641 by 481 bitmap gives a center of (320, 240).
                    Point2d sourceBitmapCenter = new Point2d(sourceBitmapWidth / 2, sourceBitmapHeight / 2);

                    HelperMethods.GetEdgeControlPoints(aoiCenterLocationEffective, width, height, angleRz);
                    Point2d[] controlPoints = HelperMethods.GetEdgeControlPoints(aoiCenterLocationEffective, width, height, angleRz);

                    // Pixels per work unit, taken as the length of the inverse matrix's first row:
                    // a 30 degree rotation at 20 pixels per unit gives entries 17.32 and -10, and
                    // sqrt(300 + 100) = 20.
                    double scale = Math.Sqrt(invTransform.Matrix[0, 0] * invTransform.Matrix[0, 0] + invTransform.Matrix[0, 1] * invTransform.Matrix[0, 1]);
                    // Control point 0 is mapped as a position into centered pixels and then
                    // shifted to corner-origin pixels, point 1 is only scaled, and point 2 is
                    // mapped as a direction and renormalized because the inverse transform also
                    // scales.
                    controlPoints[0] = HelperMethods.TransformPoint(controlPoints[0], invTransform);
                    controlPoints[0] = HelperMethods.AddPoints(controlPoints[0], sourceBitmapCenter);
                    controlPoints[1] = HelperMethods.ScalePoint(controlPoints[1], scale);
                    controlPoints[2] = HelperMethods.UnitVector(HelperMethods.TransformVector(controlPoints[2], invTransform));

                    CORRELATION_CONTROL edgeControl = 0;
                    edgeControl |= CORRELATION_CONTROL.ROTATE_TOP_ALPHA;

                    CorrelationParameters parameters = new CorrelationParameters(
                            edgeControl,
                            controlPoints,
                            1.0f
                        );

                    // The native routine fills result by reference and returns the status code
                    // that decides whether a pose is computed.
                    ecr = (VISION_ECR)VisionDLLImports.det_correlation_FFT_standalone(
                        sourceBitmapWidth,
                        sourceBitmapHeight,
                        sourceBitmapArray,
                        trainingBitmapArray,
                        parameters,
                        ref result
                    );

                    bool pass = (ecr == VISION_ECR.VISION_OK);

                    if (pass)
                    {
                        // Pixel p1 is recentered, mapped to work space and taken relative to the
                        // actual AOI center: a 640 by 480 image, p1 (330, 250), 0.05 units per
                        // pixel with no rotation or offset, and center (0.2, 0.1) give (0.3, 0.4).
                        Point2d actualPoint = HelperMethods.AddPoints(
                                HelperMethods.TransformPoint(
                                    HelperMethods.ShiftPoint(new Point2d(result.p1.x, result.p1.y), HelperMethods.NegPoint(sourceBitmapCenter)),
                                    sourceTransform
                                ),
                                HelperMethods.NegPoint(aoiCenterLocationActual)
                            );
                        resultPose = new Pose(
                            actualPoint.X,
                            actualPoint.Y,
                            0,
                            0,
                            0,
                            0
                        );
                        // Disabled X or Y limits are passed as 0; the other axes get no limit.
                        resultLimitPose = new Pose(
                            ResultsLimits.XLimitEnabled ? ResultsLimits.XLimit : 0,
                            ResultsLimits.YLimitEnabled ? ResultsLimits.YLimit : 0,
                            0,
                            0,
                            0,
                            0
                        );
                        // Placement is a pure translation to the actual AOI center, because
                        // positionTranformation is still identity here.
                        Transformation aoiCenterRotation = new Transformation(1.0f);
                        aoiCenterRotation.Translation(aoiCenterLocationActual.X, aoiCenterLocationActual.Y, 0);
                        positionTranformation = aoiCenterRotation * positionTranformation;

                        // Only X and Y position are weighted; Z and the rotations keep the weights
                        // they were constructed with.
                        resultWeighting.UpdatePositionWeight(1.0f, 1.0f, 0.0f);

                        // CheckLimits receives ecr by reference, and the final Pass/Fail below is
                        // read from ecr, so pass itself only feeds the drawing.
                        pass = HelperMethods.CheckLimits(resultPose, resultLimitPose, result.metric, MetricPassThreshold, ref ecr);
                    }

                    Point2d[] aoiCornersPix = HelperMethods.GetAoiCornersPix(
                            sourceBitmapCenter,
                            aoiCenterLocationEffective,
                            width, height, angleRz,
                            invTransform
                        );

                    // Drawing data is built whenever the source bitmap is valid, even after a
                    // native error, so the searched region can still be shown.
                    drawingParameters = new DetectorComponentDrawingResults
                    {
                        Pass = pass,
                        DetectorResult = result,
                        AOICornersPix = aoiCornersPix,
                        BitmapObject = sourceBitmapInfo,
                        PointVsEdge = true,
                        Pix2WorkXform = sourceTransform
                    };

                    // The reported image transform is the source bitmap's; it stays identity when
                    // no valid source was read.
                    traingingImageXform = sourceBitmapInfo.Transform;
                }
                else
                {
                    ecr = VISION_ECR.VISION_INVALID_INPUT;
                }
            }
            else
            {
                ecr = VISION_ECR.VISION_INVALID_INPUT;
            }

            // Reached on every path that does not throw, so downstream components get a result
            // with defaults instead of none; inputResults must be non-null for ToList.
            DetectorComponentResults2DParameters componentResult = new DetectorComponentResults2DParameters(
                        this,
                        inputResults.ToList(),
                        resultPose,
                        MetricPassThreshold,
                        result.metric,
                        ecr == VISION_ECR.VISION_OK ? DetectorResultEnum.Pass : DetectorResultEnum.Fail,
                        positionTranformation,
                        resultWeighting,
                        aoiCenterLocationEffective,
                        new SizeF((float)width, (float)height),
                        drawingParameters,
                        traingingImageXform,
                        ecr,
                        null
                    );
            ComponentResults = new DetectorComponentResults2D(componentResult, traingingImageXform);
        }
        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorCorrelation;
        }
    }
}
