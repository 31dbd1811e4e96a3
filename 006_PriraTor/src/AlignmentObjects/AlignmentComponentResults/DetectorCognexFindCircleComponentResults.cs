/*
 * Builds the overlay for a find-circle result: a green circular arc with a hand cursor for the
 * fitted circle, plus the data-point graphics of each caliper that found an edge. With no stored
 * result an empty composite shape is returned. Otherwise every shape goes into the container from
 * CreateCompositeShape. The arc is built first because its Parent becomes the Parent of every
 * data-point shape, which links the points to the arc's graphic hierarchy.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI;
using System.Collections.Generic;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class DetectorCognexFindCircleComponentResults : DetectorCognexComponentResults<CogFindCircleResults>
    {
        internal DetectorCognexFindCircleComponentResults(DetectorCognexFindCircleComponentResultsParameters parameters)
            : base(parameters)
        { }

        protected override CogCompositeShape GetResultGraphics()
        {
            if (CognexResults == null)
            {
                // Returns an empty shape rather than null, so the renderer is handed a shape
                // object even when the tool produced nothing.
                return new CogCompositeShape();
            }

            CogCompositeShape shapeChildren = CreateCompositeShape();
            CogCircularArc circularArc = CreateCircularArc();

            if (circularArc != null)
            {
                shapeChildren.Shapes.Add(circularArc);
            }

            // When no arc was fitted, the parent passed is null and the data points are still
            // added on their own.
            foreach (var item in CreateDataPoints(circularArc?.Parent))
            {
                shapeChildren.Shapes.Add(item);
            }

            return shapeChildren;
        }

        private List<ICogGraphicParentChild> CreateDataPoints(ICogGraphicParentChild parent)
        {
            var result = new List<ICogGraphicParentChild>();

            var caliperResults = CognexResults;
            for (int i = 0; i < CognexResults.Count; i++)
            {
                var caliperResult = caliperResults[i];
                // Calipers that found nothing add no shapes, and a null graphic from a found
                // caliper is skipped as well, so the returned list may be empty.
                if (!caliperResult.Found) continue;

                var grahics = caliperResult.CreateResultGraphics(CogFindCircleResultGraphicConstants.DataPoints);
                if (grahics == null) continue;

                foreach (ICogGraphicParentChild shape in grahics.Shapes)
                {
                    // The parent is overwritten on every data-point shape before it is collected,
                    // so all points share the arc's parent, or null when there is no arc.
                    shape.Parent = parent;
                    result.Add(shape);
                }
            }

            return result;
        }

        private CogCircularArc CreateCircularArc()
        {
            var circularArc = CognexResults.GetCircularArc();
            if (circularArc == null)
            {
                return null;
            }

            circularArc.Interactive = true;
            // The arc is placed in the pixel space "$", whatever space the container was given.
            circularArc.SelectedSpaceName = CognexPixelSpace;
            circularArc.LineWidthInScreenPixels = 1;
            circularArc.Color = CogColorConstants.Green;
            circularArc.MouseCursor = CogStandardCursorConstants.HandPointing;

            return circularArc;
        }
    }
}
