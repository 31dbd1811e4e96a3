/*
 * Blob detector results that draw the VisionPro blob result's full graphic set. When no blob
 * result is stored, GetResultGraphics returns null rather than an empty shape.
 */
using Cognex.VisionPro.Blob;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class DetectorCognexBlobComponentResults : DetectorCognexComponentResults<CogBlobResult>
    {
        internal DetectorCognexBlobComponentResults(DetectorCognexBlobComponentResultsParameters parameters)
            : base(parameters)
        { }

        protected override Cognex.VisionPro.CogCompositeShape GetResultGraphics()
        {
            return CognexResults?.CreateResultGraphics(CogBlobResultGraphicConstants.All);
        }
    }

}
