/*
 * Emulator-specific string and date extensions: the log file name for a start time, and the file
 * kinds the web server tells apart by extension.
 */
using System;
using System.Globalization;
using System.IO;

namespace ScanControllerEmulator.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Puts the time (yyyy-MM-dd HH-mm-ss) into {0} of the format.
        /// </summary>
        public static string ToLogFileName(this DateTime dateTime, string format)
            => string.Format(CultureInfo.InvariantCulture, format, dateTime.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture));

        public static bool IsHTML(this string fileName)
            => HasExtension(fileName, ".html") || HasExtension(fileName, ".htm");

        public static bool IsUnixShellScript(this string fileName)
            => HasExtension(fileName, ".sh");

        private static bool HasExtension(string fileName, string extension)
            => string.Equals(Path.GetExtension(fileName ?? string.Empty), extension, StringComparison.OrdinalIgnoreCase);
    }
}
