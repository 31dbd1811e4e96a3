/*
 * Holds the emulated bridge status: job, object and frame IDs, output counters, and event,
 * wait-event and warning words, each raising a change notification when set to a different value.
 * Frame, object and job events drive the Increment and Set methods, which bump the counters, and
 * GetBridgeStatusResponse packs a snapshot into a response. The snapshot is taken under syncLock,
 * which also guards ClearFIFO, but the counter methods update without the lock.
 */
using Utilities;

namespace ScanControllerEmulator.ViewModels
{
    /// <summary>
    /// A parsed and user defaults initialized version of the Bridge_Status struct
    /// </summary>
    public class BridgeStatus : ViewModelBaseDispatcher
    {
        private object syncLock;
        private uint outByteCount = 0;     // Number of bytes sent out port C since last status change (count reset upon issuing new status)
        private uint outObjectCount = 0;   // Number of objects sent out port C since last status change (count reset upon issuing new status)
        private uint outStalled = 0;
        private uint eventStatus;
        private uint waitEventStatus;
        private uint jobID;
        private uint objectID;
        private uint frameID;
        private uint outFrameCount = 0;    // Number of frames sent out port C since last status change (count reset upon issuing new status)
        private uint outJobCount = 0;      // Number of jobs sent out port C since last status change (count reset upon issuing new status)
        private uint warning;              // Warning identifications

        private ViewModelMain viewModelMain;

        /// <summary>
        /// Bit 3, so each snapshot leaves EventStatus at 1 &lt;&lt; 3 = 8 on both the live object
        /// and the copy.
        /// </summary>
        private const int BRIDGE_STATUS_ENABLE_OFFSET = 3;

        public BridgeStatus(ViewModelMain viewModelMain)
        {
            this.syncLock = new object();
            this.viewModelMain = viewModelMain;
        }

        /// <summary>
        /// Zeros only the object and byte counts; frame and job counts keep their values.
        /// </summary>
        public void ClearFIFO()
        {
            lock (syncLock)
            {
                OutObjectCount = 0;
                OutByteCount = 0;
            }
        }

        /// <summary>
        /// Resets the stall, event, wait-event and warning fields on this live instance before
        /// copying, so every status read starts them afresh. It returns a shallow copy whose
        /// counters and IDs are frozen at that moment and which shares syncLock and viewModelMain
        /// with the original.
        /// </summary>
        private BridgeStatus Clone()
        {
            BridgeStatus bridgeStatus = null;
            lock (syncLock)
            {
                OutStalled = 0;
                EventStatus = 0;
                EventStatus |= (1 << BRIDGE_STATUS_ENABLE_OFFSET);
                WaitEventStatus = 0;
                Warning = 0;
                bridgeStatus = this.MemberwiseClone() as BridgeStatus;
            }
            return bridgeStatus;
        }

        public uint OutByteCount { get => outByteCount; set { if (outByteCount != value) { outByteCount = value; OnPropertyChanged(); } } }
        public uint OutObjectCount { get => outObjectCount; set { if (outObjectCount != value) { outObjectCount = value; OnPropertyChanged(); } } }
        public uint OutStalled { get => outStalled; set { if (outStalled != value) { outStalled = value; OnPropertyChanged(); } } }
        public uint EventStatus { get => eventStatus; set { if (eventStatus != value) { eventStatus = value; OnPropertyChanged(); } } }
        public uint WaitEventStatus { get => waitEventStatus; set { if (waitEventStatus != value) { waitEventStatus = value; OnPropertyChanged(); } } }
        public uint JobID { get => jobID; set { if (jobID != value) { jobID = value; OnPropertyChanged(); } } }
        public uint ObjectID { get => objectID; set { if (objectID != value) { objectID = value; OnPropertyChanged(); } } }
        public uint FrameID { get => frameID; set { if (frameID != value) { frameID = value; OnPropertyChanged(); } } }
        public uint OutFrameCount { get => outFrameCount; set { if (outFrameCount != value) { outFrameCount = value; OnPropertyChanged(); } } }
        public uint OutJobCount { get => outJobCount; set { if (outJobCount != value) { outJobCount = value; OnPropertyChanged(); } } }
        public uint Warning { get => warning; set { if (warning != value) { warning = value; OnPropertyChanged(); } } }

        public EciResponseReadBridgeStatus GetBridgeStatusResponse(EciResponseParameters parms)
        {
            return new EciResponseReadBridgeStatus(parms, Clone());
        }

        /// <summary>
        /// Ending an object or a job also counts a frame: one IncrementEOJCount raises OutJobCount
        /// and OutFrameCount by 1 each.
        /// </summary>
        public void IncrementEOFCount() { OutFrameCount++; }
        public void IncrementEOOCount() { OutObjectCount++; IncrementEOFCount(); }
        public void IncrementEOJCount() { OutJobCount++; IncrementEOFCount(); }

        /// <summary>
        /// Leaves OutByteCount untouched.
        /// </summary>
        public void ClearCounters() { ClearEOFCount(); ClearEOOCount(); ClearEOJCount(); }
        public void ClearEOFCount() { OutFrameCount = 0; }
        public void ClearEOOCount() { OutObjectCount = 0; }
        public void ClearEOJCount() { OutJobCount = 0; }

        /// <summary>
        /// A frame is counted only when its ID changes, so passing frame 7 twice in a row counts it
        /// once.
        /// </summary>
        public void SetFrame(uint frameId) { if (FrameID != frameId) { FrameID = frameId; OutFrameCount++; } }
        public void SetObjectAndFrame(uint objectId, uint frameId) { if (ObjectID != objectId) { ObjectID = objectId; OutObjectCount++; } SetFrame(frameId); }
        /// <summary>
        /// OutJobCount rises on every call even when jobId is unchanged. Calling with (5, 1, 1)
        /// twice from fresh zeroed IDs adds 2 jobs but only 1 object and 1 frame, since the second
        /// call sees the same object and frame IDs.
        /// </summary>
        public void SetJobObjectAndFrame(uint jobId, uint objectId, uint frameId) { if (JobID != jobId) { JobID = jobId; } OutJobCount++; SetObjectAndFrame(objectId, frameId); }
    }
}
