/*
 * Adapts the generic Cognex detector base to the blob tool by fixing its six type arguments and
 * creating a fixtured blob toolset during initialization. It answers the base's hooks with
 * blob-specific values: the tool enum, position weighting on X and Y only, no rotation weighting,
 * and factories that turn a blob result into typed parameter and result objects. The offset is not
 * treated as a displacement, and rotation is not allowed.
 */
using System;
using System.Collections.Generic;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.Properties;
using devDept.Geometry;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using ScanPackHelper;
using CogBlobResult = Cognex.VisionPro.Blob.CogBlobResult;
using ICogImage = Cognex.VisionPro.ICogImage;
using CogBlobTool = Cognex.VisionPro.Blob.CogBlobTool;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.AlignmentComponentResults;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    [Serializable]
    public class DetectorCognexBlob : DetectorCognex<CognexFixturedBlobToolset, CognexBlobDriver, CogBlobTool, CogBlobResult, DetectorCognexBlobComponentResultsParameters, DetectorCognexBlobComponentResults>
    {
        /// <summary>
        /// Weights X and Y equally at 1 and Z at 0. The value is static, so every instance shares
        /// it, and GetPositionWeight returns it as-is.
        /// </summary>
        private static readonly Point_3d_type PositionWeight = new Point_3d_type { x = 1, y = 1, z = 0 };
        protected internal override bool OffsetIsDisplacement => false;
        protected internal override bool RotationAllowed => false;

        public DetectorCognexBlob() { Initialize(); }
        public DetectorCognexBlob(string name) : base(name) { Initialize(); }
        public DetectorCognexBlob(string name, Guid guid) : base(name, guid) { Initialize(); }

        /// <summary>
        /// The toolset is assigned before base.Initialize runs, so the base initialization already
        /// finds a blob toolset in place.
        /// </summary>
        protected override void Initialize()
        {
            _cogToolset = new CognexFixturedBlobToolset();
            base.Initialize();
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorCognexBlob;
        }

        /// <summary>
        /// Ignores the blob result and returns a new all-zero weight on each call, so rotation gets
        /// no weight for this detector whatever the result holds.
        /// </summary>
        protected override Point_3d_type GetRotationWeight(CogBlobResult cogBestResult)
        {
            return new Point_3d_type { x = 0, y = 0, z = 0 };
        }

        protected override Point_3d_type GetPositionWeight()
        {
            return PositionWeight;
        }

        protected override DetectorCognexBlobComponentResultsParameters CreateResultParameters(AlignmentComponent sourceComponent, IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose, double passMetricThreshold, double calculatedMetric, DetectorResultEnum detectorResults, Transformation detectorOrientation, ResultWeights resultWeight,
            CogBlobResult cognexResults, ICogImage inputImage, Xform_3d_type pxToMmXform, string errorMessage)
        {
            // Passes every argument through unchanged and in the same order, so the blob result
            // and input image travel along with the parameters.
            return new DetectorCognexBlobComponentResultsParameters(sourceComponent, parentResults,
            resultPose, passMetricThreshold, calculatedMetric, detectorResults, detectorOrientation, resultWeight,
            cognexResults, inputImage, pxToMmXform, errorMessage);
        }

        protected override DetectorCognexBlobComponentResults CreateResultObject(DetectorCognexBlobComponentResultsParameters resultParams)
        {
            return new DetectorCognexBlobComponentResults(resultParams);
        }
    }
}
