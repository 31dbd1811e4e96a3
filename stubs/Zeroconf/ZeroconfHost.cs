// Stand-in for the Zeroconf package's host and service results, filled from mDNS answers.
using System.Collections.Generic;

namespace Zeroconf
{
    internal class ZeroconfHost : IZeroconfHost, IService
    {
        public string DisplayName { get; set; }
        public string IPAddress { get; set; }
        public Dictionary<string, IService> ServiceMap { get; } = new Dictionary<string, IService>();
        public IReadOnlyDictionary<string, IService> Services => ServiceMap;
        public List<IReadOnlyDictionary<string, string>> PropertyList { get; } = new List<IReadOnlyDictionary<string, string>>();
        public IReadOnlyList<IReadOnlyDictionary<string, string>> Properties => PropertyList;
    }
}
