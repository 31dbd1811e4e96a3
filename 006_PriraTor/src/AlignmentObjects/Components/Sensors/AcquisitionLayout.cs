/*
 * Holds the finished result of an acquisition grid: each AcquisitionLayoutPoint pairs a grid cell
 * index with a capture center and an adjusted location, and AcquisitionLayout bundles those points
 * with row and column counts, spacing, rotation and outline corners. Both types have internal
 * constructors, so only code in this assembly can build them, and every property is get-only and
 * set once there.
 */
using System.Collections.Generic;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    /// <summary>
    /// One cell of the layout, addressed by GridX and GridY, with two positions: the capture center
    /// and the adjusted location.
    /// </summary>
    public sealed class AcquisitionLayoutPoint
    {
        internal AcquisitionLayoutPoint(
            int gridX,
            int gridY,
            Point3d captureCenter,
            Point3d adjustedLocation)
        {
            GridX = gridX;
            GridY = gridY;
            CaptureCenter = captureCenter;
            AdjustedLocation = adjustedLocation;
        }

        public int GridX { get; }

        public int GridY { get; }

        public Point3d CaptureCenter { get; }

        public Point3d AdjustedLocation { get; }
    }

    public sealed class AcquisitionLayout
    {
        /// <summary>
        /// Stores the two lists by reference as passed, so the layout's contents stay fixed only
        /// while the caller leaves those lists alone.
        /// </summary>
        internal AcquisitionLayout(
            int rows,
            int columns,
            double captureSpacingX,
            double captureSpacingY,
            double gridRotationRadians,
            IReadOnlyList<AcquisitionLayoutPoint> acquisitionPoints,
            IReadOnlyList<Point3d> outlineCorners)
        {
            Rows = rows;
            Columns = columns;
            CaptureSpacingX = captureSpacingX;
            CaptureSpacingY = captureSpacingY;
            GridRotationRadians = gridRotationRadians;
            AcquisitionPoints = acquisitionPoints;
            OutlineCorners = outlineCorners;
        }

        public int Rows { get; }

        public int Columns { get; }

        public double CaptureSpacingX { get; }

        public double CaptureSpacingY { get; }

        public double GridRotationRadians { get; }

        public IReadOnlyList<AcquisitionLayoutPoint> AcquisitionPoints { get; }

        public IReadOnlyList<Point3d> OutlineCorners { get; }
    }
}
