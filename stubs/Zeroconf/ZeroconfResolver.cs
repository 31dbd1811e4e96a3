// Stand-in for the Zeroconf package's ZeroconfResolver: asks for the instances of a service type
// over mDNS with Makaretu.Dns.Multicast and gathers their host address and TXT properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Makaretu.Dns;

namespace Zeroconf
{
    public static class ZeroconfResolver
    {
        /// <summary>
        /// Sends one query for the service type (e.g. "_ipgos._tcp.local.") and collects answers for
        /// scanTime; a failed attempt is retried up to retries times, retryDelayMilliseconds apart.
        /// </summary>
        public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(string protocol, TimeSpan scanTime = default(TimeSpan), int retries = 2,
            int retryDelayMilliseconds = 2000, Action<IZeroconfHost> callback = null, CancellationToken cancellationToken = default(CancellationToken),
            IEnumerable<NetworkInterface> netInterfacesToSendRequestOn = null)
        {
            var hosts = new Dictionary<string, ZeroconfHost>();
            var wanted = netInterfacesToSendRequestOn?.Select(n => n.Id).ToList();
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var mdns = new MulticastService(nics => wanted == null ? nics : nics.Where(n => wanted.Contains(n.Id))))
                    {
                        mdns.UseIpv6 = false;
                        mdns.AnswerReceived += (s, e) => Collect(e.Message, protocol, hosts, callback);
                        mdns.Start();
                        mdns.SendQuery(new DomainName(protocol.TrimEnd('.')), DnsClass.IN, DnsType.PTR);
                        await Task.Delay(scanTime == default(TimeSpan) ? TimeSpan.FromSeconds(2) : scanTime, cancellationToken);
                    }
                    break;
                }
                catch (Exception ex) when (attempt < retries && (ex is SocketException || ex is InvalidOperationException))
                {
                    await Task.Delay(retryDelayMilliseconds, cancellationToken);
                }
            }
            lock (hosts)
                return hosts.Values.ToList<IZeroconfHost>();
        }

        private static void Collect(Message message, string protocol, Dictionary<string, ZeroconfHost> hosts, Action<IZeroconfHost> callback)
        {
            var records = message.Answers.Concat(message.AdditionalRecords).ToList();
            var type = new DomainName(protocol.TrimEnd('.'));
            foreach (var ptr in records.OfType<PTRRecord>().Where(p => p.Name == type))
            {
                var instance = ptr.DomainName;
                var host = new ZeroconfHost { DisplayName = instance.Labels[0] };
                var srv = records.OfType<SRVRecord>().FirstOrDefault(r => r.Name == instance);
                host.IPAddress = records.OfType<ARecord>().FirstOrDefault(r => srv != null && r.Name == srv.Target)?.Address.ToString();
                foreach (var txt in records.OfType<TXTRecord>().Where(r => r.Name == instance))
                {
                    host.PropertyList.Add(txt.Strings.Select(t => t.Split(new[] { '=' }, 2))
                        .GroupBy(kv => kv[0]).ToDictionary(g => g.Key, g => g.First().Length > 1 ? g.First()[1] : string.Empty));
                }
                host.ServiceMap[host.DisplayName + "." + protocol] = host;
                lock (hosts)
                {
                    if (hosts.ContainsKey(host.DisplayName))
                        continue;
                    hosts[host.DisplayName] = host;
                }
                callback?.Invoke(host);
            }
        }
    }
}
