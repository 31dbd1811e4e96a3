using System;
using System.Collections.Generic;
using PriraTor.AlignmentObjects.HelperClasses;
using devDept.Geometry;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using ScanPackHelper;
using CogPMAlignResult = Cognex.VisionPro.PMAlign.CogPMAlignResult;
using CogPMAlignTool = Cognex.VisionPro.PMAlign.CogPMAlignTool;
using ICogImage = Cognex.VisionPro.ICogImage;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.AlignmentComponentResults;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    /// <summary>
    /// Finds a trained pattern: its position and rotation against the expected location.
    /// </summary>
    [Serializable]
    public class DetectorCognexPatMax : DetectorCognex<CognexFixturedPatMaxToolset, CognexPatMaxDriver, CogPMAlignTool, CogPMAlignResult, DetectorCognexPatMaxComponentResultsParameters, DetectorCognexPatMaxComponentResults>
    {
        private static readonly Point_3d_type PositionWeight = new Point_3d_type { x = 1, y = 1, z = 0 };
        protected internal override bool OffsetIsDisplacement => false;
        protected internal override bool RotationAllowed => true;

        /// <summary>
        /// Set by the tool editor when the edit changed the trained pattern.
        /// </summary>
        internal bool TrainingWasUpdated { get; set; }

        public DetectorCognexPatMax() { Initialize(); }
        public DetectorCognexPatMax(string name) : base(name) { Initialize(); }
        public DetectorCognexPatMax(string name, Guid guid) : base(name, guid) { Initialize(); }

        protected override void Initialize()
        {
            _cogToolset = new CognexFixturedPatMaxToolset();
            base.Initialize();
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorCognexPatMax;
        }

        protected override Point_3d_type GetRotationWeight(CogPMAlignResult cogBestResult)
        {
            return new Point_3d_type { x = 0, y = 0, z = 1 };
        }

        protected override Point_3d_type GetPositionWeight()
        {
            return PositionWeight;
        }

        protected override DetectorCognexPatMaxComponentResultsParameters CreateResultParameters(AlignmentComponent sourceComponent, IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose, double passMetricThreshold, double calculatedMetric, DetectorResultEnum detectorResults, Transformation detectorOrientation, ResultWeights resultWeight,
            CogPMAlignResult cognexResults, ICogImage inputImage, Xform_3d_type pxToMmXform, string errorMessage)
        {
            return new DetectorCognexPatMaxComponentResultsParameters(sourceComponent, parentResults,
            resultPose, passMetricThreshold, calculatedMetric, detectorResults, detectorOrientation, resultWeight,
            cognexResults, inputImage, pxToMmXform, errorMessage);
        }

        protected override DetectorCognexPatMaxComponentResults CreateResultObject(DetectorCognexPatMaxComponentResultsParameters resultParams)
        {
            return new DetectorCognexPatMaxComponentResults(resultParams);
        }
    }
}
