/*
 * Describes one discovered device: its name, advertised addresses and ports, TXT-derived fields
 * such as user name and keys, and the local interface it was found through. Construction resolves
 * that interface to its first IPv4 address and IPv4 index, falling back to IPAddress.Any and -1. A
 * device is flagged as an emulator when its name contains this computer's name. Equals compares
 * the advertised fields plus interface address and index, and ToString builds a one-line summary
 * that reports keys only as present or absent.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Forms;
using System.Diagnostics;

namespace ZeroConfNetwork
{
    [DebuggerDisplay("{Id} {IpAddressString}")]
    public class ZeroConfDeviceInfo
    {
        #region instance api ...
        /// <summary>
        /// Set only by the three-argument constructor; the laser-style constructor leaves it empty.
        /// </summary>
        public string IpAddressString { get; private set; } = string.Empty;
        public string IpPortString { get; set; } = string.Empty;

        public string MessageIpAddress { get; set; } = string.Empty;
        public string MessageIpPort { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        public string ConfigurationPath { get; set; } = string.Empty;

        public string CommandIpAddress { get; set; } = string.Empty;
        public string CommandIpPort { get; set; } = string.Empty;
        public string IsLocked { get; set; } = string.Empty;
        
        /// <summary>
        /// Read once per process in the static constructor; IsLocalComputer compares device names
        /// against it.
        /// </summary>
        private static string ComputerName { get; set; }

        public bool IsEmulator { get; private set; }

        /// <summary>
        /// Example: Id "lab-pc" flagged as emulator gives "Emulator (lab-pc)"; otherwise the plain
        /// Id.
        /// </summary>
        public string IdDescription => IsEmulator ? "Emulator (" + Id + ")" : Id;

        static ZeroConfDeviceInfo()
        {
            ComputerName = SystemInformation.ComputerName;
        }

        /// <summary>
        /// Returns null when the interface is null, fails the discovery filter, has no IPv4 unicast
        /// address or throws while being read. Otherwise it returns the first IPv4 address and the
        /// IPv4 interface index.
        /// </summary>
        private ZeroConfOutgoingInterfaceInfo FetchOutgoingInterfaceIPDetails(NetworkInterface outgoingInterface)
        {
            ZeroConfOutgoingInterfaceInfo rc = null;
            if (outgoingInterface != null && !outgoingInterface.FilteredInterface())
            {
                try
                {
                    var ipProps = outgoingInterface.GetIPProperties();
                    var address = ipProps.UnicastAddresses
                                         .FirstOrDefault(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork)?.Address;
                    if (address == null)
                        return rc;

                    var interfaceIndex = ipProps.GetIPv4Properties().Index;
                    rc = new ZeroConfOutgoingInterfaceInfo(address, interfaceIndex);
                }
                catch (Exception ex)
                {
                }
            }
            return rc;
        }

        public ZeroConfDeviceInfo(string laserId, NetworkInterface outgoingInterface = null)
        {
            Id = laserId;
            // Example: "dev1" gives "dev1.local.".
            IdWithDotLocalDotExtension = laserId + ".local.";
            IsEmulator = IsLocalComputer(laserId);

            OutgoingInterface = outgoingInterface;
            var info = FetchOutgoingInterfaceIPDetails(outgoingInterface);

            // With these fallbacks, a device without a usable interface gets Any and -1, which
            // GetBonjourInfo then uses as its bind address and client map key.
            OutgoingInterfaceIPv4Address = info?.Address ?? IPAddress.Any;
            OutgoingInterfaceIndex = info?.InterfaceIndex ?? -1;
        }

        /// <summary>
        /// Laser form: command and message addresses are given separately, and IpAddressString
        /// stays empty.
        /// </summary>
        public ZeroConfDeviceInfo(string laserId, string commandIpAddress, string messageIpAddress, NetworkInterface outgoingInterface)
            : this(laserId, outgoingInterface)
        {
            CommandIpAddress = commandIpAddress;
            MessageIpAddress = messageIpAddress;
        }
        public ZeroConfDeviceInfo(string laserId, string ipAddress, NetworkInterface outgoingInterface)
            : this(laserId, outgoingInterface)
        {
            IpAddressString = ipAddress;
        }

        /// <summary>
        /// Case-insensitive substring match, so "MYPC-scanner" matches computer name "mypc"; false
        /// when either name is null or empty.
        /// </summary>
        public bool IsLocalComputer(string scannerName)
        {
            return !string.IsNullOrEmpty(ComputerName) &&
                   !string.IsNullOrEmpty(scannerName) &&
                   scannerName.ToLowerInvariant().Contains(ComputerName.ToLowerInvariant());
        }

        public HttpClient HttpClient { get; set; }
        public NetworkInterface OutgoingInterface { get; private set; }
        public int OutgoingInterfaceIndex { get; private set; }
        public IPAddress OutgoingInterfaceIPv4Address { get; private set; }

        /// <summary>
        /// Bonjour Hostname (e.g. the fqdn of the Bonjour client, not including the ".local" extension at the end)
        /// </summary>
        public string Id { get; private set; }
        /// <summary>
        /// Bonjour Hostname with the .local extension appended.  This is required by .Net Dns API, but Bonjour does not require the .local extension.
        /// </summary>
        public string IdWithDotLocalDotExtension { get; private set; }


        public bool SupportsBonjour { get; set; }
        public string RsaKey { get; set; }
        public string RsaKeyLaser { get; set; }

        /// <summary>
        /// Compares field by field, leaving out HttpClient, OutgoingInterface and the values
        /// derived from Id; a null argument throws. It overloads rather than overrides
        /// Object.Equals.
        /// </summary>
        public bool Equals(ZeroConfDeviceInfo zcdi)
        {
            bool result = false;
            if (IpAddressString == zcdi.IpAddressString &&
                IpPortString == zcdi.IpPortString &&
                Id == zcdi.Id && SupportsBonjour == zcdi.SupportsBonjour && RsaKey == zcdi.RsaKey &&
                MessageIpAddress == zcdi.MessageIpAddress &&
                MessageIpPort == zcdi.MessageIpPort &&
                UserName == zcdi.UserName &&
                ConfigurationPath == zcdi.ConfigurationPath &&
                RsaKeyLaser == zcdi.RsaKeyLaser &&
                CommandIpAddress == zcdi.CommandIpAddress &&
                CommandIpPort == zcdi.CommandIpPort &&
                IsLocked == zcdi.IsLocked &&
                OutgoingInterfaceIPv4Address.Equals(zcdi.OutgoingInterfaceIPv4Address) &&
                OutgoingInterfaceIndex == zcdi.OutgoingInterfaceIndex)
            {
                result = true;
            }
            return result;
        }

        public string IPAddressToString(string caption, string address, string port)
        {
            string portOrNot = !string.IsNullOrEmpty(port) ? ":" + port : string.Empty;
            return caption + " [" + address + portOrNot + "]";
        }


        /// <summary>
        /// Keys appear only as Present or Absent, so their text never enters the summary.
        /// </summary>
        public override string ToString()
        {
            var sep = ", ";
            var sb = new StringBuilder();
            sb.Append("ID: ").Append(IdDescription).Append(sep);
            sb.Append("Interface: ").Append(OutgoingInterfaceIndex).Append(sep);
            sb.Append("User: ").Append(UserName).Append(sep);
            sb.Append(IPAddressToString("IP: ", IpAddressString, IpPortString)).Append(sep);
            sb.Append(IPAddressToString("Message: ", MessageIpAddress, MessageIpPort)).Append(sep);
            sb.Append(IPAddressToString("Command: ", CommandIpAddress, CommandIpPort)).Append(sep);
            sb.Append("RSAKey: ").Append(!string.IsNullOrEmpty(RsaKey) ? "Present" : "Absent").Append(sep);
            sb.Append("RSAKeyLaser: ").Append(!string.IsNullOrEmpty(RsaKeyLaser) ? "Present" : "Absent").Append(sep);
            sb.Append("Config: ").Append(ConfigurationPath).Append(sep);
            sb.Append("Locked: ").Append(IsLocked).Append(sep);
            sb.Append(IPAddressToString("Interface: ", OutgoingInterfaceIPv4Address.ToString(), string.Empty));

            return sb.ToString();
        }
        #endregion instance api ...
    }

    /// <summary>
    /// Carries the address and index found by FetchOutgoingInterfaceIPDetails into the device
    /// constructor.
    /// </summary>
    public class ZeroConfOutgoingInterfaceInfo
    {
        public IPAddress Address { get; private set; }
        public int InterfaceIndex { get; private set; }
        public ZeroConfOutgoingInterfaceInfo(IPAddress address, int interfaceIndex)
        {
            Address = address;
            InterfaceIndex = interfaceIndex;
        }
    }
}
