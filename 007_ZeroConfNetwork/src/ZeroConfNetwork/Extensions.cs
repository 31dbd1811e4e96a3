/*
 * Decides which network interfaces can be used for multicast service discovery. An interface
 * passes only if it supports multicast, is up, is not loopback, has IPv4 properties and has an
 * IPv4 unicast address. FilteredAsZeroConfDoes applies that test to an array and keeps the
 * interfaces that pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ZeroConfNetwork
{
    public static class Extensions
    {
        /// <summary>
        /// Returns true when the interface should be skipped, so false means usable; a null
        /// interface or any exception while reading its properties also counts as skipped.
        /// </summary>
        public static bool FilteredInterface(this NetworkInterface iface)
        {
            if (iface == null)
                return true;    // Just go away!
            try
            {
                if (!iface.SupportsMulticast)
                    return true;
                if (iface.OperationalStatus != OperationalStatus.Up)
                    return true;
                if (iface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    return true;

                var ipProps = iface.GetIPProperties();
                var ipv4Props = ipProps.GetIPv4Properties();

                if (ipv4Props == null)
                    return true;

                if (ipProps.UnicastAddresses
                           .FirstOrDefault(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork)?.Address == null)
                    return true;
            }
            catch (Exception ex)
            {
                return true;
            }
            return false;
        }

        public static List<NetworkInterface> FilteredAsZeroConfDoes(this NetworkInterface[] networkInterfaces)
        {
            List<NetworkInterface> rc = new List<NetworkInterface>();

            // A null array yields an empty list rather than null, so callers can always iterate
            // the result.
            if (networkInterfaces != null)
            {
                foreach (NetworkInterface iface in networkInterfaces)
                {
                    if (!iface.FilteredInterface())
                        rc.Add(iface);
                }
            }
            return rc;
        }
    }
}
