// Stand-in for the Zeroconf package's IZeroconfHost: a host found by an mDNS query.
using System.Collections.Generic;

namespace Zeroconf
{
    public interface IZeroconfHost
    {
        /// <summary>Instance name of the service, e.g. "ctrlA"</summary>
        string DisplayName { get; }

        /// <summary>IPv4 address of the host, or null when none was announced</summary>
        string IPAddress { get; }

        /// <summary>Services of the host keyed "&lt;DisplayName&gt;.&lt;service type&gt;"</summary>
        IReadOnlyDictionary<string, IService> Services { get; }
    }
}
