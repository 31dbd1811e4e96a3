/*
 * Exposes an object's state as a serialized byte array.
 */
namespace PriraTor.AlignmentObjects.CognexDrivers.Interfaces
{
    public interface ICognexSerializable
    {
        byte[] GetSerialization();
    }
}
