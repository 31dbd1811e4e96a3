/*
 * Builds the on-screen graphics for an ellipse-finding detector result. GetResultGraphics starts
 * from the inherited composite shape and adds the fitted elliptical arc, styled for interaction,
 * when one exists. It then appends the data-point graphics of every individual result marked as
 * found, attaching them to the arc's parent so they sit alongside the arc.
 */
#region Using Directives

using System.Collections.Generic;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class DetectorCognexFindEllipseComponentResults : DetectorCognexComponentResults<CogFindEllipseResults>
    {
        internal DetectorCognexFindEllipseComponentResults(
            DetectorCognexFindEllipseComponentResultsParameters parameters) :
            base(parameters)
        {
        }

        protected override CogCompositeShape GetResultGraphics()
        {
            // With no results an empty composite is returned rather than null, so callers can add
            // it to a display without a null check.
            if (this.CognexResults == null)
            {
                return new CogCompositeShape();
            }

            var compositeShape = this.CreateCompositeShape();
            var ellipticalArc = this.CreateEllipticalArc();
            if (ellipticalArc != null)
            {
                compositeShape.Shapes.Add(ellipticalArc);
            }

            // The points get the arc's parent, not the arc itself, so they join the same level as
            // the arc; without an arc their parent is null.
            var graphicParent = ellipticalArc != null ? ellipticalArc.Parent : null;
            var dataPoints = this.CreateDataPoints(graphicParent);
            foreach (var dataPoint in dataPoints)
            {
                compositeShape.Shapes.Add(dataPoint);
            }

            return compositeShape;
        }

        private List<ICogGraphicParentChild> CreateDataPoints(ICogGraphicParentChild parent)
        {
            var dataPoints = new List<ICogGraphicParentChild>();
            var cognexResults = this.CognexResults;

            for (var i = 0; i < this.CognexResults.Count; i++)
            {
                var result = cognexResults[i];
                // Results not marked Found contribute no points; if nothing was found the list is
                // empty and only the arc, if any, is drawn.
                if (result.Found)
                {
                    var resultGraphics = result.CreateResultGraphics(CogFindEllipseResultGraphicConstants.DataPoints);
                    if (resultGraphics != null)
                    {
                        foreach (ICogGraphicParentChild resultGraphicPoints in resultGraphics.Shapes)
                        {
                            resultGraphicPoints.Parent = parent;

                            dataPoints.Add(resultGraphicPoints);
                        }
                    }
                }
            }

            return dataPoints;
        }

        private CogEllipticalArc CreateEllipticalArc()
        {
            var ellipticalArc = this.CognexResults.GetEllipticalArc();
            if (ellipticalArc == null)
            {
                // A null arc means nothing is added to the composite for the ellipse itself; the
                // data points are still collected and drawn.
                return null;
            }

            ellipticalArc.Interactive = true;
            ellipticalArc.SelectedSpaceName = "$";
            ellipticalArc.LineWidthInScreenPixels = 1;
            ellipticalArc.Color = CogColorConstants.Green;
            ellipticalArc.MouseCursor = CogStandardCursorConstants.PointingHand;

            return ellipticalArc;
        }
    }
}
