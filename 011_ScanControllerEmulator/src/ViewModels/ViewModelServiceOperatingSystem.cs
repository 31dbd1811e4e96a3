using System.Collections.Generic;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// View model for operating system related services
    /// </summary>
    public class ViewModelServiceOperatingSystem : ViewModelService
    {
        #region Constructors

        /// <summary>
        /// Construct new service
        /// </summary>
        /// <param name="keyList">List of keys to update</param>
        public ViewModelServiceOperatingSystem(Dictionary<string, string> keyList) : base(defaultDictionary, keyList)
        {
        }

        /// <summary>
        /// Indicate that this is not a laser
        /// </summary>
        public override uint IsLaser
        {
            get
            {
                return 0;
            }
        }
        #endregion

        #region Constant Dictionaries
        /// <summary>
        /// Default dictionary for operating system
        /// </summary>
        private static Dictionary<string, string> defaultDictionary = new Dictionary<string, string>()
        {
            { "username", "laser" },
            { "version-path", "update-input" },
            { "configuration-path", "config-input/" },
            { "ipaddress-file", "ip-address" },
            { "hostname-file", "hostname" },
            { "probe-port", "3333" }
        };
        #endregion
    }
}
