/*
 * Offers one shared entry point that runs a single discovery pass with a fresh ZeroConf object and
 * returns the devices it found. The pass either blocks the caller or runs on a thread-pool task.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Forms;

using ZeroConfNetwork.Properties;

using FirmwareUpdateUtilities.Interfaces;

namespace ZeroConfNetwork
{
    public sealed class ZeroConfDevices
    {
        private static ZeroConfDevices instance = null;
        private ZeroConfDevices() { }

        /// <summary>
        /// The instance is created on first access.
        /// </summary>
        public static ZeroConfDevices Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ZeroConfDevices();
                }
                return instance;
            }
        }

        public List<ZeroConfDeviceInfo> CheckOnce(ILoggingWindow loggingWindow)
        {
            var newZeroConfStuff = new ZeroConf(loggingWindow);
            newZeroConfStuff.GetBonjourInfo();
            
            return newZeroConfStuff.ZeroConfDevices;
        }

        public async Task<List<ZeroConfDeviceInfo>> CheckOnceAsync(ILoggingWindow loggingWindow)
        {
            var newZeroConfStuff = new ZeroConf(loggingWindow);
            // Task.Run moves the blocking probe off the caller's thread; the list returned is the
            // one the pass left in ZeroConfDevices.
            await Task.Run(() => newZeroConfStuff.GetBonjourInfo());

            return newZeroConfStuff.ZeroConfDevices;
        }
    }
}
