using System.ComponentModel;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers
{
    /// <summary>
    /// Wraps a Cognex fixtured toolset.
    /// </summary>
    public class CognexToolsetWrapper
    {
        [Browsable(false)]
        internal CognexFixturedToolset CognexToolset { get; set; }
    }
}
