/*
 * Holds a Cognex find-ellipse driver for the fixtured toolset base, built either new or from a
 * serialized byte array; both driver accessors share one disposal check.
 */
using PriraTor.AlignmentObjects.CognexDrivers;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;

namespace PriraTor.AlignmentObjects.CognexDrivers.Toolsets
{
    internal class CognexFixturedFindEllipseToolset : CognexFixturedToolset<CognexFindEllipseDriver>
    {
        internal CognexFindEllipseDriver FindEllipseDriver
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
                // Returned through FindEllipseDriver so callers using the common driver type get
                // the same disposal check.
                return FindEllipseDriver;
            }
        }

        internal CognexFixturedFindEllipseToolset()
                : base(new CognexFindEllipseDriver())
        {
        }

        internal CognexFixturedFindEllipseToolset(byte[] serializedFindEllipseObject)
            : base(new CognexFindEllipseDriver(serializedFindEllipseObject))
        {
        }

    }
}
