using System;

namespace PriraTor
{
    /// <summary>A point of the marking field.</summary>
    public class Point
    {
        /// <summary>Number of floats a point takes in a native array.</summary>
        public const int Dimensions = 3;

        public float X;
        public float Y;
        public float Z;

        public Point()
        {
        }

        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Point(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(Point p)
        {
            Set(p);
        }

        public void Set(Point p)
        {
            X = p.X;
            Y = p.Y;
            Z = p.Z;
        }
    }
}
