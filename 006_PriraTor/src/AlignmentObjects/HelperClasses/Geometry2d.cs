/*
 * Rotates points about a centre and builds the four corners of a rotated rectangle in the X/Y
 * plane, keeping the centre's Z. Each method has an angle overload and a cos/sin overload, so
 * callers placing many points can share one trig evaluation. BuildOutlineCorners computes the pair
 * once and passes it to all four corner calls.
 */
using System;
using System.Collections.Generic;
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal static class Geometry2d
    {
        public static Point3d RotateAroundCenter(
            Point3d center,
            double localX,
            double localY,
            double angleRadians)
        {
            return RotateAroundCenter(center, localX, localY, Math.Cos(angleRadians), Math.Sin(angleRadians));
        }
        /// <summary>
        /// Applies the standard rotation to the offset, adds it to the centre and narrows to float.
        /// Example: centre (10,5) and offset (2,0) at 90 degrees give cos 0 and sin 1, an offset of
        /// (0,2) and the point (10,7).
        /// </summary>
        public static Point3d RotateAroundCenter(
            Point3d center,
            double localX,
            double localY,
            double cosAngle,
            double sinAngle)
        {
            double rotatedOffsetX = localX * cosAngle - localY * sinAngle;
            double rotatedOffsetY = localX * sinAngle + localY * cosAngle;

            return new Point3d(
                (float)(center.X + rotatedOffsetX),
                (float)(center.Y + rotatedOffsetY),
                (float)center.Z);
        }

        public static IReadOnlyList<Point3d> BuildOutlineCorners(
            Point3d center,
            double halfWidth,
            double halfHeight,
            double angleRadians)
        {
            return BuildOutlineCorners(center, halfWidth, halfHeight, Math.Cos(angleRadians), Math.Sin(angleRadians));
        }
        /// <summary>
        /// Corners come in order around the rectangle starting at (-halfWidth,-halfHeight), so
        /// consecutive entries, with the last back to the first, form its edges. A zero angle gives
        /// the axis-aligned box.
        /// </summary>
        public static IReadOnlyList<Point3d> BuildOutlineCorners(
            Point3d center,
            double halfWidth,
            double halfHeight,
            double cosAngle,
            double sinAngle)
        {
            return new[]
            {
            RotateAroundCenter(center, -halfWidth, -halfHeight, cosAngle, sinAngle),
            RotateAroundCenter(center,  halfWidth, -halfHeight, cosAngle, sinAngle),
            RotateAroundCenter(center,  halfWidth,  halfHeight, cosAngle, sinAngle),
            RotateAroundCenter(center, -halfWidth,  halfHeight, cosAngle, sinAngle),
        };
        }
    }
}
