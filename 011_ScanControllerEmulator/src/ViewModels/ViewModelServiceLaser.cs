using System.Collections.Generic;
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// View model for Laser related services
    /// </summary>
    public class ViewModelServiceLaser : ViewModelService
    {
        #region Constructors

        /// <summary>
        /// Construct new service
        /// </summary>
        /// <param name="keyList">List of keys to update</param>
        public ViewModelServiceLaser(Dictionary<string, string> keyList) : base(defaultDictionary, keyList)
        {
        }

        /// <summary>
        /// Indicate that this is a laser
        /// </summary>
        public override uint IsLaser
        {
            get
            {
                return 1;
            }
        }
        #endregion

        #region Constant Dictionaries
        /// <summary>
        /// Default dictionary for laser
        /// </summary>
        private static Dictionary<string, string> defaultDictionary = new Dictionary<string, string>()
        {
            { "cmd_port", "1064" },
            { "msg_port", "1065" },
            { "username", "laser" },
            { "configuration_path", "config-input/" },
            { "hostname_file", "hostname" },
            { "ipaddress_file", "ip-address" },
            { "version_path", "update-input" },
            { "ISLOCKED", "NO" }
        };
        #endregion
    }
}
