/*
 * Wraps a Cognex caliper driver as a fixtured toolset: the parameterless constructor creates a new
 * driver, the byte-array constructor restores one from serialized data, and the generic base keeps
 * it.
 */
using PriraTor.AlignmentObjects.CognexDrivers;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;

namespace PriraTor.AlignmentObjects.CognexDrivers.Toolsets
{
    public class CognexFixturedCaliperToolset : CognexFixturedToolset<CognexCaliperDriver>
    {
        internal CognexCaliperDriver CaliperDriver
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
                // Routing through CaliperDriver makes the base-typed accessor run the same
                // disposal check.
                return CaliperDriver;
            }
        }

        internal CognexFixturedCaliperToolset()
            : base(new CognexCaliperDriver())
        {
        }

        internal CognexFixturedCaliperToolset(byte[] serializedCaliperObject)
            : base(new CognexCaliperDriver(serializedCaliperObject))
        {
        }

    }
}
