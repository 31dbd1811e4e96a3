/*
 * Adapts the generic Cognex detector base to the find-circle tool, and the class is visible only
 * inside its assembly. It pairs a fixtured find-circle toolset with its driver and weights X and Y
 * position equally, while giving Z and rotation no weight. It builds circle-specific parameter and
 * result objects from a find-circle result. The offset is not a displacement and rotation is not
 * allowed, the same settings the blob detector uses.
 */
using System;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.Properties;
using devDept.Geometry;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using ScanPackHelper;
using CogFindCircleResults = Cognex.VisionPro.Caliper.CogFindCircleResults;
using CogFindCircleTool = Cognex.VisionPro.Caliper.CogFindCircleTool;
using ICogImage = Cognex.VisionPro.ICogImage;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using System.Collections.Generic;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    [Serializable]
    internal class DetectorCognexFindCircle :
        DetectorCognex<CognexFixturedFindCircleToolset, CognexFindCircleDriver, CogFindCircleTool, CogFindCircleResults,
        DetectorCognexFindCircleComponentResultsParameters, DetectorCognexFindCircleComponentResults>
    {
        /// <summary>
        /// X and Y are weighted at 1 and Z at 0. The field is static, so all instances share the
        /// one value.
        /// </summary>
        private static readonly Point_3d_type PositionWeight = new Point_3d_type { x = 1, y = 1, z = 0 };
        private static readonly Point_3d_type RotationWeight = new Point_3d_type { x = 0, y = 0, z = 0 };
        protected internal override bool OffsetIsDisplacement => false;
        /// <summary>
        /// Together with OffsetIsDisplacement, these flags match the blob detector and differ from
        /// the caliper detector, which treats its offset as a displacement.
        /// </summary>
        protected internal override bool RotationAllowed => false;

        public DetectorCognexFindCircle() { Initialize(); }
        public DetectorCognexFindCircle(string name) : base(name) { Initialize(); }
        public DetectorCognexFindCircle(string name, Guid guid) : base(name, guid) { Initialize(); }

        protected override void Initialize()
        {
            // Set first because base.Initialize runs right after it and should find the circle
            // toolset already in place.
            _cogToolset = new CognexFixturedFindCircleToolset();
            base.Initialize();
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorCognexFindCircle;
        }

        /// <summary>
        /// Returns the shared all-zero weight; the circle results argument is never read.
        /// </summary>
        protected override Point_3d_type GetRotationWeight(CogFindCircleResults cogBestResult)
        {
            return RotationWeight;
        }

        protected override Point_3d_type GetPositionWeight()
        {
            return PositionWeight;
        }

        protected override DetectorCognexFindCircleComponentResultsParameters CreateResultParameters(AlignmentComponent sourceComponent, IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose, double passMetricThreshold, double calculatedMetric, DetectorResultEnum detectorResults, Transformation detectorOrientation, ResultWeights resultWeight,
            CogFindCircleResults cognexResults, ICogImage inputImage, Xform_3d_type pxToMmXform, string errorMessage)
        {
            // Forwards every argument unchanged, and the find-circle results object becomes the
            // Cognex result carried by the parameters.
            return new DetectorCognexFindCircleComponentResultsParameters(sourceComponent, parentResults,
            resultPose, passMetricThreshold, calculatedMetric, detectorResults, detectorOrientation, resultWeight,
            cognexResults, inputImage, pxToMmXform, errorMessage);
        }

        protected override DetectorCognexFindCircleComponentResults CreateResultObject(DetectorCognexFindCircleComponentResultsParameters resultParams)
        {
            return new DetectorCognexFindCircleComponentResults(resultParams);
        }
    }
}
