using System;
using System.Linq;

namespace ThreeDScanning
{
    /// <summary>
    /// Helper extension methods
    /// </summary>
    internal static class Extensions
    {
        private const String DotLocal = ".local";

        /// <summary>
        /// Removes the ".local" string from the end of the string - if present.
        /// Deprecated mDNS "service.protocol.local" no longer displayed by SCUpdater. Just the "service" name of the newer protocol now used, 
        /// as described and required by Apple's Bonjour Fallback Resolver protocol (DNS over HTTPS*):
        /// https://developer.apple.com/bonjour/
        /// https://datatracker.ietf.org/doc/html/draft-ietf-dnsop-compact-dns-over-https-01
        /// </summary>
        /// <param name="scannerName"></param>
        /// <returns></returns>
        public static String RemoveDotLocal(this String scannerName)
        {
            String newName = scannerName;
            int localIndex = scannerName.IndexOf(DotLocal);

            if (localIndex >= 0)
            {
                // remove everything from ".local" to the end of the string
                newName = scannerName.Substring(0, localIndex);
            }

            return newName;
        }
    }
}
