using System;
using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math
{
    /// <summary>
    /// Converts between Cognex 2D transforms and EVRARIA headData/Xform_3d_type values.
    /// </summary>
    internal static class CognexMathConverter
    {
        /// <summary>
        /// Converts a Cognex offset transform into a pose.
        /// </summary>
        /// <param name="offsetTransform">The offset transform.</param>
        /// <returns>A pose containing the offset.</returns>
        internal static Pose TransformationToPose(CogTransform2DLinear offsetTransform)
        {
            if (offsetTransform == null)
                throw new ArgumentNullException(nameof(offsetTransform));

            return new Pose(offsetTransform.TranslationX, offsetTransform.TranslationY, 0, 0, 0, AngleConverter.RadiansToDegrees(offsetTransform.Rotation));
        }

        /// <summary>
        /// Tries to convert a Cognex 2D transformation into a devDept transformation.
        /// </summary>
        /// <param name="cogPatternTransformation">The Cognex transform to convert.</param>
        /// <param name="output">The converted transformation when successful.</param>
        /// <returns><c>true</c> when conversion succeeds; otherwise, <c>false</c>.</returns>
        internal static bool TryCogTransformToDevDeptTransformation(CogTransform2DLinear cogPatternTransformation, out devDept.Geometry.Transformation output)
        {
            output = null;

            if (cogPatternTransformation == null)
                return false;

            double m00 = cogPatternTransformation.GetMatrixElement(0, 0); // xx
            double m01 = cogPatternTransformation.GetMatrixElement(0, 1); // xy
            double m10 = cogPatternTransformation.GetMatrixElement(1, 0); // yx
            double m11 = cogPatternTransformation.GetMatrixElement(1, 1); // yy
            cogPatternTransformation.GetMatrixElementsTranslation(out double x1, out double y1, out _, out _, out double x5, out double y5);

            double[,] d3Matrix =
            {
                { m00, m01, 0d, x5 },
                { m10, m11, 0d, y5 },
                { 0d,  0d,  1d, 0d },
                { 0d,  0d,  0d, 1d }
            };

            output = new devDept.Geometry.Transformation(d3Matrix);
            return true;
        }

        /// <summary>
        /// Converts a Cognex 2D transformation into a devDept transformation.
        /// </summary>
        /// <param name="cogPatternTransformation">The Cognex transform to convert.</param>
        /// <returns>The converted transformation.</returns>
        internal static devDept.Geometry.Transformation CogTransformToDevDeptTransformation(CogTransform2DLinear cogPatternTransformation)
        {
            if (!TryCogTransformToDevDeptTransformation(cogPatternTransformation, out devDept.Geometry.Transformation transform))
                throw new ArgumentNullException(nameof(cogPatternTransformation));

            return transform;
        }

        /// <summary>
        /// Converts common region shapes into a size value.
        /// </summary>
        /// <param name="cogRegion">The region to evaluate.</param>
        /// <returns>A size derived from supported region dimensions.</returns>
        internal static System.Drawing.SizeF CogRegionToSize(ICogRegion cogRegion)
        {
            var foundSize = new System.Drawing.SizeF(1f, 1f);
            if (cogRegion == null)
                return foundSize;

            switch (cogRegion)
            {
                case CogCircle cogCircle:
                    {
                        float radius = (float)(cogCircle.Radius * 2);
                        return new System.Drawing.SizeF(radius, radius);
                    }
                case CogEllipse cogEllipse:
                    return new System.Drawing.SizeF((float)(cogEllipse.RadiusX * 2), (float)(cogEllipse.RadiusY * 2));
                case CogRectangle cogRectangle:
                    return new System.Drawing.SizeF((float)cogRectangle.Width, (float)cogRectangle.Height);
                case CogRectangleAffine cogRectangleAffine:
                    return new System.Drawing.SizeF((float)cogRectangleAffine.SideXLength, (float)cogRectangleAffine.SideYLength);
                default:
                    return foundSize;
            }
        }

        /// <summary>
        /// Converts common region shapes into a transform with translation derived from the region.
        /// </summary>
        /// <param name="cogRegion">The region to evaluate.</param>
        /// <returns>A transform with translation/rotation from the source region when available.</returns>
        internal static CogTransform2DLinear CogRegionToTransform(ICogRegion cogRegion)
        {
            var foundTransform = new CogTransform2DLinear();
            if (cogRegion == null)
                return foundTransform;

            switch (cogRegion)
            {
                case CogCircle cogCircle:
                    foundTransform.TranslationX = cogCircle.CenterX;
                    foundTransform.TranslationY = cogCircle.CenterY;
                    break;
                case CogEllipse cogEllipse:
                    foundTransform.TranslationX = cogEllipse.CenterX;
                    foundTransform.TranslationY = cogEllipse.CenterY;
                    foundTransform.Rotation = cogEllipse.Rotation;
                    break;
                case CogRectangle cogRectangle:
                    foundTransform.TranslationX = cogRectangle.CenterX;
                    foundTransform.TranslationY = cogRectangle.CenterY;
                    break;
                case CogRectangleAffine cogRectangleAffine:
                    foundTransform.TranslationX = cogRectangleAffine.CenterX;
                    foundTransform.TranslationY = cogRectangleAffine.CenterY;
                    foundTransform.Rotation = cogRectangleAffine.Rotation;
                    break;
            }

            return foundTransform;
        }

        /// <summary>
        /// Converts a simplified Cognex transform into a normalized Xform_3d_type representation.
        /// </summary>
        /// <param name="cogTransform">The Cognex transform to convert.</param>
        /// <returns>The converted xform.</returns>
        internal static Xform_3d_type CogTransformToXform3d(CogTransform2DLinear cogTransform)
        {
            if (cogTransform == null)
                return BindableTransform.IDENTITY_TRANSFORM;

            double cosTheta = System.Math.Cos(cogTransform.Rotation);
            double sinTheta = System.Math.Sin(cogTransform.Rotation);
            return new Xform_3d_type()
            {
                Xx = (float)cosTheta,
                Yx = (float)(-sinTheta),
                Zx = 0.0f,
                Dx = (float)cogTransform.TranslationX,
                Xy = (float)sinTheta,
                Yy = (float)cosTheta,
                Zy = 0.0f,
                Dy = (float)cogTransform.TranslationY,
                Xz = 0.0f,
                Yz = 0.0f,
                Zz = 1.0f,
                Dz = 0.0f
            };
        }

        /// <summary>
        /// Converts an Xform_3d_type into a simplified Cognex transform.
        /// </summary>
        /// <param name="xform">The xform to convert.</param>
        /// <returns>The converted Cognex transform.</returns>
        internal static CogTransform2DLinear Xform3dToCogTransform(Xform_3d_type xform)
        {
            return new CogTransform2DLinear()
            {
                TranslationX = xform.Dx,
                TranslationY = xform.Dy,
                Rotation = System.Math.Atan2(xform.Xy, xform.Xx)
            };
        }
    }
}
