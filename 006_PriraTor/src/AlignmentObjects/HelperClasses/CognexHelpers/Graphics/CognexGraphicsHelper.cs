/*
 * Sets a single screen-pixel line width on every interactive shape inside a VisionPro composite
 * shape; a null composite is ignored.
 */
using Cognex.VisionPro;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Graphics
{
	internal static class CognexGraphicsHelper
    {
        internal static void SetLineWidthForAllShapes(CogCompositeShape composite, int lineWidth)
        {
            if (composite == null)
                return;

            foreach (var item in composite.Shapes)
            {
                // Shapes that don't implement ICogGraphicInteractive are left unchanged.
                if (item is ICogGraphicInteractive shape)
                {
                    shape.LineWidthInScreenPixels = lineWidth;
                }
            }
        }
    }
}
