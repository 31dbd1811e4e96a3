using PriraTor.AlignmentObjects.HelperClasses.Location;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using System.Collections.Generic;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    public interface ICameraSensor
    {
        Location3d Location3d { get; }
        long ExcludedDowntimeUs { get; }

        /// <summary>
        /// The first scanner-frame number of the active scan program region.
        /// </summary>
        uint ScannerStartFrame { get; }

        /// <summary>
        /// The last scanner-frame number of the active scan program region.
        /// </summary>
        uint ScannerEndFrame { get; }

        IReadOnlyList<Point3d> GetCaptureOutlineCorners();
        IReadOnlyList<Point3d> GetCaptureCenters();
    }
}
