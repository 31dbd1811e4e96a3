/*
 * Supplies the graphics for a pattern-alignment detector result by asking the stored alignment
 * result to render all of its graphic elements.
 */
#region Using Directives

using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses;
using Cognex.VisionPro;
using Cognex.VisionPro.PMAlign;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class DetectorCognexPatMaxComponentResults : DetectorCognexComponentResults<CogPMAlignResult>
    {
        internal DetectorCognexPatMaxComponentResults(
            DetectorCognexPatMaxComponentResultsParameters detectorCognexPatMaxComponentResultsParameters) :
            base(detectorCognexPatMaxComponentResultsParameters)
        {
        }

        protected override CogCompositeShape GetResultGraphics()
        {
            // Unlike the ellipse detector, a missing result yields null here rather than an empty
            // composite, so callers must handle null.
            return this.CognexResults?.CreateResultGraphics(CogPMAlignResultGraphicConstants.All);
        }
    }
}
