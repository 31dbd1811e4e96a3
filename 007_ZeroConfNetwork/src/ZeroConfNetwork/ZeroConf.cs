/*
 * Discovers devices on the local network by resolving two DNS-SD service types over each usable
 * interface, then turns the answers into device records. GetBonjourInfo first runs
 * BonjourReadInfo, which fills the two per-interface result lists. It then calls ProcessResults
 * for the OS service and then for the laser service, and finally gives each device an HttpClient
 * bound to its interface's IPv4 address. The laser pass merges into devices found by the OS pass,
 * so the OS pass must run first. HttpClients are cached per interface index in a static map shared
 * by all instances.
 */
using System;
using System.Collections.Generic;
using Zeroconf;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using System.Net.NetworkInformation;
using FirmwareUpdateUtilities.Interfaces;
using ZeroConfNetwork.Properties;
using System.Net;
using System.Net.Http;
using System.Timers;
using ThreeDScanning;
using System.Reflection;

namespace ZeroConfNetwork
{
    public class ZeroConf
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private const string IPGOS_TCP_lOCAL  = "_ipgos._tcp.local.";
        private const string IPGLASER_TCP_lOCAL = "_ipglaser._tcp.local.";

        private FirmwareUpdateUtilities.Interfaces.ILoggingWindow loggingWindow;

        /// <summary>
        /// Per-interface resolve results, rebuilt on each BonjourReadInfo call and consumed by
        /// ProcessResults.
        /// </summary>
        private List<ZeroConfInterfacePair> evrariaLaserResults;
        private List<ZeroConfInterfacePair> evrariaOsResults;

        /// <summary>
        /// Static, so the interface-count log line appears only on the first read in the process,
        /// across all ZeroConf instances.
        /// </summary>
        private static bool firstBonjourReadInfo = true;

        /// <summary>
        /// Keyed by interface index; each client binds outgoing connections to that interface's
        /// address and is reused by every later device on the same index.
        /// </summary>
        private static readonly Dictionary<int, HttpClient> httpClientMap = new Dictionary<int, HttpClient>();
        
        public string ControllerId { get; set; } = "P002";

        public ZeroConf(FirmwareUpdateUtilities.Interfaces.ILoggingWindow loggingWindow)
        {
            this.loggingWindow = loggingWindow;
        }

        public List<ZeroConfDeviceInfo> ZeroConfDevices { get; private set; } = new List<ZeroConfDeviceInfo>();

        /// <summary>
        /// Reassembles a key split over numbered TXT properties. It looks up key1, key2, and so on
        /// (KEY1, KEY2 for the non-laser form) until the first missing number, and gives each part
        /// a trailing newline. Example: key1="AB", key2="CD\n" gives "AB\nCD\n". If key1 is missing
        /// the result is empty, even when key2 exists.
        /// </summary>
        private string FetchRSAKey(IReadOnlyDictionary<string, string> dict, bool isRSALaserKey)
        {
            int keyNum = 0;
            string keyMatch = isRSALaserKey ? "key" : "KEY";
            string result = string.Empty;

            while (true)
            {
                string key = keyMatch + (keyNum+1).ToString();
                if (!dict.ContainsKey(key))
                    break;
                result += AppendLFIfNecessary(dict[key]);
                keyNum++;
            }
            return result;
        }

        public void GetBonjourInfo()
        {
            using (var tk = new Timekeeper(true))
            {
                // The static flag is passed by ref so the first call clears it for the whole
                // process.
                BonjourReadInfo(ref firstBonjourReadInfo);
            }

            // OS pass: each resolved host becomes a device carrying its IP address, filled from
            // probe-port and the uppercase KEY parts, and every device goes straight into the new
            // list.
            ProcessResults(evrariaOsResults,
                           IPGOS_TCP_lOCAL,
                           (izh, netAdapter) => new ZeroConfDeviceInfo(izh.DisplayName, izh.IPAddress, netAdapter),
                           (dict, dev) => {dev.IpPortString = dict.ContainsKey("probe-port") ? dict["probe-port"] : string.Empty; dev.RsaKey = FetchRSAKey(dict, false); },
                           (dummy, list, src) => list.Add(src));

            // Laser pass: builds a temporary device with command and message addresses both set to
            // the host IP. It then copies the laser fields onto the OS device with the same Id and
            // interface index, taken from ZeroConfDevices, which still holds the OS pass result.
            // Laser answers with no match are dropped, so after this pass completes the list holds
            // only devices that answered both services.
            ProcessResults(evrariaLaserResults,
                           IPGLASER_TCP_lOCAL,
                           (izh, netAdapter) => new ZeroConfDeviceInfo(izh.DisplayName, izh.IPAddress, izh.IPAddress, netAdapter),
                           (dict, dev) =>
                           {
                               dev.CommandIpPort       = FetchFromDict(dict, "cmd_port");
                               dev.MessageIpPort       = FetchFromDict(dict, "msg_port");
                               dev.UserName            = FetchFromDict(dict, "username");
                               dev.ConfigurationPath   = FetchFromDict(dict, "configuration_path");
                               dev.IsLocked            = FetchFromDict(dict, "ISLOCKED");
                               dev.RsaKeyLaser         = FetchRSAKey(dict, true);
                           },
                           (tempDevs, list, src) =>
                           {
                               var dev = tempDevs.Find(x => x.Id == src.Id && x.OutgoingInterfaceIndex == src.OutgoingInterfaceIndex);
                               if (dev != null)
                               {
                                   dev.CommandIpAddress = src.CommandIpAddress;
                                   dev.CommandIpPort = src.CommandIpPort;
                                   dev.MessageIpAddress = src.MessageIpAddress;
                                   dev.MessageIpPort = src.MessageIpPort;
                                   dev.UserName = src.UserName;
                                   dev.ConfigurationPath = src.ConfigurationPath;
                                   dev.RsaKeyLaser = src.RsaKeyLaser;
                                   dev.IsLocked = src.IsLocked;

                                   list.Add(dev);
                               }
                           });

            // Held across the loop so concurrent instances cannot both create a client for one
            // index. Example: two devices on interface 7 share one client, bound to the first
            // device's interface address. Devices whose interface lookup failed share index -1 and
            // bind to IPAddress.Any.
            lock (httpClientMap)
            foreach (var devInfo in ZeroConfDevices)
            {
                if (!httpClientMap.TryGetValue(devInfo.OutgoingInterfaceIndex, out HttpClient httpClient))
                {
                    BindIPEndPoint bindIpCallback = (s, e, repeats) => new IPEndPoint(devInfo.OutgoingInterfaceIPv4Address, 0);
                    devInfo.HttpClient = new HttpClient(SetServicePointOptions(new HttpClientHandler(), bindIpCallback));
                    httpClientMap.Add(devInfo.OutgoingInterfaceIndex, devInfo.HttpClient);
                }
                else
                {
                    devInfo.HttpClient = httpClient;
                }
            }
        }

        /// <summary>
        /// Uses reflection to wrap the handler's private _startRequest delegate. Before the
        /// original start runs, each request's HttpWebRequest gets the bind callback on its
        /// ServicePoint, so the connection leaves from the chosen local address. This depends on
        /// private field names inside the framework handler.
        /// </summary>
        public HttpClientHandler SetServicePointOptions(HttpClientHandler handler, BindIPEndPoint bindIPEndpointCallback)
        {
            var field = handler.GetType().GetField("_startRequest", BindingFlags.Instance | BindingFlags.NonPublic);
            if (field == null)  // Mono's handler has no such field: it keeps the default binding
                return handler;
            var start = (Action<object>)field.GetValue(handler);
            Action<object> decorator = obj =>
            {
                var webRequest = obj.GetType().GetField("webRequest", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj) as HttpWebRequest;
                webRequest.ServicePoint.BindIPEndPointDelegate = bindIPEndpointCallback;
                start(obj);
            };
            field.SetValue(handler, decorator);
            return handler;
        }


        /// <summary>
        /// Resets both result lists, then probes each usable interface in turn, blocking on each
        /// resolve. The laser service is probed on an interface only when the OS service answered
        /// there with at least one host. An interface without OS answers therefore contributes
        /// nothing to either pass.
        /// </summary>
        private void BonjourReadInfo(ref bool firstRead)
        {
            using (var tk = new Timekeeper(true))
            {
                evrariaLaserResults = new List<ZeroConfInterfacePair>();
                evrariaOsResults = new List<ZeroConfInterfacePair>();

                var interfaces = NetworkInterface.GetAllNetworkInterfaces().FilteredAsZeroConfDoes();
                if (interfaces != null)
                {
                    if (firstRead)
                        logger.Log(NLog.LogLevel.Info, $"InterfaceCount: {interfaces.Count}.");   // only log this once per app instance

                    foreach (var networkInterface in interfaces)
                    {
                        // Result blocks this thread until the resolve on this interface completes,
                        // so total time grows with the number of usable interfaces.
                        var evrariaOsResults_ = ProbeForServiceInstances(networkInterface, IPGOS_TCP_lOCAL, evrariaOsResults).Result;
                        if (evrariaOsResults_?.Count > 0)
                        {
                            var evrariaLaserResults_ = ProbeForServiceInstances(networkInterface, IPGLASER_TCP_lOCAL, evrariaLaserResults).Result;
                        }
                    }
                }
                else
                {
                    if (firstRead)
                        logger.Log(NLog.LogLevel.Info, $"InterfaceCount: ZERO.");   // only log this once per app instance
                }

                firstRead = false;
            }
        }

        /// <summary>
        /// Keeps hosts with a non-empty IP address; null entries are skipped as well.
        /// </summary>
        private IReadOnlyList<IZeroconfHost> FilterNonIPAddressHavingResults(IReadOnlyList<IZeroconfHost> results)
        {
            List<IZeroconfHost> rc = new List<IZeroconfHost>();
            foreach (var entry in results)
            {
                if (!string.IsNullOrEmpty(entry?.IPAddress))
                    rc.Add(entry);
            }
            return rc;
        }

        /// <summary>
        /// Resolves one service type on one interface only. It appends an interface/hosts pair to
        /// the shared collection when at least one host has an address. If the resolve throws, the
        /// error is logged and null is returned, which the caller's null-conditional check treats
        /// as no answer.
        /// </summary>
        private async Task<IReadOnlyList<IZeroconfHost>> ProbeForServiceInstances(NetworkInterface outgoingInterface, string serviceName, List<ZeroConfInterfacePair> collection)
        {
            IReadOnlyList<IZeroconfHost> results = null;
            try
            {
                results = await ZeroconfResolver.ResolveAsync(serviceName,
                                                                        TimeSpan.FromSeconds(4),
                                                                        5,
                                                                        2000,
                                                                        null,
                                                                        default(CancellationToken),
                                                                        new NetworkInterface[] { outgoingInterface });
                if (results.Count > 0)
                {
                    var filteredResults = FilterNonIPAddressHavingResults(results);
                    if (filteredResults.Count > 0)
                    {
                        collection.Add(new ZeroConfInterfacePair(outgoingInterface, filteredResults));
                    }
                }
            }
            catch (Exception ex)
            {
                loggingWindow?.LogMsg(string.Format(Properties.ZeroConfNetwork.FormatErrorFromProbe, ex.Message, serviceName), EventsMsgType.LogAsDebug);
            }
            
            return results;
        }

        /// <summary>
        /// A missing key and a null dictionary both give an empty string, so fields set through
        /// this are never null.
        /// </summary>
        private string FetchFromDict(IReadOnlyDictionary<string, string> dict, string key)
        {
            return dict == null || !dict.ContainsKey(key) ? string.Empty : dict[key];
        }

        /// <summary>
        /// Adds a newline only when one is missing: "AB" becomes "AB\n", "AB\n" stays as is, and an
        /// empty string stays empty.
        /// </summary>
        private string AppendLFIfNecessary(string dictEntry)
        {
            var result = dictEntry;
            var len = dictEntry.Length;

            if (len > 0)
            {
                var lastValue = dictEntry.Substring(len-1)[0];
                if ('\n' != lastValue)
                    result += "\n";
            }
            return result;
        }

        /// <summary>
        /// Fetches the Bonjour Info and, if found, processes it ...
        /// </summary>
        private void ProcessResults(List<ZeroConfInterfacePair> results, string serviceName, Func<IZeroconfHost, NetworkInterface, ZeroConfDeviceInfo> instantiator, Action<IReadOnlyDictionary<string, string>, ZeroConfDeviceInfo> updateDevParams, Action<List<ZeroConfDeviceInfo>, IList<ZeroConfDeviceInfo>, ZeroConfDeviceInfo> updateDevList)
        {
            // Declared outside the try so the catch can report which service instance was being
            // handled when something failed.
            string serviceInstanceName = string.Empty;
            try
            {
                // Built separately and swapped in only at the end, so an exception leaves
                // ZeroConfDevices unchanged.
                List<ZeroConfDeviceInfo> tempDevs = new List<ZeroConfDeviceInfo>();

                foreach (var resultsPair in results)
                {
                    foreach (var serviceResults in resultsPair.ResolveResults)
                    {
                        ZeroConfDeviceInfo deviceInfo = instantiator?.Invoke(serviceResults, resultsPair.OutgoingInterface);    // could be null if instantiator is null, but I suppose that's a programming error!

                        // Check to see whether we can target the bonjour service instance we want to probe
                        serviceInstanceName = deviceInfo.Id + "." + serviceName;
                        IService value = null;
                        // The instance is looked up as Id plus service type; for example, host
                        // "dev1" and "_ipgos._tcp.local." give "dev1._ipgos._tcp.local.". When it
                        // is absent, the device is still listed, without TXT fields.
                        if (serviceResults.Services.TryGetValue(serviceInstanceName, out value))
                        {
                            // A service entry that exists but has no property sets causes the host
                            // to be skipped entirely, not listed.
                            if (value == null || value.Properties.Count == 0)
                                continue;

                            // Bonjour properties
                            var dict = value.Properties[0];
                            // Only the first property set is read.
                            if (updateDevParams != null && dict != null)
                                updateDevParams(dict, deviceInfo);
                        }

                        // Set for every host that reaches here, including those whose service
                        // entry was not found.
                        deviceInfo.SupportsBonjour = true;

                        if (updateDevList != null)
                            updateDevList(this.ZeroConfDevices, tempDevs, deviceInfo);
                    }
                }

                ZeroConfDevices = tempDevs;
            }
            catch (Exception ex)
            {
                loggingWindow?.LogMsg(string.Format(Properties.ZeroConfNetwork.FormatErrorFromService, ex.Message, serviceInstanceName), EventsMsgType.LogAsDebug);
            }
        }
    }

    /// <summary>
    /// Pairs an interface with the hosts resolved on it, so each device later knows which interface
    /// to bind to.
    /// </summary>
    public class ZeroConfInterfacePair
    {
        public NetworkInterface OutgoingInterface { get; private set; }
        public IReadOnlyList<IZeroconfHost> ResolveResults { get; private set; }
        public ZeroConfInterfacePair(NetworkInterface outgoingInterface, IReadOnlyList<IZeroconfHost> resolveResults)
        {
            OutgoingInterface = outgoingInterface;
            ResolveResults = resolveResults;
        }
    }
}
