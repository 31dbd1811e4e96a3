/*
 * Holds the discovered device info for one controller and lets derived classes prefix messages
 * with a description of that device.
 */
using System;
using ZeroConfNetwork;
using System.Runtime.CompilerServices;

namespace ZenroFen.Model
{
    public class ControllerConfiguration
    {
        /// <summary>
        /// Reads through LaserInfo, so it throws when the object was built with a null device.
        /// </summary>
        public bool IsEmulator => LaserInfo.IsEmulator;
        public ControllerConfiguration(ZeroConfDeviceInfo laserInfo)
        {
            LaserInfo = laserInfo;
        }
        public ZeroConfDeviceInfo LaserInfo { get; private set;}

        protected string PrependHostInfo(Exception x)
        {
            return PrependHostInfo(x.ToString());
        }
        /// <summary>
        /// Null text is treated as empty, giving the device description followed by a single space.
        /// </summary>
        protected string PrependHostInfo(string outstring)
        {
            if(outstring == null)
            {
                outstring = string.Empty;
            }
            return UtilityMethods.ConstructDeviceDescriptionWithTitle(LaserInfo, null) + " " + outstring;
        }
    }
}
