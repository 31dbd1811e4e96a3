/*
 * Measures a seam, a line found by a native routine inside an area of interest of a single source
 * image, and reports its offset along the area's control direction and its angle error. The area
 * goes from work coordinates into source pixels through the inverse of the bitmap's transform, the
 * two returned seam points come back through the forward transform, and limits then judge the
 * pose. Missing or invalid input and native errors still produce a result, with a zero pose and a
 * Fail status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using devDept.Geometry;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.CognexDrivers;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;
using PriraTor.EVRARIACommon.DLLImports;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    [Serializable]
    public class DetectorSeam : DetectorComponent, IAoiComponent
    {
        /// <summary>
        /// Area of interest in work coordinates; each constructor starts it with the helper's
        /// default region.
        /// </summary>
        private SpatialRegion2d _aoi;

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

        public DetectorSeam()
        {
            _aoi = AoiComponentHelper.CreateDefaultAoi(true);
        }

        public DetectorSeam(string name)
            : base(name)
        {
            _aoi = AoiComponentHelper.CreateDefaultAoi(true);
        }

        /// <summary>
        /// Only this constructor assigns Tool directly; SetToolEnum sets the same value.
        /// </summary>
        public DetectorSeam(string name, Guid guid)
            : base(name, guid)
        {
            Tool = AlignmentComponentTools.DetectorSeam;
            _aoi = AoiComponentHelper.CreateDefaultAoi(true);
        }

        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            Pose resultPose = new Pose(0, 0, 0, 0, 0, 0);
            Pose resultLimitPose = new Pose(0, 0, 0, 0, 0, 0);
            Transformation positionTranformation = new Transformation(1f);
            ResultWeights resultWeighting = new ResultWeights(AlignmentResultDegreesOfFreedom.None);

            double width = Aoi.Size.Width;
            double height = Aoi.Size.Height;
            // Degrees to radians, so 45 becomes about 0.7854.
            double angleRz = Aoi.AngleRz * Math.PI / 180.0;

            // The effective center places the area in pixels; the actual center is the origin for
            // the reported offset and the placement transform.
            Point2d aoiCenterLocationEffective = new Point2d(Aoi.CenterLocation.EffectivePoint);
            Point2d aoiCenterLocationActual = new Point2d(Aoi.CenterLocation.Point);

            VISION_ECR ecr = VISION_ECR.VISION_OK;

            DetectorResult result = new DetectorResult();
            ScanPackHelper.Xform_3d_type traingingImageXform = BindableTransform.IDENTITY_TRANSFORM;
            DetectorComponentDrawingResults drawingParameters = null;

            // A null or empty input list marks the input invalid and skips detection.
            if ((InputComponents?.Count ?? 0) <= 0)
            {
                ecr = VISION_ECR.VISION_INVALID_INPUT;
            }
            if ((InputComponents?.Count ?? 0) == 1)
            {
                // The single input must carry ProcessingComponentResults2D, since the cast result
                // is dereferenced directly.
                BitmapInfo sourceBitmapInfo = (InputComponents[0].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
                if (sourceBitmapInfo.IsValid)
                {
                    byte[] sourceBitmapArray = sourceBitmapInfo.BitmapByteArray;
                    int sourceBitmapWidth = sourceBitmapInfo.Width;
                    int sourceBitmapHeight = sourceBitmapInfo.Height;

                    Transformation sourceTransform = new Transformation();
                    sourceTransform = HelperMethods.Xform_3d_type_To_Transformation(sourceBitmapInfo.Transform);

                    Transformation invTransform = new Transformation(sourceTransform.Matrix);
                    invTransform.Invert();

                    // Integer division, so odd sizes round down: 1281 by 1025 gives (640, 512).
                    Point2d sourceBitmapCenter = new Point2d(sourceBitmapWidth / 2, sourceBitmapHeight / 2);

                    // Two copies of the same control points: the unscaled one keeps direction 2 in
                    // work coordinates for measuring the offset, and the other is converted to
                    // pixels for the native call.
                    Point2d[] controlPoints = HelperMethods.GetEdgeControlPoints(aoiCenterLocationEffective, width, height, angleRz);
                    Point2d[] controlPointsScaled = HelperMethods.GetEdgeControlPoints(aoiCenterLocationEffective, width, height, angleRz);

                    // The length of the inverse matrix's first row gives pixels per work unit; a
                    // row of (16, 12) yields 20.
                    double scale = Math.Sqrt(invTransform.Matrix[0, 0] * invTransform.Matrix[0, 0] + invTransform.Matrix[0, 1] * invTransform.Matrix[0, 1]);
                    // Point 0 becomes a corner-origin pixel position, point 1 is only scaled, and
                    // point 2 becomes a unit direction in pixel space.
                    controlPointsScaled[0] = HelperMethods.TransformPoint(controlPointsScaled[0], invTransform);
                    controlPointsScaled[0] = HelperMethods.AddPoints(controlPointsScaled[0], sourceBitmapCenter);
                    controlPointsScaled[1] = HelperMethods.ScalePoint(controlPointsScaled[1], scale);
                    controlPointsScaled[2] = HelperMethods.UnitVector(HelperMethods.TransformVector(controlPointsScaled[2], invTransform));

                    // No edge control flags are set for the native call.
                    EDGE_CONTROL edgeControl = 0;

                    EdgeParameters parameters = new EdgeParameters(
                            edgeControl,
                            controlPointsScaled
                        );

                    // The native routine writes points p1 and p2 into result and returns the
                    // status code.
                    ecr = (VISION_ECR)VisionDLLImports.det_seam_standalone(
                                sourceBitmapWidth,
                                sourceBitmapHeight,
                                sourceBitmapArray,
                                parameters,
                                ref result
                            );

                    bool pass = (ecr == VISION_ECR.VISION_OK);

                    if (pass)
                    {
                        Point2d[] points = new Point2d[]
                        {
                            new Point2d(result.p1.x, result.p1.y),
                            new Point2d(result.p2.x, result.p2.y),
                        };
                        // Recenter the pixel points and map them into work coordinates with the
                        // forward transform.
                        points = HelperMethods.ShiftPoints(points, HelperMethods.NegPoint(sourceBitmapCenter));
                        points = HelperMethods.TransformPoints(points, sourceTransform);

                        // Seam angle minus the AOI angle plus 90 degrees, folded into [-pi/2,
                        // pi/2] so the order of p1 and p2 does not matter: with angleRz 0 and a
                        // vertical seam, atan2 gives pi/2, the raw error is pi and folds to 0, and
                        // swapped points give -pi/2 + pi/2 = 0.
                        double angleError = (float)Math.Atan2(points[1].Y - points[0].Y, points[1].X - points[0].X) - angleRz + Math.PI / 2;
                        while (angleError > Math.PI / 2) angleError -= Math.PI;
                        while (angleError < -Math.PI / 2) angleError += Math.PI;

                        // X projects the seam midpoint's offset from the actual AOI center onto
                        // work-space direction 2, and Rz is the folded angle error; midpoint (1.0,
                        // 0.5), center (0.5, 0.5) and direction (1, 0) give X = 0.5.
                        resultPose = new Pose(
                            HelperMethods.DotProduct(HelperMethods.AddPoints(HelperMethods.ScalePoint(HelperMethods.AddPoints(points[1], points[0]), 0.5), HelperMethods.NegPoint(aoiCenterLocationActual)), controlPoints[2]),
                            0,
                            0,
                            0,
                            0,
                            angleError
                        );
                        // The angle limit is converted from degrees to radians; disabled limits
                        // are passed as 0.
                        resultLimitPose = new Pose(
                            ResultsLimits.XLimitEnabled ? ResultsLimits.XLimit : 0,
                            0,
                            0,
                            0,
                            0,
                            ResultsLimits.AngleLimitEnabled ? ResultsLimits.AngleRz * Math.PI / 180.0 : 0
                        );
                        // Rotation by the AOI angle comes first, then translation to the actual
                        // AOI center, because the translation is multiplied on the left.
                        positionTranformation.Rotation(angleRz, Vector3D.AxisZ);
                        Transformation aoiCenterRotation = new Transformation(1.0f);
                        aoiCenterRotation.Translation(aoiCenterLocationActual.X, aoiCenterLocationActual.Y, 0);
                        positionTranformation = aoiCenterRotation * positionTranformation;

                        // Only X position and rotation about Z are weighted, and the rotation is
                        // weighted by the AOI height.
                        resultWeighting.UpdatePositionWeight(1.0f, 0.0f, 0.0f);
                        resultWeighting.UpdateRotationWeight(0.0f, 0.0f, (float)height);

                        // The final Pass/Fail comes from ecr, which CheckLimits receives by
                        // reference; pass only affects the drawing.
                        pass = HelperMethods.CheckLimits(resultPose, resultLimitPose, result.metric, MetricPassThreshold, ref ecr);
                    }

                    Point2d[] aoiCornersPix = HelperMethods.GetAoiCornersPix(
                            sourceBitmapCenter,
                            aoiCenterLocationEffective,
                            width, height, angleRz,
                            invTransform
                        );

                    // Drawing data is built whenever the bitmap is valid, even after a native
                    // error.
                    drawingParameters = new DetectorComponentDrawingResults
                    {
                        Pass = pass,
                        DetectorResult = result,
                        AOICornersPix = aoiCornersPix,
                        BitmapObject = sourceBitmapInfo,
                        PointVsEdge = false,
                        Pix2WorkXform = sourceTransform
                    };

                    // The reported transform is the source bitmap's; it stays identity when no
                    // valid source was read.
                    traingingImageXform = sourceBitmapInfo.Transform;
                }
                else
                {
                    ecr = VISION_ECR.VISION_INVALID_INPUT;
                }
            }

            // Built on every path that does not throw; inputResults must be non-null for ToList.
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
            Tool = AlignmentComponentTools.DetectorSeam;
        }
    }
}
