/*
 * Capture trigger type that adds no members to its base.
 */
namespace PriraTor.AlignmentObjects.Components.Sensors.CaptureTriggers;

public class LDDCaptureTriggerItem : CaptureTriggerBase
{
}
