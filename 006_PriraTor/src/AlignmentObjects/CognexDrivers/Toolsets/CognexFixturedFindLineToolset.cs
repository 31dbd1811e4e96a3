/*
 * Couples a Cognex find-line driver to the generic fixtured toolset base, creating it empty or
 * from serialized bytes and exposing it under both its own type and the common driver type.
 */
using PriraTor.AlignmentObjects.CognexDrivers;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;

namespace PriraTor.AlignmentObjects.CognexDrivers.Toolsets
{
    public class CognexFixturedFindLineToolset : CognexFixturedToolset<CognexFindLineDriver>
    {
        internal CognexFindLineDriver FindLineDriver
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
                return FindLineDriver;
            }
        }

        internal CognexFixturedFindLineToolset()
                : base(new CognexFindLineDriver())
        {
        }

        /// <summary>
        /// The bytes go straight to the driver constructor; this class does not inspect them.
        /// </summary>
        internal CognexFixturedFindLineToolset(byte[] serializedFindLineObject)
            : base(new CognexFindLineDriver(serializedFindLineObject))
        {
        }

    }
}
