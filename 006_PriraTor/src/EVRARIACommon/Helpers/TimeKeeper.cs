using System;
using System.Diagnostics;
using System.Text;

namespace PriraTor.EVRARIACommon.Helpers
{
    public static class TimeKeeper
    {
        private static readonly double MicroSecPerTick = 1e6 / Stopwatch.Frequency;
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
 
        public static long GetMicroseconds()
        {
            return (long)(Stopwatch.GetTimestamp() * MicroSecPerTick);
        }

        public static long GetSystemTimeInMicroseconds()
        {
            return (long)((DateTime.UtcNow - UnixEpoch).TotalMilliseconds) * 1000;
        }

        public static DateTime MicrosecondsToDateTime(long microseconds)
        {
            return UnixEpoch.AddTicks(microseconds * 10);
        }

        /// <summary>
        /// Get a formatted timestamp
        /// </summary>
        /// <param name="wrappedString">optional string to append to the timestamp</param>
        /// <param name="fractionalSeconds">number of decimal places to append to the timestamp (0 - 6)</param>
        /// <param name="includeSeconds">set to false to remove the seconds from the timestamp</param>
        /// <param name="actuallyGenerateTheTimestamp">set to false to not generate the timestamp</param>
        /// <param name="useSemicolons">set to true if you need a timestamp that does not contain colons</param>
        public static string GenerateTimestamp(string wrappedString = null, uint fractionalSeconds = 6, bool includeSeconds = true, bool actuallyGenerateTheTimestamp = true, bool useSemicolons = false)
        {
            string colon = useSemicolons ? ";" : ":";

            // Create the format for the timestamp
            StringBuilder format = new StringBuilder().Append("[{0:yyyy-MM-dd HH");

            format.Append(colon);
            format.Append("mm");

            if (includeSeconds)
            {
                format.Append(colon);
                format.Append("ss");

                if (fractionalSeconds > MAX_FRACTIONAL_SECONDS)
                {
                    fractionalSeconds = MAX_FRACTIONAL_SECONDS;
                }

                if (fractionalSeconds > 0)
                {
                    format.Append(".");

                    for (int i = 0; i < fractionalSeconds; ++i)
                    {
                        format.Append("f");
                    }
                }
            }

            format.Append("}]");

            // Create the timestamp
            string timestamp = actuallyGenerateTheTimestamp ? string.Format(format.ToString(), DateTime.Now) : string.Empty;

            // Append the wrapped string to the timestamp
            StringBuilder retVal = new StringBuilder(timestamp);

            if (!string.IsNullOrEmpty(wrappedString))
            {
                if (!string.IsNullOrEmpty(timestamp))
                {
                    retVal.Append(" ");
                }

                retVal.Append(wrappedString);
            }

            return retVal.ToString();
        }

        private const uint MAX_FRACTIONAL_SECONDS = 6;
    }
}
