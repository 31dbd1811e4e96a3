/*
 * Builds the overlay for a find-line result: a green line segment with a hand cursor for the
 * fitted line, plus the data-point graphics of each caliper that found an edge. With no stored
 * result an empty composite shape is returned. Otherwise every shape goes into the container from
 * CreateCompositeShape. The segment is built first because its Parent becomes the Parent of every
 * data-point shape.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI;
using System.Collections.Generic;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class DetectorCognexFindLineComponentResults : DetectorCognexComponentResults<CogFindLineResults>
    {
        internal DetectorCognexFindLineComponentResults(DetectorCognexFindLineComponentResultsParameters parameters)
            : base(parameters)
        { }

        protected override CogCompositeShape GetResultGraphics()
        {
            if (CognexResults == null)
            {
                // Returns an empty shape rather than null, so rendering always receives an object
                // to draw.
                return new CogCompositeShape();
            }

            CogCompositeShape shapeChildren = CreateCompositeShape();
            CogLineSegment lineSegment = CreateLineSegment();
            if (lineSegment != null)
            {
                shapeChildren.Shapes.Add(lineSegment);
            }

            // When no segment was fitted, null is passed as the parent and the data points are
            // still drawn.
            foreach (var item in CreateDataPoints(lineSegment?.Parent))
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
                // Calipers that found nothing add no shapes, and a found caliper whose graphic is
                // null is also skipped, so the result may be empty.
                if (!caliperResult.Found) continue;

                var grahics = caliperResult.CreateResultGraphics(CogFindLineResultGraphicConstants.DataPoints);
                if (grahics == null) continue;

                foreach (ICogGraphicParentChild shape in grahics.Shapes)
                {
                    // Every data-point shape is re-parented to the segment's parent, or to null
                    // when there is no segment, before it is collected.
                    shape.Parent = parent;
                    result.Add(shape);
                }
            }

            return result;
        }

        private CogLineSegment CreateLineSegment()
        {
            var lineSegment = CognexResults.GetLineSegment();
            if (lineSegment == null)
            {
                return null;
            }

            lineSegment.Interactive = true;
            // The segment uses the pixel space "$" regardless of the container's selected space.
            lineSegment.SelectedSpaceName = CognexPixelSpace;
            lineSegment.LineWidthInScreenPixels = 1;
            lineSegment.Color = CogColorConstants.Green;
            lineSegment.MouseCursor = CogStandardCursorConstants.HandPointing;

            return lineSegment;
        }
    }
}
