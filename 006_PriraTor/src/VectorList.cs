using System;
using System.Collections.Generic;

namespace PriraTor
{
    /// <summary>An ordered list of vectors to mark.</summary>
    public class VectorList
    {
        public List<Vector> vectors = new List<Vector>();

        public int Count
        {
            get { return vectors.Count; }
        }

        public Vector Element(int i)
        {
            return vectors[i];
        }

        /// <summary>Start and end of every vector as x,y,z floats, the form spk_output_vectors takes.</summary>
        public float[] ToArrayOfFloats()
        {
            int pts = Point.Dimensions * Vector.PointsPerVector;
            float[] a = new float[vectors.Count * pts];
            for (int i = 0; i < vectors.Count; i++)
            {
                Vector v = vectors[i];
                a[i * pts] = v.Start.X;
                a[i * pts + 1] = v.Start.Y;
                a[i * pts + 2] = v.Start.Z;
                a[i * pts + 3] = v.End.X;
                a[i * pts + 4] = v.End.Y;
                a[i * pts + 5] = v.End.Z;
            }
            return a;
        }

        /// <summary>Rotates every vector about the origin by angle radians.</summary>
        public void Rotate(float angle)
        {
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            foreach (Vector v in vectors)
            {
                foreach (Point p in new[] { v.Start, v.End })
                {
                    float x = p.X * c - p.Y * s;
                    p.Y = p.X * s + p.Y * c;
                    p.X = x;
                }
            }
        }

        /// <summary>
        /// Adds to result the vectors of the closed shapes only: runs of joined vectors (each
        /// starting where the one before ends) whose last vector ends where the first starts.
        /// </summary>
        public void RemoveAnyUnclosedShapes(ref VectorList result)
        {
            int first = 0;
            for (int i = 0; i < vectors.Count; i++)
            {
                bool last = i == vectors.Count - 1 || !Same(vectors[i].End, vectors[i + 1].Start);
                if (!last)
                    continue;
                if (Same(vectors[i].End, vectors[first].Start))
                    result.vectors.AddRange(vectors.GetRange(first, i - first + 1));
                first = i + 1;
            }
        }

        static bool Same(Point a, Point b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }
    }
}
