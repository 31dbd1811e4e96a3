/*
 * Discovers devices on the local networks over mDNS/DNS-SD using the Zeroconf library, and turns
 * the answers into ZeroConfDeviceInfo records. GetBonjourInfo first probes every candidate
 * interface for the IPGOS_TCP_lOCAL service, and for the IPGLASER_TCP_lOCAL service only where the
 * first one answered. ProcessResults then builds records from the first service and enriches the
 * matching records from the second. Because ZeroConfDevices is replaced at the end of each pass,
 * the second pass matches against the list the first pass just built. Finally, each device
 * receives an HttpClient shared per outgoing interface and address.
 */
using NLog;
using System;
using ZeroConfNetwork;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using ZenroFen.Properties;
using Utilities.Logging;
using Utilities.Logging.Interfaces;
using IZeroconfHost = Zeroconf.IZeroconfHost;
using ZeroconfResolver = Zeroconf.ZeroconfResolver;

namespace ZenroFen.Model
{
    class ZeroConf
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public string ControllerId { get; set; } = "P002";
        const string IPGOS_TCP_lOCAL = "_ipgos._tcp.local.";
        const string IPGLASER_TCP_lOCAL = "_ipglaser._tcp.local.";
        private ILoggingWindow loggingWindow;
        /// <summary>
        /// Filled by BonjourReadInfo as (interface, hosts) pairs and consumed by ProcessResults;
        /// both lists are recreated on every scan.
        /// </summary>
        private List<ZeroConfInterfacePair> evrariaLaserResults;
        private List<ZeroConfInterfacePair> evrariaOsResults;
        /// <summary>
        /// Static, so it is shared by every instance and outlives each scan. Keyed by
        /// "interfaceIndex|IPv4 address", so devices reached through the same interface and address
        /// reuse one client.
        /// </summary>
        private static readonly Dictionary<string, HttpClient> interfaceClients = new Dictionary<string, HttpClient>();

        public ZeroConf(ILoggingWindow loggingWindow)
        {
            this.loggingWindow = loggingWindow;
        }

        public List<ZeroConfDeviceInfo> ZeroConfDevices { get; private set; }

        /// <summary>
        /// Concatenates numbered entries key1, key2, ... until the first missing index, giving each
        /// a trailing newline. Example: key1="AB", key2="CD\n" gives "AB\nCD\n". If key2 is
        /// missing, key3 is ignored.
        /// </summary>
        private string FetchRSAKey(IReadOnlyDictionary<string, string> dict, bool isRSALaserKey)
        {
            int index = 0;
            string base_key = isRSALaserKey ? "key" : "KEY"; // RSA_LASER_KEY uses lower case, RSA_KEY uses upper case.
            string rv = string.Empty;
            string key = base_key + (index + 1).ToString();
            while (dict.ContainsKey(key))
            {
                rv += AppendLFIfNecessary(dict[key]);
                ++index;
                key = base_key + (index + 1).ToString();
            }

            return rv;
        }

        /// <summary>
        /// Static, so the interface count is logged only on the first scan in the process.
        /// </summary>
        static bool firstBonjourReadInfo = true;
        public void GetBonjourInfo()
        {
            using (new Timekeeper(true, "GetBonjourInfo"))
            {
                BonjourReadInfo();
            }

            // ProcessResults builds the list of devices found.
            // We pass in a delegate to construct the device (different construction depending on service) 
            // and a delegate to fill in the device properties (different parms for different services).
            ProcessResults(evrariaOsResults, IPGOS_TCP_lOCAL,
                (IZeroconfHost izh, NetworkInterface netAdapter) => 
                    
                    {
                        return new ZeroConfDeviceInfo(izh.DisplayName, izh.IPAddress, netAdapter);
                    },
                (dict, dev) =>
                    {
                        // A missing "probe-port" entry leaves the port string empty.
                        dev.IpPortString = dict.ContainsKey("probe-port") ? dict["probe-port"] : string.Empty;
                        dev.RsaKey = FetchRSAKey(dict, false);
                    },
                (dummy, list, src) =>
                    {
                        // The first pass keeps every record it builds.
                        list.Add(src);
                    }
        );
            ProcessResults(evrariaLaserResults, IPGLASER_TCP_lOCAL,
                (IZeroconfHost izh, NetworkInterface netAdapter) => {
                    return new ZeroConfDeviceInfo(izh.DisplayName, izh.IPAddress, izh.IPAddress, netAdapter);
                }, (dict, dev) => {
                    dev.CommandIpPort = FetchFromDict(dict, "cmd_port");
                    dev.MessageIpPort = FetchFromDict(dict, "msg_port");
                    dev.UserName = FetchFromDict(dict, "username");
                    dev.ConfigurationPath = FetchFromDict(dict, "configuration_path");
                    dev.IsLocked = FetchFromDict(dict, "ISLOCKED");
                    dev.RsaKeyLaser = FetchRSAKey(dict, true);
                }, (tempDevs, list, src) => {
                    // Looks for a first-pass record with the same Id on the same interface.
                    // Unmatched second-service answers are dropped, so only devices that answered
                    // both services on one interface remain.
                    ZeroConfDeviceInfo matchingDevice = tempDevs.Find(x => x.Id == src.Id && x.OutgoingInterfaceIndex == src.OutgoingInterfaceIndex);
                    if (matchingDevice != null)
                    {
                        matchingDevice.CommandIpAddress = src.CommandIpAddress;
                        matchingDevice.CommandIpPort = src.CommandIpPort;
                        matchingDevice.MessageIpAddress = src.MessageIpAddress;
                        matchingDevice.MessageIpPort = src.MessageIpPort;
                        matchingDevice.UserName = src.UserName;
                        matchingDevice.ConfigurationPath = src.ConfigurationPath;
                        matchingDevice.RsaKeyLaser = src.RsaKeyLaser;
                        matchingDevice.IsLocked = src.IsLocked;
                        list.Add(matchingDevice);
                    }
                    // Else - why is there an EvrariaOs Service Instance with no corresponding EvrariaLaser Service Instance? (This could happen if the Zeroconf device just turned off.)
                }
             );


            // The lock covers the whole loop, so the lookup and insert into the shared cache
            // happen together.
            lock (interfaceClients)
            foreach (ZeroConfDeviceInfo devInfo in ZeroConfDevices)
            {
                HttpClient candidateClient;
                string clientKey = devInfo.OutgoingInterfaceIndex + "|" + devInfo.OutgoingInterfaceIPv4Address;
                if (interfaceClients.TryGetValue(clientKey, out candidateClient) == false)
                {
                    // Binds each outgoing HTTP connection to this interface's IPv4 address on any
                    // free local port. The foreach variable is captured fresh on each iteration.
                    BindIPEndPoint callbackIPv4 = (s, remoteEndpoint, retryCount) =>
                    {
                        return new IPEndPoint(devInfo.OutgoingInterfaceIPv4Address, 0);
                    };
                    devInfo.HttpClient = new HttpClient(SetServicePointOptions(new HttpClientHandler(), callbackIPv4));
                    interfaceClients.Add(clientKey, devInfo.HttpClient);
                }
                else
                {
                    devInfo.HttpClient = candidateClient;
                }
            }
        }

        /// <summary>
        /// Uses reflection to replace the handler's private _startRequest delegate with a wrapper.
        /// The wrapper sets the bind callback on the request's ServicePoint and then calls the
        /// original delegate. It depends on the private field names of the runtime's handler.
        /// </summary>
        public HttpClientHandler SetServicePointOptions(HttpClientHandler handler, BindIPEndPoint bindIPEndpointCallback)
        {
            //This method circumvents HttpClientHandler's own BindIPEndPoint logic, inserting custom callback logic to be invoked when the actual request is kicked off

            var fieldInfo = handler.GetType().GetField("_startRequest", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fieldInfo == null)  // Mono's handler has no such field: it keeps the default binding
            {
                return handler;
            }
            var startRequest = (Action<object>)fieldInfo.GetValue(handler);
            Action<object> customStartRequest = obj =>
            {
                var webRequest = obj.GetType().GetField("webRequest", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(obj) as HttpWebRequest;
                webRequest.ServicePoint.BindIPEndPointDelegate = bindIPEndpointCallback;
                startRequest(obj);
            };
            fieldInfo.SetValue(handler, customStartRequest);
            return handler;
        }

        

        /// <summary>
        /// Probes candidate interfaces one at a time and blocks on each probe. The second service
        /// is probed only where the first returned at least one host, counted before hosts without
        /// an address are filtered out.
        /// </summary>
        void BonjourReadInfo()
        {
            using (new Timekeeper(true, "BonjourReadInfo"))
            {
                evrariaLaserResults = new List<ZeroConfInterfacePair>();
                evrariaOsResults = new List<ZeroConfInterfacePair>();

                List<NetworkInterface> candidateInterfaces = NetworkInterface.GetAllNetworkInterfaces().FilteredAsZeroConfDoes();
                if (candidateInterfaces != null)
                {
                    if (firstBonjourReadInfo)
                    {
                        logger.Log(NLog.LogLevel.Info, string.Format("InterfaceCount: {0}.", candidateInterfaces.Count));
                    }
                    foreach (NetworkInterface candidateInterface in candidateInterfaces)
                    {
                        if ((ProbeForServiceInstances(candidateInterface, IPGOS_TCP_lOCAL, evrariaOsResults).Result?.Count ?? 0) > 0)
                        {
                            _ = ProbeForServiceInstances(candidateInterface, IPGLASER_TCP_lOCAL, evrariaLaserResults).Result;
                        }
                    }
                }
                else
                {
                    if (firstBonjourReadInfo)
                    {
                        logger.Log(NLog.LogLevel.Info, "InterfaceCount: ZERO.");
                    }
                }

                firstBonjourReadInfo = false;
            }
        }

        /// <summary>
        /// Drops null hosts and hosts with no IP address.
        /// </summary>
        IReadOnlyList<IZeroconfHost> FilterNonIPAddressHavingResults(IReadOnlyList<IZeroconfHost> results)
        {
            List<IZeroconfHost> rv = new List<IZeroconfHost>();
            foreach (IZeroconfHost izh in results)
            {
                if (!string.IsNullOrEmpty(izh?.IPAddress))
                {
                    rv.Add(izh);
                }
            }

            return rv;
        }

        /// <summary>
        /// Resolves with a 4-second scan, 5 retries and a 2000 ms retry delay on this interface
        /// only. Its return value is the unfiltered host list, or null if resolving threw. A pair
        /// is recorded only if some host has an address.
        /// </summary>
        private async Task<IReadOnlyList<IZeroconfHost>> ProbeForServiceInstances(NetworkInterface outgoingInterface, string serviceName, List<ZeroConfInterfacePair> collection)
        {
            IReadOnlyList<IZeroconfHost> results = null;
            try
            {
                results = await ZeroconfResolver.ResolveAsync(serviceName, new TimeSpan(0, 0, 4),
                                5, 2000, null, default(CancellationToken), new NetworkInterface[] { outgoingInterface });
                if (results.Count > 0)
                {
                    IReadOnlyList<IZeroconfHost> newResults = FilterNonIPAddressHavingResults(results);
                    if (newResults.Count > 0)
                    {
                        collection.Add(new ZeroConfInterfacePair(outgoingInterface, newResults));
                    }
                }
            }
            catch (Exception e)
            {
                loggingWindow.LogMsg(string.Format(Resources.FormatErrorFromProbe, e.Message, serviceName), EventsMsgType.Error);
            }

            return results;
        }

        /// <summary>
        /// Returns an empty string for a null dictionary or a missing key.
        /// </summary>
        string FetchFromDict(IReadOnlyDictionary<string, string> dict, string key)
        {
            if (dict == null || !dict.ContainsKey(key))
            {
                return string.Empty;
            }

            return dict[key];
        }

        /// <summary>
        /// Example: "abc" becomes "abc\n", "abc\n" stays unchanged, and "" stays "".
        /// </summary>
        string AppendLFIfNecessary(string dictEntry)
        {
            string rv = dictEntry;
            int len = dictEntry.Length;
            if (len > 0)
            {
                char lastCh = dictEntry.Substring(len - 1)[0];
                if ('\n' != lastCh)
                {
                    rv += "\n";
                }
            }

            return rv;
        }

        /// <summary>
        /// Builds one record per resolved host through the three delegates: create the record, fill
        /// it from the service's first property set, then decide how it enters the new list.
        /// ZeroConfDevices is swapped in only after the whole pass completes, so an exception
        /// leaves the previous list in place.
        /// </summary>
        void ProcessResults(List<ZeroConfInterfacePair> results, string serviceName,
            Func<IZeroconfHost, NetworkInterface, ZeroConfDeviceInfo> instantiator,
            Action<IReadOnlyDictionary<string, string>, ZeroConfDeviceInfo> updateDevParams,
            Action<List<ZeroConfDeviceInfo>, IList<ZeroConfDeviceInfo>, ZeroConfDeviceInfo> updateDevList)
        {
            string qualifiedServiceString = string.Empty;
            try
            {
                List<ZeroConfDeviceInfo> thisPassDevices = new List<ZeroConfDeviceInfo>();
                foreach (ZeroConfInterfacePair zcip in results)
                {
                    foreach (IZeroconfHost host in zcip.ResolveResults)
                    {
                        ZeroConfDeviceInfo devInfo = instantiator?.Invoke(host, zcip.OutgoingInterface);
                        // For example, Id "D1" with the first service gives
                        // "D1._ipgos._tcp.local.".
                        qualifiedServiceString = devInfo.Id + "." + serviceName;
                        Zeroconf.IService service = null;
                        if (host.Services.TryGetValue(qualifiedServiceString, out service))
                        {
                            // A matched service with no property sets skips the host entirely, so
                            // it never reaches the device list.
                            if (service == null || service.Properties.Count == 0)
                            {
                                continue; // no properties - continue on - this shouldn't happen, actually.
                            }
                            IReadOnlyDictionary<string, string> dict = service.Properties[0];
                            if (updateDevParams != null && dict != null)
                            {
                                updateDevParams(dict, devInfo);
                            }
                        }

                        // A host whose service key is not found is still passed on, just without
                        // properties.
                        devInfo.SupportsBonjour = true;
                        updateDevList?.Invoke(ZeroConfDevices, thisPassDevices, devInfo);
                    }
                }
                ZeroConfDevices = thisPassDevices;
            }
            catch (Exception e)
            {
                loggingWindow.LogMsg(string.Format(Resources.FormatErrorFromService, e.Message, qualifiedServiceString), EventsMsgType.Error);
            }
        }
    }
}
