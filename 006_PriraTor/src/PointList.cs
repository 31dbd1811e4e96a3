using System;
using System.Collections.Generic;
using ScanPackHelper;

namespace PriraTor
{
    /// <summary>An ordered list of points to mark.</summary>
    public class PointList
    {
        public List<Point> points = new List<Point>();

        public int Count
        {
            get { return points.Count; }
        }

        public Point Element(int i)
        {
            return points[i];
        }

        public Point_3d_type[] ToArrayOfPoint_3d_type()
        {
            Point_3d_type[] a = new Point_3d_type[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                a[i].x = points[i].X;
                a[i].y = points[i].Y;
                a[i].z = points[i].Z;
            }
            return a;
        }

        /// <summary>Shortest distance between two points that follow each other (0 for fewer than two points).</summary>
        public float MinimumSpacingBetweenAdjacentPoints
        {
            get
            {
                float min = 0;
                for (int i = 1; i < points.Count; i++)
                {
                    Point a = points[i - 1], b = points[i];
                    float d = (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y) + (b.Z - a.Z) * (b.Z - a.Z));
                    if (i == 1 || d < min)
                        min = d;
                }
                return min;
            }
        }
    }
}
