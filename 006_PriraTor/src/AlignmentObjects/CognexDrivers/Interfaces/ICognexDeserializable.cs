/*
 * Restores a tool from serialized bytes and returns an error message on failure, or clears the
 * tool.
 */
namespace PriraTor.AlignmentObjects.CognexDrivers.Interfaces
{
    internal interface ICognexDeserializable
    {
        bool TryDeserializeTool(byte[] bytes, out string errorMessage);
        void ClearTool();
    }
}
