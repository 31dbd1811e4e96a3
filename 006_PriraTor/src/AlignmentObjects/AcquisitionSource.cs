
/*
 * Names the two image acquisition sources: LiveCamera or ImageDatabase.
 */
namespace PriraTor.AlignmentObjects
{
    public enum AcquisitionSource
    {
        LiveCamera,
        ImageDatabase
    }
}
