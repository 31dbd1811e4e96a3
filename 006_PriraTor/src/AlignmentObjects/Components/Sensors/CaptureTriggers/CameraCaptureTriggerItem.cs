/*
 * Capture trigger carrying a 3D location, set from a capture's adjusted location.
 */
using PriraTor.AlignmentObjects.HelperClasses.Point;

namespace PriraTor.AlignmentObjects.Components.Sensors.CaptureTriggers;

public class CameraCaptureTriggerItem : CaptureTriggerBase
{
    public Point3d TriggerLocation { get; set; }
}
