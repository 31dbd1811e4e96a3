using FirmwareUpdateUtilities;
using System.Collections.Generic;

namespace FirmwareUpdate.ViewModels
{
    /// <summary>
    /// Multimap - ControllerVersionInfo key to ViewModelFilesToProcess value
    /// </summary>
    public class VersionFilesMap : SortedDictionary<ControllerVersionInfo, ViewModelFilesToProcess>
    {
        public VersionFilesMap(Comparer<ControllerVersionInfo> comparer) : base(comparer)
        {

        }
    }
}
