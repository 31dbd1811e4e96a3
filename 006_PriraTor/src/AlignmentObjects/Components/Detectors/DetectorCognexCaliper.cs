/*
 * Adapts the generic Cognex detector base to the caliper tool by fixing the toolset, driver, tool,
 * result and result-object types, and it builds a fixtured caliper toolset before the base
 * initializes. It answers the base's hooks with a weighting that counts only the X position and
 * gives rotation no weight. Unlike the blob and circle detectors, it reports its offset as a
 * displacement, and rotation is still not allowed.
 */
using devDept.Geometry;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.Properties;
using ScanPackHelper;
using System;
using System.Collections.Generic;
using CogCaliperResult = Cognex.VisionPro.Caliper.CogCaliperResult;
using CogCaliperTool = Cognex.VisionPro.Caliper.CogCaliperTool;
using ICogImage = Cognex.VisionPro.ICogImage;


namespace PriraTor.AlignmentObjects.Components.Detectors
{
    [Serializable]
    public class DetectorCognexCaliper : DetectorCognex<
        CognexFixturedCaliperToolset, CognexCaliperDriver,
        CogCaliperTool, CogCaliperResult,
        DetectorCognexCaliperComponentResultsParameters,
        DetectorCognexCaliperComponentResults>
    {
        /// <summary>
        /// Only X carries weight (1); Y and Z are 0, so only the X component of position is
        /// weighted for a caliper result.
        /// </summary>
        private static readonly Point_3d_type PositionWeight = new Point_3d_type { x = 1, y = 0, z = 0 };
        /// <summary>
        /// The rotation weight is all zero, shared by every instance, and returned whatever caliper
        /// result is passed in.
        /// </summary>
        private static readonly Point_3d_type RotationWeight = new Point_3d_type { x = 0, y = 0, z = 0 };
        protected internal override bool OffsetIsDisplacement => true;
        protected internal override bool RotationAllowed => false;

        public DetectorCognexCaliper() { Initialize(); }
        public DetectorCognexCaliper(string name) : base(name) { Initialize(); }
        public DetectorCognexCaliper(string name, Guid guid) : base(name, guid) { Initialize(); }

        protected override void Initialize()
        {
            // Must come before base.Initialize so that the base finds the caliper toolset when it
            // runs.
            _cogToolset = new CognexFixturedCaliperToolset();
            base.Initialize();
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorCognexCaliper;
        }

        protected override Point_3d_type GetRotationWeight(CogCaliperResult cogBestResult)
        {
            return RotationWeight;
        }

        protected override Point_3d_type GetPositionWeight()
        {
            return PositionWeight;
        }

        protected override DetectorCognexCaliperComponentResultsParameters CreateResultParameters(AlignmentComponent sourceComponent, IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose, double passMetricThreshold, double calculatedMetric, DetectorResultEnum detectorResults, Transformation detectorOrientation,
            ResultWeights resultWeight, CogCaliperResult cognexResults, ICogImage inputImage, Xform_3d_type pxToMmXform, string errorMessage)
        {
            // Forwards all twelve arguments unchanged and in order into the caliper-specific
            // parameter type.
            return new DetectorCognexCaliperComponentResultsParameters(sourceComponent, parentResults,
            resultPose, passMetricThreshold, calculatedMetric, detectorResults, detectorOrientation, resultWeight,
            cognexResults, inputImage, pxToMmXform, errorMessage);
        }

        /// <summary>
        /// Wraps the parameters built above in the caliper result object and does no other work.
        /// </summary>
        protected override DetectorCognexCaliperComponentResults CreateResultObject(DetectorCognexCaliperComponentResultsParameters resultParams)
        {
            return new DetectorCognexCaliperComponentResults(resultParams);
        }
    }
}
