/*
 * Static helpers: one formats a device's name and IP address for display, with fallbacks for
 * missing values, and one compares two value-type arrays element by element.
 */
using System;
using ZeroConfNetwork;
using System.Text;
using System.Security.Cryptography;
using System.Management;

namespace ZenroFen.Model
{
    public class UtilityMethods
    {
        public static string ConstructDeviceDescriptionWithTitle(ZeroConfDeviceInfo laserInfo, string containedString = null)
        {
            // Prefixes the text from ConstructDeviceDescription with
            // Definitions.DeviceIDDescription.
            return $"{Definitions.DeviceIDDescription} {ConstructDeviceDescription(laserInfo, containedString)}";

        }
        /// <summary>
        /// A null laserInfo or an empty IdDescription gives "(device unknown)", and a missing IP
        /// leaves the brackets empty. The Definitions separators surround the IP, and
        /// containedString is added after a space only when it is non-empty.
        /// </summary>
        public static string ConstructDeviceDescription(ZeroConfDeviceInfo laserInfo, string containedString = null)
        {
            var name = (!string.IsNullOrEmpty(laserInfo?.IdDescription) ? laserInfo.IdDescription : "(device unknown)");
            var ip = (!string.IsNullOrEmpty(laserInfo?.IpAddressString) ? laserInfo?.IpAddressString : string.Empty);
            StringBuilder description = new StringBuilder();
            description.Append(name).Append(Definitions.Space).Append(Definitions.OpenBracket).Append(ip).Append(Definitions.CloseBracketWithComma);
            if (!string.IsNullOrEmpty(containedString))
                description.Append(Definitions.Space).Append(containedString);

            return description.ToString();
        }


        /// <summary>
        /// Two null arrays are equal and a single null is not. Otherwise the lengths must match and
        /// every pair must have CompareTo equal to zero, so two empty arrays are equal, while {1,2}
        /// and {1,3} stop with false at index 1.
        /// </summary>
        public static bool IsArrayEqual<T>(T[] first, T[] second) where T : struct, IComparable<T>
        {
            if (first == null && second == null)
            {
                return true;
            }
            else if (first == null && second != null)
            {
                return false;
            }
            else if (first != null && second == null)
            {
                return false;
            }
            bool areEqual = false;
            if (first.Length == second.Length)
            {
                areEqual = true;
                for (int i = 0; i < first.Length; i++)
                {
                    if (first[i].CompareTo(second[i]) != 0)
                    {
                        areEqual = false;
                        break;
                    }
                }
            }
            return areEqual;
        }
    }
}
