/*
 * Describes the scanner and its usable scan field in millimeters, for bounds checks.
 * ScannerProperties carries the scanner handle, the units and a CanvasBounds3d. CanvasBounds3d
 * orders each axis when it is constructed, so Min is never above Max, and Contains and ContainsAll
 * can therefore use plain inclusive comparisons. ExceedsSpan compares a length against an optional
 * span. CanvasBoundsCheckRequest packages the points and the Z decision that a caller hands to
 * ContainsAll.
 */
using PriraTor.AlignmentObjects.ExpandableObjectConverters;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon;
using ScanPackHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace PriraTor.AlignmentObjects.DataInterface
{
    /// <summary>
    /// Scanner related preferences operated on by the <see cref="DataInterface"/>  
    /// </summary>
    public class ScannerProperties : DisposeBase
    {
        public uint ScannerHandle { get; set; }

        public UserUnits Units { get; set; }

        public CanvasBounds3d CanvasBounds { get; set; }
    }

    /// <summary>
    /// Immutable 3-dimensional integration-usable bounds in millimeters.
    /// WHY: One contiguous object is useful for validation and repair requests.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CanvasBounds3d
    {
        /// <summary>Minimum scan field X coordinate, in millimeters.</summary>
        public float XMin { get; }

        /// <summary>Maximum scan field X coordinate, in millimeters.</summary>
        public float XMax { get; }

        /// <summary>Minimum scan field Y coordinate, in millimeters.</summary>
        public float YMin { get; }

        /// <summary>Maximum scan field Y coordinate, in millimeters.</summary>
        public float YMax { get; }

        /// <summary>Minimum scan field Z coordinate, in millimeters.</summary>
        public float ZMin { get; }

        /// <summary>Maximum scan field Z coordinate, in millimeters.</summary>
        public float ZMax { get; }

        /// <summary>Total X travel, in millimeters.</summary>
        public float XSpan
        {
            // The ordering done in the constructor keeps every span at zero or above. For example,
            // XMin -50 and XMax 50 give 100.
            get { return XMax - XMin; }
        }

        /// <summary>Total Y travel, in millimeters.</summary>
        public float YSpan
        {
            get { return YMax - YMin; }
        }

        /// <summary>Total Z travel, in millimeters.</summary>
        public float ZSpan
        {
            get { return ZMax - ZMin; }
        }

        /// <summary>
        /// Creates bounds after normalizing each axis so Min is actually less than or equal to Max.
        /// </summary>
        /// <param name="xStart">First X boundary.</param>
        /// <param name="xEnd">Second X boundary.</param>
        /// <param name="yStart">First Y boundary.</param>
        /// <param name="yEnd">Second Y boundary.</param>
        /// <param name="zStart">First Z boundary.</param>
        /// <param name="zEnd">Second Z boundary.</param>
        public CanvasBounds3d(
            float xStart,
            float xEnd,
            float yStart,
            float yEnd,
            float zStart,
            float zEnd)
        {
            // The boundaries may arrive in either order. For example, xStart 50 and xEnd -50 give
            // XMin -50 and XMax 50.
            OrderMinMax(xStart, xEnd, out var xMin, out var xMax);
            OrderMinMax(yStart, yEnd, out var yMin, out var yMax);
            OrderMinMax(zStart, zEnd, out var zMin, out var zMax);

            XMin = xMin;
            XMax = xMax;
            YMin = yMin;
            YMax = yMax;
            ZMin = zMin;
            ZMax = zMax;
        }

        /// <summary>
        /// Tests whether a point is inside the bounds.
        /// WHY: Graphics Eyeshot remains the geometry owner, while integration code supplies limits.
        /// </summary>
        /// <param name="point">Candidate millimeter point.</param>
        /// <param name="includeZ">When true, the Z axis must also be in range.</param>
        /// <returns>True when all checked dimensions are inside the bounds.</returns>
        public bool Contains(Point3d point, bool includeZ)
        {
            if (point == null)
            {
                // A null point counts as outside the bounds.
                return false;
            }

            // The edges are inclusive, so an X equal to XMin or XMax passes.
            if (point.X < XMin || point.X > XMax)
            {
                return false;
            }

            if (point.Y < YMin || point.Y > YMax)
            {
                return false;
            }

            // With includeZ false the Z value is never read, so placeholder Z values cannot fail
            // the check.
            if (includeZ)
            {
                if (point.Z < ZMin || point.Z > ZMax)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reports whether every supplied point is inside the bounds.
        /// WHY: Calibration, alignment, detector, secondary, and run-graph points travel together.
        /// </summary>
        /// <param name="points">Millimeter points to check.</param>
        /// <param name="includeZ">When true, the Z axis must also be in range.</param>
        /// <returns>True when every supplied point is inside the bounds.</returns>
        public bool ContainsAll(IEnumerable<Point3d> points, bool includeZ)
        {
            if (points == null)
            {
                // A null sequence passes, just as an empty one does, because no point lies
                // outside.
                return true;
            }

            foreach (var point in points)
            {
                // Stops at the first point outside, and later points are not examined.
                if (!Contains(point, includeZ))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Formats the bounds for debugging output in trace logs.</summary>
        public override string ToString()
        {
            // InvariantCulture keeps a period as the decimal separator whatever the machine's
            // culture is.
            return string.Format(
                CultureInfo.InvariantCulture,
                "X[{0}, {1}] Y[{2}, {3}] Z[{4}, {5}]",
                XMin,
                XMax,
                YMin,
                YMax,
                ZMin,
                ZMax);
        }

        /// <summary>
        /// Returns false when no span is given or the span is zero or below, so those cases mean no
        /// limit. valueMm 120 against spanMm 100 gives true, against 0 gives false, and a value
        /// equal to the span gives false.
        /// </summary>
        public static bool ExceedsSpan(double valueMm, float? spanMm)
        {
            return spanMm.HasValue && spanMm.Value > 0f && valueMm > spanMm.Value;
        }

        private static void OrderMinMax(float a, float b, out float min, out float max)
        {
            // Equal values take this branch. Swapping in the other branch keeps min at or below
            // max.
            if (a <= b)
            {
                min = a;
                max = b;
            }
            else
            {
                min = b;
                max = a;
            }
        }
    }

    /// <summary>
    /// One immutable bounds-check request in millimeters.
    /// WHY: Higher layers should ask for validation through stable data rather than by calling
    /// scan-owner bounds operations directly.
    /// </summary>
    public class CanvasBoundsCheckRequest
    {
        /// <summary>Millimeter points to validate; when Z is omitted the caller has assigned placeholder values.</summary>
        public IReadOnlyList<Point3d> Points { get; }

        /// <summary>True when all coordinates are meaningful. False means Z was omitted and only X/Y should be checked.</summary>
        public bool IncludeZ { get; }

        /// <summary>Builds a point request with an explicit Z participation decision.</summary>
        public CanvasBoundsCheckRequest(IReadOnlyList<Point3d> points, bool includeZ)
        {
            // A null list becomes an empty array, so Points is never null, and ContainsAll over it
            // passes.
            Points = points ?? Array.Empty<Point3d>();
            IncludeZ = includeZ;
        }
    }
}
