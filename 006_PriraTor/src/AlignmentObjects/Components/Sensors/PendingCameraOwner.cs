/*
 * Holds timing state for one pending SensorCamera owner: enqueue time, a deadline from a fixed
 * timeout, a scan-pack frame range and microseconds of downtime to exclude. Callers mark a wait
 * window's start once and its latest active time as often as needed. FlushPendingWaitExclusion
 * then closes the window and adds its length to ExcludedDowntimeUs. Both window timestamps use
 * zero to mean unset and are swapped with Interlocked calls.
 */
using System;
using System.Collections.Concurrent;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    internal class PendingCameraOwner
    {
        private static readonly DateTime TimeUnset = DateTime.MinValue;

        private const long WaitStartUnset = 0L;
        /// <summary>
        /// Zero means no window is open.
        /// </summary>
        private long pendingWaitStartUs;        // interlocked
        private long pendingWaitLastActiveUs;   // interlocked

        internal SensorCamera Owner { get; private set; }
        internal DateTime EnqueuedUtc { get; private set; }
        internal DateTime DeadlineUtc { get; private set; }
        internal TimeSpan Timeout { get; private set; }
        internal bool TimeoutSet { get; private set; }

        internal uint ScanPackStartFrame { get; private set; } 
        internal uint ScanPackEndFrame { get; private set; } 
        internal long ExcludedDowntimeUs { get; private set; }

        public PendingCameraOwner(SensorCamera o, TimeSpan timeout)
        {
            Owner = o;
            Timeout = timeout;
            EnqueuedUtc = TimeUnset;
            DeadlineUtc = TimeUnset;
            TimeoutSet = false;
            ScanPackStartFrame = 0;
            ScanPackEndFrame = 0;
            pendingWaitStartUs = WaitStartUnset;
            pendingWaitLastActiveUs = WaitStartUnset;
        }

        internal void MarkWaitStart(long startUs)
        {
            // Only the first start after a flush is kept, because later calls find a nonzero value
            // and leave it unchanged.
            System.Threading.Interlocked.CompareExchange(ref pendingWaitStartUs, startUs, WaitStartUnset);
        }

        internal void MarkWaitLastActive(long nowUs)
        {
            System.Threading.Interlocked.Exchange(ref pendingWaitLastActiveUs, nowUs);
        }

        // Flush the current pending wait window into Excluded if >0
        internal void FlushPendingWaitExclusion()
        {
            // Swapping back to zero lets the next MarkWaitStart open a new window.
            var start = System.Threading.Interlocked.Exchange(ref pendingWaitStartUs, WaitStartUnset);
            if (start == WaitStartUnset) return;

            var last = System.Threading.Interlocked.Exchange(ref pendingWaitLastActiveUs, WaitStartUnset);
            // If no active time was marked, the start is already cleared, so the window is dropped
            // without being counted.
            if (last == WaitStartUnset) return;

            var delta = last - start;
            // For example, a start of 1000 and a last time of 4500 add 3500; a last time at or
            // before the start adds nothing.
            if (delta > 0) ExcludedDowntimeUs += delta;
        }

        internal void SetTimeNow()
        {
            EnqueuedUtc = DateTime.UtcNow;
            // Until this runs, both times stay DateTime.MinValue and TimeoutSet stays false.
            DeadlineUtc = EnqueuedUtc + Timeout;
            TimeoutSet = true;
        }

        internal void SetScanPackStartFrame(uint scanPackStartFrame)
        {
            ScanPackStartFrame = scanPackStartFrame;
        }

        internal void SetScanPackEndFrame(uint scanPackEndFrame)
        {
            ScanPackEndFrame = scanPackEndFrame;
        }

        internal void AddExcludedDowntime(long us)
        {
            // The amount is added as given, with no sign check, unlike a flushed window.
            ExcludedDowntimeUs += us;
        }
    }
}
