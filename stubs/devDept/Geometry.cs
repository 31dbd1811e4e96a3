/*
 * Stand-in for the Eyeshot geometry types the suite calls (namespace devDept.Geometry): a 4x4
 * homogeneous Transformation with real matrix maths, Point3D, Vector3D, and the Point and Line
 * types that the code names. Nothing of a CAD system.
 */
using System;

namespace devDept.Geometry
{
    /// <summary>A 4x4 homogeneous transformation; Matrix[row, column], points are columns.</summary>
    public class Transformation
    {
        public double[,] Matrix { get; private set; }

        /// <summary>The identity.</summary>
        public Transformation() : this(1.0) { }

        /// <summary>A uniform scaling by <paramref name="scale"/> (1 gives the identity).</summary>
        public Transformation(double scale)
        {
            Matrix = new double[4, 4];
            Matrix[0, 0] = Matrix[1, 1] = Matrix[2, 2] = scale;
            Matrix[3, 3] = 1.0;
        }

        /// <summary>A copy of the given 4x4 matrix.</summary>
        public Transformation(double[,] matrix)
        {
            Matrix = (double[,])matrix.Clone();
        }

        public double this[int row, int column]
        {
            get => Matrix[row, column];
            set => Matrix[row, column] = value;
        }

        /// <summary>Sets this to the rotation by <paramref name="angle"/> radians about <paramref name="axis"/>.</summary>
        public void Rotation(double angle, Vector3D axis)
        {
            double len = Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z);
            double x = axis.X / len, y = axis.Y / len, z = axis.Z / len;
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix = new double[,]
            {
                { t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0 },
                { t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0 },
                { t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0 },
                { 0, 0, 0, 1 }
            };
        }

        /// <summary>Sets this to the translation by (dx, dy, dz).</summary>
        public void Translation(double dx, double dy, double dz)
        {
            Matrix = new Transformation().Matrix;
            Matrix[0, 3] = dx;
            Matrix[1, 3] = dy;
            Matrix[2, 3] = dz;
        }

        /// <summary>Sets this to the scaling by (sx, sy, sz).</summary>
        public void Scale(double sx, double sy, double sz)
        {
            Matrix = new Transformation().Matrix;
            Matrix[0, 0] = sx;
            Matrix[1, 1] = sy;
            Matrix[2, 2] = sz;
        }

        /// <summary>Sets this to this * other.</summary>
        public void Multiply(Transformation other)
        {
            Matrix = (this * other).Matrix;
        }

        /// <summary>Inverts this in place (Gauss-Jordan with partial pivoting).</summary>
        public void Invert()
        {
            const int n = 4;
            double[,] a = (double[,])Matrix.Clone();
            double[,] inv = new Transformation().Matrix;
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < n; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
                if (a[pivot, col] == 0)
                    throw new InvalidOperationException("The transformation is singular.");
                for (int k = 0; k < n; k++)
                {
                    (a[col, k], a[pivot, k]) = (a[pivot, k], a[col, k]);
                    (inv[col, k], inv[pivot, k]) = (inv[pivot, k], inv[col, k]);
                }
                double p = a[col, col];
                for (int k = 0; k < n; k++) { a[col, k] /= p; inv[col, k] /= p; }
                for (int r = 0; r < n; r++)
                {
                    if (r == col) continue;
                    double f = a[r, col];
                    for (int k = 0; k < n; k++) { a[r, k] -= f * a[col, k]; inv[r, k] -= f * inv[col, k]; }
                }
            }
            Matrix = inv;
        }

        public static Transformation operator *(Transformation left, Transformation right)
        {
            var result = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        result[i, j] += left.Matrix[i, k] * right.Matrix[k, j];
            return new Transformation(result);
        }
    }

    public class Point3D
    {
        public Point3D() { }

        public Point3D(double x, double y) : this(x, y, 0) { }

        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class Vector3D : Point3D
    {
        public Vector3D(double x, double y, double z) : base(x, y, z) { }

        public static Vector3D AxisX => new Vector3D(1, 0, 0);
        public static Vector3D AxisY => new Vector3D(0, 1, 0);
        public static Vector3D AxisZ => new Vector3D(0, 0, 1);
    }

    /// <summary>Named by the code's using lines only.</summary>
    public class Point
    {
    }

    public class Line
    {
        public Line(Point3D start, Point3D end) { StartPoint = start; EndPoint = end; }

        public Point3D StartPoint { get; }
        public Point3D EndPoint { get; }
    }
}
