/*
 * Shared base for detector results that come from a VisionPro tool. It keeps the tool's typed
 * result, the image the tool ran on and a pixel-to-millimetre transform, all taken from the
 * parameter object at construction. Subclasses supply the overlay through GetResultGraphics, and
 * GetResultsBitmap passes that overlay and the input image to CognexDisplayRenderer to produce a
 * picture. CreateCompositeShape gives subclasses a container whose coordinate space matches the
 * input image.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using ScanPackHelper;
using System.ComponentModel;
using System.Drawing;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    using System.Drawing;
    using System.Windows.Forms;
    using Cognex.VisionPro;
    using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
    using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI;
    using ScanPackHelper;

    public abstract class DetectorCognexComponentResults<TResult> : DetectorComponentResults, IDetectorCognexComponentResults
        where TResult : CogObjectBase
    {
        /// <summary>
        /// Name of the VisionPro pixel coordinate space. It is used when the image has no selected
        /// space and for shapes that are placed in pixels.
        /// </summary>
        protected const string CognexPixelSpace = "$";

        [Browsable(false)]
        protected TResult CognexResults { get; set; }

        [Browsable(false)]
        protected ICogImage InputImage { get; set; }

        [Browsable(false)]
        public Xform_3d_type PxToMmXform { get; private set; }

        internal DetectorCognexComponentResults(DetectorCognexComponentResultsParameters<TResult> baseParams)
            : base(baseParams)
        {
            CognexResults = baseParams.CognexResults;
            InputImage = baseParams.InputImage;
            PxToMmXform = baseParams.PxToMmXform;
        }

        public Bitmap GetResultsBitmap(Form parentForm = null)
        {
            // A bitmap is only rendered for a Pass result; every other outcome returns null
            // without showing anything.
            if (DetectorResults == DetectorResultEnum.Pass)
            {
                Bitmap bitmap;
                string message;

                if (!CognexDisplayRenderer.TryGetResultBitmap(
                        GetResultGraphics(),
                        InputImage,
                        parentForm,
                        out bitmap,
                        out message))
                {
                    // When rendering fails, the renderer's message is shown in a modal error box
                    // and the caller gets null, so callers must handle a null bitmap.
                    MessageBox.Show(
                        message,
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return null;
                }

                return bitmap;
            }

            return null;
        }

        protected abstract CogCompositeShape GetResultGraphics();

        protected CogCompositeShape CreateCompositeShape()
        {
            // Falls back to pixel space when there is no input image or when it names no selected
            // space.
            string spaceName = InputImage?.SelectedSpaceName ?? CognexPixelSpace;

            return new CogCompositeShape
            {
                CompositionMode = CogCompositeShapeCompositionModeConstants.OneInsideAll,
                ID = 0,
                Interactive = true,
                SelectedSpaceName = spaceName
            };
        }
    }
}
