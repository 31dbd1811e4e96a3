using System;

namespace PriraTor
{
    /// <summary>A vector of the marking field, from Start to End.</summary>
    public class Vector
    {
        /// <summary>Number of points a vector takes in a native array.</summary>
        public const int PointsPerVector = 2;

        public Point Start;
        public Point End;

        public Vector(float x1, float y1, float x2, float y2)
        {
            Start = new Point(x1, y1);
            End = new Point(x2, y2);
        }
    }
}
