using System;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math
{
    /// <summary>
    /// Math calculations for Cognex alignment components.
    /// </summary>
    internal static class CognexMathCalculations
    {
        /// <summary>
        /// Calculates the offset between two transformations.
        /// </summary>
        /// <param name="bestResultTransform">The transformation from the best search result.</param>
        /// <param name="anchorPointTransform">The transformation from the training/anchor point.</param>
        /// <param name="rotationAllowed">Indicates whether rotation should be considered in the offset calculation.</param>
        /// <param name="adjustTranslationForRotation">
        /// If <c>true</c> and <paramref name="rotationAllowed"/> is <c>true</c>, applies the "rotate about anchor point"
        /// correction so the result matches the desired toolset convention (origin-at-anchor-rotation).
        /// If <c>false</c>, returns the raw translation delta (useful for standalone locations like Caliper/BarCode which
        /// normally ignore rotation/skew).
        /// </param>
        /// <returns>A Pose representing the calculated offset.</returns>
        internal static Pose CalculateOffset(CogTransform2DLinear bestResultTransform, CogTransform2DLinear anchorPointTransform, bool rotationAllowed, bool adjustTranslationForRotation = true)
        {
            double deltaTranslationX = bestResultTransform.TranslationX - anchorPointTransform.TranslationX;
            double deltaTranslationY = bestResultTransform.TranslationY - anchorPointTransform.TranslationY;
            double angleOffset = 0.0;

            if (rotationAllowed)
            {
                double deltaRotationRadians = bestResultTransform.Rotation - anchorPointTransform.Rotation;
                angleOffset = AngleConverter.RadiansToDegrees(deltaRotationRadians);

                if (adjustTranslationForRotation)
                {
                    // Apply "rotate about anchor point" correction
                    double cosDelta = System.Math.Cos(deltaRotationRadians);
                    double sinDelta = System.Math.Sin(deltaRotationRadians);

                    double anchorX = anchorPointTransform.TranslationX;
                    double anchorY = anchorPointTransform.TranslationY;

                    double deltaXAdjust = anchorX * (1.0 - cosDelta) + anchorY * sinDelta;
                    double deltaYAdjust = anchorY * (1.0 - cosDelta) - anchorX * sinDelta;

                    deltaTranslationX += deltaXAdjust;
                    deltaTranslationY += deltaYAdjust;
                }
            }

            return new Pose(deltaTranslationX, deltaTranslationY, 0, 0, 0, angleOffset);
        }

        /// <summary>
        /// Converts the Offset (delta position) to Displacement (V/ΔX along the axis unit vector).
        /// returns Pose with Y=0 since displacement is a 1D distance along the axis.
        /// </summary>
        /// <param name="offsetResult">The offset result containing X/Y translation in pixels.</param>
        /// <param name="orientationUnitVector">
        /// Orientation unit vector that identifies the measurement axis (e.g., unit vector of point 2 - point 1).
        /// A zero (or near-zero) vector yields a zero displacement.
        /// </param>
        /// <returns>A Pose with Y=0, representing the displacement in pixels.</returns>
        internal static Pose ConvertOffsetToDisplacement(Pose offsetResult, Point2d orientationUnitVector)
        {
            double offsetX = offsetResult.X;
            double offsetY = offsetResult.Y;

            double orientationUnitVectorX = orientationUnitVector.X;
            double orientationUnitVectorY = orientationUnitVector.Y;

            // Normalize in case it isn't already a unit vector
            double magnitude = System.Math.Sqrt(orientationUnitVectorX * orientationUnitVectorX + orientationUnitVectorY * orientationUnitVectorY);
            if (magnitude < 1e-12)
            {
                // Degenerate axis: no direction to project onto.
                offsetResult.X = 0.0;
                offsetResult.Y = 0.0;
                return offsetResult;
            }

            orientationUnitVectorX /= magnitude;
            orientationUnitVectorY /= magnitude;

            // Project offset vector onto orientation unit vector
            offsetResult.X = offsetX * orientationUnitVectorX + offsetY * orientationUnitVectorY;
            offsetResult.Y = 0;

            return offsetResult;
        }
    }
}
