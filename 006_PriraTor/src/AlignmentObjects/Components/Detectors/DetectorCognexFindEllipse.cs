/*
 * Adapts the shared Cognex detector base to a find-ellipse tool, with the position weight counting
 * both x and y. Rotation permission is not fixed. _rotationAllowed starts true in Initialize and
 * is recomputed from the tool's fit constraint after each UI edit and after deserialization.
 * Because the field is not serialized, that recomputation is the only thing that restores it. When
 * rotation is off or any needed object is missing, the rotation weight is all zero. Otherwise it
 * is the larger radius of the expected elliptical arc in the run parameters. Result parameters
 * reset the orientation's 3×3 block to identity before being built.
 */
using System;
using System.Linq;
using devDept.Geometry;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using System.Collections.Generic;
using ScanPackHelper;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultWeighting;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using PriraTor.AlignmentObjects.HelperClasses;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    /// <summary>
    /// The generic arguments bind the base to the find-ellipse toolset, driver, tool, results,
    /// parameter and result types.
    /// </summary>
    [Serializable]
    internal class DetectorCognexFindEllipse : DetectorCognex<CognexFixturedFindEllipseToolset, CognexFindEllipseDriver, CogFindEllipseTool, CogFindEllipseResults, DetectorCognexFindEllipseComponentResultsParameters, DetectorCognexFindEllipseComponentResults>
    {
        //PositionWeight is: (x=1,y=1,z=0) because a Find Ellipse finds the center coordinates based on the circumference of the object that is being detected but the find ellipse only searches for the circumference of the object.
        private static readonly Point_3d_type PositionWeight = new Point_3d_type { x = 1.0f, y = 1.0f, z = 0.0f };

        //note: This cannot be a property anymore since when the Ui updates, it glitches out and becomes false. rendering it useless.
        [NonSerialized]
        private bool _rotationAllowed;

        //The static that is below is used during an error occurance specifically when the rotation allowed is set to false. When the weight is all 0, then that stored result object is ignored in the takebest function.
        private static readonly Point_3d_type RotationWeightNoRotation = new Point_3d_type { x = 0.0f, y = 0.0f, z = 0.0f };

        protected internal override bool OffsetIsDisplacement => false; //Note: Always false due to how the Find Ellipse is defined, it is always tied to the coordinate system such that the user should modify the 0,0 position instead.
        /// <summary>
        /// Returns the cached field rather than asking the tool each time, so the value is only as
        /// current as the last Initialize, AfterUiEdit or OnDeserialization.
        /// </summary>
        protected internal override bool RotationAllowed => _rotationAllowed;

        public DetectorCognexFindEllipse() 
        {
            Initialize();
        }

        public DetectorCognexFindEllipse(string name) : base(name)
        {
            Initialize();
        }

        public DetectorCognexFindEllipse(string name, Guid guid) : base(name, guid)
        {
            Initialize();
        }

        protected override void Initialize()
        {
            _rotationAllowed = true; //note: This is known to be true during the find ellipse object is constructed (and overridden later)
            
            // The toolset is assigned before base.Initialize, so base setup finds the ellipse
            // toolset in place.
            _cogToolset = new CognexFixturedFindEllipseToolset();
            base.Initialize();
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.DetectorCognexFindEllipse;
        }

        //note: This is used to weight the results such that only certain results are used in the taking of the best result.
        protected override Point_3d_type GetRotationWeight(CogFindEllipseResults cogBestResult)
        {
            //Check if rotation is allowed
            if (_rotationAllowed == false)
            {
                // When rotation is disabled, every result gets the zero weight whatever was found.
                return RotationWeightNoRotation;
            }

            //Check for Results existing
            if (cogBestResult == null)
            {
                return RotationWeightNoRotation;
            }

            // ReSharper disable once SuggestVarOrType_Elsewhere
            var bestEllipse = cogBestResult.GetEllipse();
            // The fitted ellipse is only checked for existence, and none of its values feed the
            // weight.
            if (bestEllipse == null)
            {
                return RotationWeightNoRotation;
            }
            
            // The weight is taken from the expected arc configured in the run parameters, so it
            // reflects the tool setting rather than the shape that was fitted.
            var ellipticalArc = GetEllipticalArc();
            if (ellipticalArc == null)
            {
                return RotationWeightNoRotation;
            }

            //note: Getting our arc length is difficult for the find ellipse since there is not function from cognex that returns the arc length for the ellipse. So, we are using the maximum radius as an arbitrary weight that will signify which ellipse is better than the other.
            var maxRadius = GetEllipseMaxRadius(ellipticalArc);
            // For an expected arc with RadiusX 40 and RadiusY 25, the weight is (0, 0, 40).
            var rotationWeight = new Point_3d_type { z = maxRadius }; //z signifies the current axis that we are using for the best operation in the ResultWeights class when finding the best result from a list of results.

            return rotationWeight;
        }

        private CogEllipticalArc GetEllipticalArc()
        {
            // Each null-conditional step turns a missing toolset, driver, tool or run parameters
            // into null, which the caller maps to the zero weight. The cast still throws if the
            // tool is not a find-ellipse tool.
            var ellipseTool = (CogFindEllipseTool)_cogToolset?.CogDriver?.CogTool;
            var ellipticalArc = ellipseTool?.RunParams?.ExpectedEllipticalArc;

            return ellipticalArc;
        }

        /// <summary>
        /// Takes the larger of the two radii and narrows it from double to float.
        /// </summary>
        private float GetEllipseMaxRadius(CogEllipticalArc cogEllipticalArc) => (float)Math.Max(cogEllipticalArc.RadiusX, cogEllipticalArc.RadiusY);

        protected override Point_3d_type GetPositionWeight()
        {
            return PositionWeight;
        }
        
        protected override DetectorCognexFindEllipseComponentResultsParameters CreateResultParameters(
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
            CogFindEllipseResults cognexResults,
            ICogImage inputImage,
            //image and point conversion
            Xform_3d_type pxToMmXform,
            //error message
            string errorMessage)
        {
            //Ellipse gives rotational information, so even an Identity vx has rotational information
            detectorOrientation[0, 0] = 1;
            // Writes identity into rows and columns 0 to 2 of the Transformation object that was
            // passed in, so the caller's instance is changed too. Entries outside that block keep
            // their values.
            detectorOrientation[0, 1] = 0;
            detectorOrientation[0, 2] = 0;

            detectorOrientation[1, 0] = 0;
            detectorOrientation[1, 1] = 1;
            detectorOrientation[1, 2] = 0;

            detectorOrientation[2, 0] = 0;
            detectorOrientation[2, 1] = 0;
            detectorOrientation[2, 2] = 1;
            
            // Passes the now-identity orientation on with all other arguments unchanged.
            return new DetectorCognexFindEllipseComponentResultsParameters(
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
        
        protected override DetectorCognexFindEllipseComponentResults CreateResultObject(DetectorCognexFindEllipseComponentResultsParameters resultParams)
        {
            // Wraps the prepared parameters in the find-ellipse result type.
            return new DetectorCognexFindEllipseComponentResults(resultParams);
        }

        private bool CheckRotationAllowed()
        {
            // Rotation is allowed only when the fit constraint lacks the XYOnly flag. Unlike
            // GetEllipticalArc, this has no null checks, so a missing toolset, driver, tool or run
            // parameters throws here.
            return !((CogFindEllipseTool) _cogToolset.CogDriver.CogTool).RunParams.FitConstraint.HasFlag(CogFindEllipseFitConstraintConstants.XYOnly);
        }

        public override void AfterUiEdit()
        {
            base.AfterUiEdit();
            // Runs after base.AfterUiEdit, so the flag reflects the fit constraint as it stands
            // once the UI edit is applied.
            _rotationAllowed = CheckRotationAllowed();
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Binary deserialization does not run the constructors, so the non-serialized field
            // would otherwise stay false. Recomputing it here restores the value from the
            // deserialized tool's fit constraint.
            _rotationAllowed = CheckRotationAllowed();
        }
    }
}
