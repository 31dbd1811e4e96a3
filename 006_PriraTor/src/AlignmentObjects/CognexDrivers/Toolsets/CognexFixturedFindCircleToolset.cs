/*
 * Wraps a Cognex find-circle driver as an internal fixtured toolset, creating the driver fresh or
 * from serialized bytes and passing it to the generic base, which holds it as CogDriver.
 */
using PriraTor.AlignmentObjects.CognexDrivers;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;

namespace PriraTor.AlignmentObjects.CognexDrivers.Toolsets
{
    internal class CognexFixturedFindCircleToolset : CognexFixturedToolset<CognexFindCircleDriver>
    {
        internal CognexFindCircleDriver FindCircleDriver
        {
            get
            {
                // Runs the disposal check before handing out the driver; CognexDriver also passes
                // through here.
                ThrowIfDisposed();
                return CogDriver;
            }
        }

        internal override CognexVisionProDriver CognexDriver
        {
            get
            {
                return FindCircleDriver;
            }
        }

        internal CognexFixturedFindCircleToolset()
            : base(new CognexFindCircleDriver())
        {
        }

        internal CognexFixturedFindCircleToolset(byte[] serializedFindCircleObject)
            : base(new CognexFindCircleDriver(serializedFindCircleObject))
        {
        }

    }
}
