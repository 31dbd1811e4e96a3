/*
 * Adapts the shared Cognex detector base to a find-line tool. It installs a fixtured find-line
 * toolset before base initialization, reports that offsets are displacements and that rotation is
 * always allowed, and supplies the weights used to rank results. The position weight counts only
 * x. The rotation weight puts the length of the found segment in z, so a longer segment weighs
 * more. Result creation passes every argument unchanged into the find-line parameter and result
 * types.
 */
using System;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;

using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;

using devDept.Geometry;

using ScanPackHelper;

using System.Collections.Generic;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    /// <summary>
    /// The six generic arguments tie the base to the find-line toolset, driver, tool, results,
    /// result-parameter and result types, so the overrides below all work on CogFindLineResults.
    /// </summary>
    [Serializable]
    public class DetectorCognexFindLine:DetectorCognex<CognexFixturedFindLineToolset, CognexFindLineDriver, CogFindLineTool, CogFindLineResults, DetectorCognexFindLineComponentResultsParameters, DetectorCognexFindLineComponentResults>
    {
        //PositionWeight is: (x=1,y=0,z=0) because a Find Line only gives position information across the line.
        private static readonly Point_3d_type PositionWeight = new Point_3d_type { x = 1.0f, y = 0.0f, z = 0.0f };

        //note: rotation is always allowed in this detector.
        protected internal override bool OffsetIsDisplacement => true;
        protected internal override bool RotationAllowed => true;

        /// <summary>
        /// Every constructor ends in Initialize, so each way of creating the detector gets its own
        /// toolset.
        /// </summary>
        public DetectorCognexFindLine() 
        {
            Initialize();
        }
        public DetectorCognexFindLine(string name) : base(name)
        {
            Initialize();
        }

        public DetectorCognexFindLine(string name, Guid guid) : base(name, guid)
        {
            Initialize();
        }
        protected override void Initialize()
        {
            // The toolset is assigned before base.Initialize runs, so anything the base sets up
            // afterwards finds the find-line toolset in place.
            _cogToolset = new CognexFixturedFindLineToolset();
            base.Initialize();
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorCognexFindLine;
        }

        //note: The length of the found line segment is used as the rotation weight.
        protected override Point_3d_type GetRotationWeight(CogFindLineResults cogBestResult)
        {
            // With no result there is nothing to measure, and the all-default weight is returned
            // in place of a length.
            if (cogBestResult == null) return default(Point_3d_type);

            var line = cogBestResult.GetLineSegment();
            // A result without a segment also gets the default weight and is not treated as a
            // zero-length line.
            if (line == null) return default(Point_3d_type);

            // A found segment of length 12.5, in the segment's own coordinate units, gives the
            // weight (0, 0, 12.5), with x and y left at their defaults.
            double arcLength = line.Length;
            var rotationWeight = new Point_3d_type{z = (float)arcLength};
            return rotationWeight;
        }

        protected override Point_3d_type GetPositionWeight()
        {
            // The same static weight is returned for every result, so position weighting does not
            // depend on the match.
            return PositionWeight;
        }
        
        protected override DetectorCognexFindLineComponentResultsParameters CreateResultParameters(
            //AlignmentComponent Args
            AlignmentComponent sourceComponent,
            IReadOnlyList<AlignmentComponentResultsBase> parentResults,
            Pose resultPose,
            double passMetricThreshold,
            double calculatedMetric,
            //ComponentResults Args
            DetectorResultEnum detectorResults,
            Transformation detectorOrientation,
            ResultWeights resultWeight,
            //Cognex Data Args
            CogFindLineResults cognexResults,
            ICogImage inputImage,
            //image and point conversion
            Xform_3d_type pxToMmXform,
            //error message
            string errorMessage)
        {
            // Unlike the ellipse detector, this passes detectorOrientation through as given, so
            // the orientation computed for the line reaches the result untouched.
            return new DetectorCognexFindLineComponentResultsParameters(
                //AlignmentComponent Args
                sourceComponent,
                parentResults,
                resultPose,
                passMetricThreshold,
                calculatedMetric,
                //ComponentResults Args
                detectorResults,
                detectorOrientation,
                resultWeight,
                //Cognex Data Args
                cognexResults,
                inputImage,
                //image and point conversion
                pxToMmXform,
                //error message
                errorMessage);
        }
        
        protected override DetectorCognexFindLineComponentResults CreateResultObject(DetectorCognexFindLineComponentResultsParameters resultParams)
        {
            // Wraps the prepared parameters in the find-line result type.
            return new DetectorCognexFindLineComponentResults(resultParams);
        }

        
    }
}
