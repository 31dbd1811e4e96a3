/*
 * Wraps a Cognex blob driver as a fixtured toolset: one constructor makes a new driver, the other
 * rebuilds one from serialized bytes, and both hand it to the generic base.
 */
using PriraTor.AlignmentObjects.CognexDrivers;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;

namespace PriraTor.AlignmentObjects.CognexDrivers.Toolsets
{
    public class CognexFixturedBlobToolset : CognexFixturedToolset<CognexBlobDriver>
    {
        internal CognexBlobDriver BlobDriver
        {
            get
            {
                ThrowIfDisposed();
                return CogDriver;
            }
        }

        internal override CognexVisionProDriver CognexDriver
        {
            get
            {
                // Goes through BlobDriver, so the disposal check also guards access through the
                // common driver type.
                return BlobDriver;
            }
        }

        internal CognexFixturedBlobToolset()
            : base(new CognexBlobDriver())
        {
        }

        internal CognexFixturedBlobToolset(byte[] serializedBlobObject)
            : base(new CognexBlobDriver(serializedBlobObject))
        {
        }

    }
}
