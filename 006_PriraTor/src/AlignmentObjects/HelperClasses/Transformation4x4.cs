using System;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    public class Transformation4x4
    {
        private float[,] m;

        public float[,] Matrix => m;

        public Transformation4x4()
        {
            m = new float[4, 4];
            SetIdentity();
        }

        /// <summary>
        /// Gets or sets the element at the specified row and column.
        /// </summary>
        public float this[int row, int col]
        {
            get
            {
                if (row < 0 || row >= 4 || col < 0 || col >= 4)
                    throw new IndexOutOfRangeException("Matrix indices must be in the range [0, 3].");
                return m[row, col];
            }
            set
            {
                if (row < 0 || row >= 4 || col < 0 || col >= 4)
                    throw new IndexOutOfRangeException("Matrix indices must be in the range [0, 3].");
                m[row, col] = value;
            }
        }

        /// <summary>
        /// Sets the matrix to the identity matrix.
        /// </summary>
        public void SetIdentity()
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m[i, j] = (i == j) ? 1f : 0f;
                }
            }
        }

        /// <summary>
        /// Creates a translation matrix.
        /// </summary>
        public static Transformation4x4 CreateTranslation(float x, float y, float z)
        {
            var translationMatrix = new Transformation4x4();
            translationMatrix[0, 3] = x;
            translationMatrix[1, 3] = y;
            translationMatrix[2, 3] = z;
            return translationMatrix;
        }

        /// <summary>
        /// Creates a scaling matrix.
        /// </summary>
        public static Transformation4x4 CreateScale(float x, float y, float z)
        {
            var scaleMatrix = new Transformation4x4();
            scaleMatrix[0, 0] = x;
            scaleMatrix[1, 1] = y;
            scaleMatrix[2, 2] = z;
            return scaleMatrix;
        }

        /// <summary>
        /// Creates a 2D rotation matrix in the XY plane (around the Z axis).
        /// </summary>
        public static Transformation4x4 CreateRotationZ(float radians)
        {
            var rotationMatrix = new Transformation4x4();
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);

            rotationMatrix[0, 0] = cos;
            rotationMatrix[0, 1] = -sin;
            rotationMatrix[1, 0] = sin;
            rotationMatrix[1, 1] = cos;

            return rotationMatrix;
        }

        /// <summary>
        /// Multiplies two matrices.
        /// </summary>
        public static Transformation4x4 Multiply(Transformation4x4 a, Transformation4x4 b)
        {
            var result = new Transformation4x4();

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    result[i, j] = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        result[i, j] += a[i, k] * b[k, j];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Multiplies two matrices using the * operator.
        /// </summary>
        public static Transformation4x4 operator *(Transformation4x4 a, Transformation4x4 b)
        {
            return Multiply(a, b);
        }

        /// <summary>
        /// Inverts the matrix.
        /// Throws an exception if the matrix is not invertible.
        /// </summary>
        public Transformation4x4 Invert()
        {
            var invMatrix = new Transformation4x4();
            float[,] a = (float[,])m.Clone();
            float[,] inv = invMatrix.m;

            // Initialize inv as the identity matrix.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    inv[i, j] = (i == j) ? 1f : 0f;
                }
            }

            // Gaussian elimination with partial pivoting.
            for (int col = 0; col < 4; col++)
            {
                // Find the row with the largest absolute value in the current column.
                float maxVal = Math.Abs(a[col, col]);
                int maxRow = col;
                for (int r = col + 1; r < 4; r++)
                {
                    if (Math.Abs(a[r, col]) > maxVal)
                    {
                        maxVal = Math.Abs(a[r, col]);
                        maxRow = r;
                    }
                }

                if (maxVal == 0)
                    throw new InvalidOperationException("Matrix is not invertible.");

                // Swap rows if needed.
                if (maxRow != col)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        float tmp = a[col, j];
                        a[col, j] = a[maxRow, j];
                        a[maxRow, j] = tmp;

                        tmp = inv[col, j];
                        inv[col, j] = inv[maxRow, j];
                        inv[maxRow, j] = tmp;
                    }
                }

                // Normalize the pivot row.
                float pivot = a[col, col];
                for (int j = 0; j < 4; j++)
                {
                    a[col, j] /= pivot;
                    inv[col, j] /= pivot;
                }

                // Eliminate the current column in all other rows.
                for (int i = 0; i < 4; i++)
                {
                    if (i != col)
                    {
                        float factor = a[i, col];
                        for (int j = 0; j < 4; j++)
                        {
                            a[i, j] -= factor * a[col, j];
                            inv[i, j] -= factor * inv[col, j];
                        }
                    }
                }
            }
            return invMatrix;
        }

        /// <summary>
        /// Returns a string representing the matrix.
        /// </summary>
        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < 4; i++)
            {
                s += "[ ";
                for (int j = 0; j < 4; j++)
                {
                    s += string.Format("{0,6:F2} ", m[i, j]);
                }
                s += "]\n";
            }
            return s;
        }
    }
}
