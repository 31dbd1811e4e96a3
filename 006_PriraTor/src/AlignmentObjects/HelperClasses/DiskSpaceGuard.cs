/*
 * Classifies how full the drive holding a path is: Okay below 90 percent used, Warning from 90 and
 * Full from 95. The used percentage is read through Win32 GetDiskFreeSpaceEx, with DriveInfo as a
 * fallback. It is cached in static fields for five seconds, so repeated calls within that window
 * make no disk query.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal static class DiskSpaceGuard
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetDiskFreeSpaceEx
                                (string lpDirectoryName,
                                 out ulong lpFreeBytesAvailable,
                                 out ulong lpTotalNumberOfBytes,
                                 out ulong lpTotalNumberOfFreeBytes);

        internal enum DiskStatus
        {
            None = 0,
            Okay = 1,
            Warning = 2,
            Full = 3,
        }

        private const double WarnWhenPercentFull = 90.0;   // alert, but still allow writes
        private const double BlockWhenPercentFull = 95.0;  // hard stop

        /// <summary>
        /// MinValue makes the first call always query. The cached percentage is one value for all
        /// paths, not one per drive.
        /// </summary>
        private static DateTime lastCheckTime = DateTime.MinValue;
        private static double lastPercentFull = 0.0;
        private static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Thresholds are inclusive: 94.9 percent gives Warning and exactly 95 gives Full. None is
        /// not returned here.
        /// </summary>
        internal static DiskStatus CanWrite(string dbFilePath)
        {
            DateTime now = DateTime.UtcNow;

            // Only re-read the disk every few seconds
            if (now - lastCheckTime > CheckInterval)
            {
                lastPercentFull = GetDiskUsedPercent(dbFilePath);
                lastCheckTime = now;
            }

            double pct = lastPercentFull;

            if (pct >= BlockWhenPercentFull)
            {
                return DiskStatus.Full;
            }
            if (pct >= WarnWhenPercentFull)
            {
                return DiskStatus.Warning;
            }
            return DiskStatus.Okay;
        }

        /// <summary>
        /// Returns percent used for the path's root. Example: 20 GB free of 200 GB is 10 percent
        /// free, so 90 percent used, and CanWrite reports Warning. The free figure is the space
        /// available to the calling user, which quotas can make smaller than the drive's total free
        /// space.
        /// </summary>
        private static double GetDiskUsedPercent(string filePath)
        {
            string root = Path.GetPathRoot(filePath);

            // Use the Win32 API directly for speed
            if (!GetDiskFreeSpaceEx(root, out ulong free, out ulong total, out _))
            {
                // Fall back to .NET DriveInfo (slower, more allocation)
                DriveInfo drive = new DriveInfo(root);
                return (1.0 - ((double)drive.AvailableFreeSpace / drive.TotalSize)) * 100.0;
            }

            // A zero total counts as full, which also keeps the division below from dividing by
            // zero.
            if (total == 0)
            {
                return 100.0;
            }

            // Return percent used, not percent free
            double percentFree = ((double)free / total) * 100.0;
            return 100.0 - percentFree;
        }
    }
}
