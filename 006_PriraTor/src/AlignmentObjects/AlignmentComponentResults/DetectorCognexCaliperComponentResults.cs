/*
 * Caliper detector results that draw the caliper result's complete graphic set, requested with the
 * All constant. When no caliper result is stored, GetResultGraphics returns null.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class DetectorCognexCaliperComponentResults : DetectorCognexComponentResults<CogCaliperResult>
    {
        internal DetectorCognexCaliperComponentResults(DetectorCognexCaliperComponentResultsParameters parameters)
            : base(parameters)
        { }

        protected override CogCompositeShape GetResultGraphics()
        {
            return CognexResults?.CreateResultGraphics(CogCaliperResultGraphicConstants.All);
        }
    }
}
