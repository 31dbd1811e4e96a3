/*
 * Checks whether a tool value belongs to a fixed set of six AlignmentComponentTools members, for
 * callers that handle those tools alike.
 */
namespace PriraTor.AlignmentObjects.HelperClasses
{
    static class AlignmentComponentToolsHelper
    {
        internal static bool IsCognexTool(AlignmentComponentTools inputTool)
        {
            // Returns true only for the six values listed. Every other value returns false.
            return inputTool == AlignmentComponentTools.DetectorCognexPatMax ||
                   inputTool == AlignmentComponentTools.DetectorCognexCaliper ||
                   inputTool == AlignmentComponentTools.DetectorCognexBlob ||
                   inputTool == AlignmentComponentTools.DetectorCognexFindLine ||
                   inputTool == AlignmentComponentTools.DetectorCognexFindCircle ||
                   inputTool == AlignmentComponentTools.DetectorCognexFindEllipse;
        }
    }
}
