/*
 * Renders a Cognex image together with markup graphics into a bitmap through the IPC client,
 * checking licensing first. Both methods work the same way: the outputs start as null and empty,
 * and a failed license check returns false with the helper's error text. A non-empty render error
 * from the IPC client is copied out and also returns false. Only the result path sets every markup
 * shape's line width to 3 before rendering.
 */
using Cognex.VisionPro;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Graphics;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Ipc;
using PriraTor.Properties;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI
{
    internal static class CognexDisplayRenderer
    {
        private const int GraphicsLineSize = 3;

        internal static bool TryGetResultBitmap(
            CogCompositeShape markupGraphics,
            ICogImage image,
            Form parentForm,
            out System.Drawing.Bitmap resultBmp,
            out string errorMsg)
        {
            resultBmp = null;
            errorMsg = string.Empty;

            if (!CognexLicenseHelper.FullyLicensed(out errorMsg))
                return false;

            CognexGraphicsHelper.SetLineWidthForAllShapes(markupGraphics, GraphicsLineSize);
            // Success is judged only by renderError being null or empty; resultBmp is passed
            // through exactly as the IPC client set it.
            CognexDesignIpcClient.TryGetResultBmp(image, markupGraphics, parentForm, out resultBmp, out string renderError);
            if (!string.IsNullOrEmpty(renderError))
            {
                errorMsg = renderError;
                return false;
            }

            return true;
        }

        internal static bool TryPatMaxGetTrainingBitmap(
            CogGraphicCollection markupGraphics,
            ICogImage image,
            Form parentForm,
            out System.Drawing.Bitmap trainingBmp,
            out string errorMsg)
        {
            trainingBmp = null;
            errorMsg = string.Empty;

            if (!CognexLicenseHelper.FullyLicensed(out errorMsg))
                return false;

            CognexDesignIpcClient.TryGetTrainingBmp(image, markupGraphics, parentForm, out trainingBmp, out string renderError);
            if (!string.IsNullOrEmpty(renderError))
            {
                errorMsg = renderError;
                return false;
            }

            return true;
        }
    }
}
