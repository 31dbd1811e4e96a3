/*
 * Base for capture triggers; Owner holds the object that created it.
 */
namespace PriraTor.AlignmentObjects.Components.Sensors.CaptureTriggers;

public abstract class CaptureTriggerBase
{
    public object Owner { get; set; }
}
