/*
 * Two structs copy alignment settings into float fields. Each takes a control value and three
 * Point2d control points, which become the center, size and direction; the correlation variant
 * also stores a filter radius. The constructors are internal, so only this assembly can fill them
 * from points.
 */
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.EVRARIACommon.DLLImports
{
    public struct EdgeParameters
    {
        //---------------------------------------------------------------
        // Members...
        private EDGE_CONTROL control;
        public fPoint2D center;
        public fPoint2D size;
        public fPoint2D direction;

        //---------------------------------------------------------------
        // Constructors.....
        internal EdgeParameters(EDGE_CONTROL cntrl, Point2d[] controlPoints)
        {
            control = cntrl;
            // controlPoints must hold at least three entries, in the order center, size,
            // direction; a shorter array throws IndexOutOfRangeException. Each double coordinate
            // is narrowed to float and may lose precision.
            center.x = (float)controlPoints[0].X;
            center.y = (float)controlPoints[0].Y;
            size.x = (float)controlPoints[1].X;
            size.y = (float)controlPoints[1].Y;
            direction.x = (float)controlPoints[2].X;
            direction.y = (float)controlPoints[2].Y;
        }
    }


    public struct CorrelationParameters
    {
        //---------------------------------------------------------------
        // Public members...
        public CORRELATION_CONTROL control;
        public fPoint2D center;
        public fPoint2D size;
        public fPoint2D direction;
        /// <summary>
        /// This is the only value CorrelationParameters carries beyond the fields it shares with
        /// EdgeParameters.
        /// </summary>
        public float filterRadius;


        //---------------------------------------------------------------
        // Constructors.....
        internal CorrelationParameters(CORRELATION_CONTROL cntrl, Point2d[] controlPoints, float fRadius)
        {
            control = cntrl;
            center.x = (float)controlPoints[0].X;
            center.y = (float)controlPoints[0].Y;
            size.x = (float)controlPoints[1].X;
            size.y = (float)controlPoints[1].Y;
            direction.x = (float)controlPoints[2].X;
            direction.y = (float)controlPoints[2].Y;
            filterRadius = fRadius;
        }
    }
}
