/*
 * Coordinates one camera and a ScanPack scanner to capture images, either as a live stream or as
 * triggered captures at scanner positions. Callers reserve the camera by operation kind: nested
 * and same-kind reservations share one id and a depth count, and reservation-checked calls run
 * under both the reservation lock and the operation lock. A triggered capture enqueues a pending
 * owner, moves the scanner, and strobes or triggers the camera; the camera's image event later
 * dequeues the head owner and hands it the frame or a failure. A background poller and a
 * two-second watchdog timer start each owner's deadline once the scanner stops waiting, and fail
 * owners that are cancelled or time out. A second timer disconnects a camera that is no longer
 * physically present, and PrepareForScan must run before a scan to block new triggers and drop
 * queued owners.
 */
using System;
using System.Collections.Concurrent;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Sensors.CaptureTriggers;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon.Events;
using PriraTor.EVRARIACommon.Helpers;
using PriraTor.Properties;
using ScanPackHelper;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    /// <summary>
    /// This controller is used for image acquisitions, aka capturing data.
    /// </summary>
    public class DataCaptureController : Singleton<DataCaptureController>
    {
        /// <summary>
        /// States of the cameraConnectionWatchdogRunning flag, used with CompareExchange so that
        /// only one connection check runs at a time.
        /// </summary>
        private const int ReentrancyIdle = 0;
        private const int ReentrancyBusy = 1;

        /// <summary>
        /// Null until CreateCamera succeeds in building an instance, and reset to null by
        /// DestroyCameraCore; every method that uses it checks for null first, except StopCore,
        /// which only reaches it while live.
        /// </summary>
        private CameraBase camera;
        private uint scannerHandle;
        private bool isLive;

        /// <summary>
        /// Serializes QueueSensorTriggerCore against PrepareForScanCore, so the queue is never
        /// cleared while a trigger is halfway through its scanner moves.
        /// </summary>
        private readonly object acquisitionProcessLock = new object();
        /// <summary>
        /// Every camera call runs under this lock. Monitor locks are reentrant, so wrappers such as
        /// IsCameraConnected can be called from inside other locked Core methods on the same
        /// thread.
        /// </summary>
        private readonly object cameraOperationLock = new object();
        /// <summary>
        /// Guards changes to pendingCameraOwners against the image-captured handler, and guards
        /// camera teardown in DestroyCameraCore.
        /// </summary>
        private readonly object cameraProcessLock = new object();
        /// <summary>
        /// Guards activeCameraReservationId, cameraReservationDepth and currentCameraOperation.
        /// TryExecuteCameraOperation takes it before cameraOperationLock, so any code that holds
        /// both must take them in that order.
        /// </summary>
        private readonly object cameraReservationLock = new object();
        /// <summary>
        /// False only while PrepareForScanCore runs; triggers that arrive during that time are
        /// dropped without any callback.
        /// </summary>
        private bool acceptingTriggers = true;
        /// <summary>
        /// FIFO of owners waiting for a frame. Each non-live frame is handed to the current head,
        /// so the order of enqueueing must match the order in which the camera delivers frames.
        /// </summary>
        private ConcurrentQueue<PendingCameraOwner> pendingCameraOwners = new ConcurrentQueue<PendingCameraOwner>();
        /// <summary>
        /// Source of reservation ids. Interlocked.Increment starts at 1, so an active id of 0
        /// always means no reservation.
        /// </summary>
        private long cameraReservationSequence;
        private long activeCameraReservationId;
        /// <summary>
        /// Number of outstanding reservations that share the active id; the camera is freed only
        /// when this falls back to 0.
        /// </summary>
        private int cameraReservationDepth;
        private CameraOperationKind currentCameraOperation = CameraOperationKind.None;
        /// <summary>
        /// Counts trigger, frame and prepare sections that are in progress; the owner watchdog
        /// skips a tick while this is nonzero, so it does not time out an owner whose frame is
        /// being handled.
        /// </summary>
        private int cameraCaptureProcesses;
        /// <summary>
        /// Set to 1 by the first trigger that creates the owner watchdog timer and cleared when
        /// that timer is disposed, so only one timer exists at a time.
        /// </summary>
        private int cameraOwnerWatchdogArmed;
        /// <summary>
        /// Reentrancy flags: a timer tick or poller start that finds its flag already set returns
        /// at once.
        /// </summary>
        private int cameraOwnerWatchdogRunning;
        private Timer cameraOwnerWatchdog;
        private int waitStatusPollerRunning;
        private int cameraConnectionWatchdogRunning;
        private Timer cameraConnectionWatchdog;

        /// <summary>
        /// Any owner name that contains this text, ignoring case, uses the scan timeout and the
        /// scan trigger delay in place of the primary ones.
        /// </summary>
        public const string ScanCameraName = "%%Scan";
        /// <summary>
        /// Initial delay and period, in milliseconds, of both watchdog timers.
        /// </summary>
        private static readonly int WatchdogCallbackMs = 2000;

        public GenericDelegate<bool> CameraConnectionStatusEvent;
        public GenericDelegate<bool> CameraLiveStatusEvent;
        public GenericDelegate<BitmapInfo> ImageCapturedEvent;
        /// <summary>
        /// Raised asynchronously with the new operation kind when the camera goes from free to
        /// reserved, and with None when it is freed; nested reservations do not raise it.
        /// </summary>
        public GenericDelegate<CameraOperationKind> CameraOperationChangedEvent;
        /// <summary>
        /// Invoked synchronously on the caller's thread; handlers must release their LiveView or
        /// RotationAssist reservation before returning, or else the retry in
        /// TryReserveCameraOperation fails.
        /// </summary>
        public GenericDelegate<CameraOperationKind> CameraOperationPreemptionRequestedEvent;

        /// <summary>
        /// No setup here; fields use their initializers, and the camera is built later by
        /// Initialize or CreateCamera.
        /// </summary>
        private DataCaptureController()
        {
        }

        /// <summary>
        /// Set true only when InitializeCore connects a camera; cleared on disconnect and on
        /// destroy.
        /// </summary>
        public bool CameraInitialized { get; set; }
        public bool Dryrun { get; set; }
        /// <summary>
        /// These camera-derived values are null while no camera has been created.
        /// </summary>
        public SizeF? CameraFOVSize => this.camera?.FOVSize;
        public Size? CameraPixelSize => this.camera?.PixelSize;
        public bool IsLive => isLive;
        public Version MinimumCameraFirmwareVersion => this.camera?.MinimumCameraFirmwareVersion;
        /// <summary>
        /// Read under the reservation lock so the value agrees with the reservation id and depth.
        /// </summary>
        public CameraOperationKind CurrentCameraOperation
        {
            get
            {
                lock (this.cameraReservationLock)
                {
                    return this.currentCameraOperation;
                }
            }
        }
        public bool IsCameraReserved => this.CurrentCameraOperation != CameraOperationKind.None;

        /// <summary>
        /// Top-level reservation with no parent, so it succeeds only when the camera is free or
        /// when both the held and the requested kind are AlignmentObject.
        /// </summary>
        public bool TryReserveCameraOperation(CameraOperationKind operationKind, out CameraOperationReservation reservation)
        {
            return this.TryReserveCameraOperation(operationKind, null, out reservation);
        }

        /// <summary>
        /// Tries to take the camera once; if that fails and a non-preview operation is blocked by a
        /// LiveView or RotationAssist reservation, it asks that preview to give way and then tries
        /// exactly once more. Preview kinds never preempt, so two previews cannot displace each
        /// other. Throws for None, because None marks a free camera.
        /// </summary>
        public bool TryReserveCameraOperation(CameraOperationKind operationKind, CameraOperationReservation parentReservation, out CameraOperationReservation reservation)
        {
            if (operationKind == CameraOperationKind.None)
            {
                throw new ArgumentOutOfRangeException(nameof(operationKind));
            }

            CameraOperationKind conflictingOperation;
            if (this.TryAcquireCameraOperation(operationKind, parentReservation, out reservation, out conflictingOperation))
            {
                return true;
            }

            if (operationKind != CameraOperationKind.LiveView
                && operationKind != CameraOperationKind.RotationAssist)
            {
                if (conflictingOperation == CameraOperationKind.LiveView
                    || conflictingOperation == CameraOperationKind.RotationAssist)
                {
                    CameraOperationPreemptionRequestedEvent?.Invoke(operationKind);
                    return this.TryAcquireCameraOperation(operationKind, parentReservation, out reservation, out conflictingOperation);
                }
            }

            return false;
        }

        /// <summary>
        /// Has three success paths: a free camera starts a new reservation with depth 1; a parent
        /// that owns the active id nests under it; and AlignmentObject joins an existing
        /// AlignmentObject reservation. Nesting keeps the held kind, so the reported current
        /// operation stays the parent's. The change event fires outside the lock, and only for a
        /// fresh reservation.
        /// </summary>
        private bool TryAcquireCameraOperation(CameraOperationKind operationKind, CameraOperationReservation parentReservation, out CameraOperationReservation reservation, out CameraOperationKind conflictingOperation)
        {
            bool changed = false;
            long reservationId;

            lock (this.cameraReservationLock)
            {
                if (this.currentCameraOperation == CameraOperationKind.None)
                {
                    // For example, if the previous id was 4, this reservation gets id 5, and every
                    // nested reservation that follows reuses 5 until the depth returns to 0.
                    reservationId = Interlocked.Increment(ref this.cameraReservationSequence);
                    this.activeCameraReservationId = reservationId;
                    this.cameraReservationDepth = 1;
                    this.currentCameraOperation = operationKind;
                    changed = true;
                }
                else if (parentReservation != null && parentReservation.IsOwner(this, this.activeCameraReservationId))
                {
                    reservationId = this.activeCameraReservationId;
                    this.cameraReservationDepth++;
                }
                else if (operationKind == CameraOperationKind.AlignmentObject
                         && this.currentCameraOperation == CameraOperationKind.AlignmentObject)
                {
                    reservationId = this.activeCameraReservationId;
                    this.cameraReservationDepth++;
                }
                else
                {
                    // On a conflict, report the kind that holds the camera so the caller can
                    // decide whether to preempt it.
                    conflictingOperation = this.currentCameraOperation;
                    reservation = null;
                    return false;
                }
            }

            conflictingOperation = CameraOperationKind.None;
            reservation = new CameraOperationReservation(this, reservationId, operationKind);
            if (changed)
            {
                EventHelper.AsyncFire(this.CameraOperationChangedEvent, operationKind);
            }

            return true;
        }

        /// <summary>
        /// Ids that are stale, or that come after the depth has already reached 0, are ignored, so
        /// releasing an old reservation twice cannot free a newer one. Example: two AlignmentObject
        /// reservations give depth 2; the first release leaves depth 1 and the operation unchanged;
        /// the second clears the operation and raises the event with None.
        /// </summary>
        internal void ReleaseCameraOperation(long reservationId)
        {
            bool changed = false;
            lock (this.cameraReservationLock)
            {
                if (reservationId != this.activeCameraReservationId || this.cameraReservationDepth <= 0)
                {
                    return;
                }

                this.cameraReservationDepth--;
                if (this.cameraReservationDepth == 0)
                {
                    this.activeCameraReservationId = 0;
                    this.currentCameraOperation = CameraOperationKind.None;
                    changed = true;
                }
            }

            if (changed)
            {
                EventHelper.AsyncFire(this.CameraOperationChangedEvent, CameraOperationKind.None);
            }
        }

        /// <summary>
        /// Runs the delegate under cameraOperationLock only, without any reservation check, so the
        /// reservation-free wrappers such as IsCameraConnected can run while another caller holds a
        /// reservation.
        /// </summary>
        public T ExecuteExclusiveCameraOperation<T>(Func<T> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            lock (this.cameraOperationLock)
            {
                return operation();
            }
        }

        /// <summary>
        /// A call is allowed when the camera is free and no reservation is passed, or when it is
        /// reserved and the passed reservation owns the active id. Returns false without running
        /// the operation otherwise. The operation runs while the reservation lock is still held, so
        /// the reservation cannot be released partway through it.
        /// </summary>
        private bool TryExecuteCameraOperation(Func<bool> operation, CameraOperationReservation reservation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            lock (this.cameraReservationLock)
            {
                bool hasValidReservation = this.currentCameraOperation == CameraOperationKind.None
                    ? reservation == null
                    : reservation != null && reservation.IsOwner(this, this.activeCameraReservationId);

                if (!hasValidReservation)
                {
                    return false;
                }

                lock (this.cameraOperationLock)
                {
                    return operation();
                }
            }
        }

        /// <summary>
        /// Unlike Start, Stop and CameraConnect, Initialize does not check for a reservation.
        /// </summary>
        public bool Initialize()
        {
            return this.ExecuteExclusiveCameraOperation(InitializeCore);
        }

        private bool InitializeCore()
        {
            // If camera is already connected, don't initialize.
            if (this.IsCameraConnected())
            {
                return true;
            }

            bool isInitialized = false;

            // Reads the shared configuration singleton; the scanner handle must be set before any
            // ScanPack call in this class.
            AOConfiguration configuration = Singleton<DataInterface.DataInterface>.Instance.Configuration;

            // Also switches the laser off on the new handle.
            this.SetScannerHandle(configuration.ScannerProperties.ScannerHandle);

            // Create and connect the configured camera.
            if ((configuration.CameraProperties != null) &&
                !this.IsCameraConnected() &&
                this.CreateCamera(configuration.CameraProperties))
            {
                // CameraInitialized follows only this connect result; if CameraProperties is null,
                // or creation fails, it keeps its previous value and the method returns false.
                isInitialized = this.CameraConnectCore();
                this.CameraInitialized = isInitialized;
            }

            if (this.IsCameraConnected())
            {
                // Runs only when a connected camera is present after this attempt.
                SensorComponent.BuildInvalidBitmapInfo();
            }

            // Resets the capture counter and the watchdog-armed flag after every initialization
            // that did not return early, whether or not it connected.
            this.cameraCaptureProcesses = 0;
            this.cameraOwnerWatchdogArmed = 0;

            return isInitialized;
        }

        /// <summary>
        /// Set the scanner handle associated with the machine.
        /// </summary>
        public void SetScannerHandle(uint handle)
        {
            this.scannerHandle = handle;
            // Called each time the handle is assigned, including from InitializeCore.
            ScanPackLib.TurnOffLaser(this.scannerHandle);
        }

        /// <summary>
        /// Raised by the camera itself. It clears local state and raises live and connection
        /// events, but leaves the camera object in place, so a later CameraConnect can reconnect
        /// it.
        /// </summary>
        private void Camera_CameraDisconnected()
        {
            // clean up variables
            this.CameraInitialized = false;
            this.DisableCameraConnectionWatchdog();

            // Only raises a live-status event when the camera had actually been live, so listeners
            // see no false-to-false change.
            if (this.isLive)
            {
                this.isLive = false;
                EventHelper.AsyncFire(this.CameraLiveStatusEvent, false);
            }

            // Fire off an event to let others know we just disconnected
            EventHelper.AsyncFire(this.CameraConnectionStatusEvent, false);
        }

        /// <summary>
        /// Create On the Fly configured camera.
        /// </summary>
        public bool CreateCamera(CameraProperties cameraProperties)
        {
            return this.ExecuteExclusiveCameraOperation(delegate { return this.CreateCameraCore(cameraProperties); });
        }

        /// <summary>
        /// Replaces any existing camera and attaches both handlers before Create runs. If Create
        /// returns false, the new instance stays assigned with its handlers attached until the next
        /// Create or Destroy.
        /// </summary>
        private bool CreateCameraCore(CameraProperties cameraProperties)
        {
            if (this.camera != null)
            {
                this.DestroyCameraCore();
            }

            // BelrirelVision is the only camera type handled; any other type throws.
            if (cameraProperties.CameraType == CameraTypes.BelrirelVision)
            {
                this.camera = new BelrirelVisionCamera();
            }
            else
            {
                throw EnumHelper.GetEnumNotHandledException(cameraProperties.CameraType);
            }

            this.camera.CameraImageCapturedEvent += Camera_CameraImageCapturedEvent;
            this.camera.CameraDisconnected += Camera_CameraDisconnected;

            return this.camera.Create(cameraProperties);
        }

        /// <summary>
        /// Destroy and disconnect the camera.
        /// </summary>
        public bool DestroyCamera()
        {
            return this.ExecuteExclusiveCameraOperation(this.DestroyCameraCore);
        }

        /// <summary>
        /// Returns true both when no camera exists and after a full teardown. The finally block
        /// disposes the owner watchdog on every path, including the early return and any exception.
        /// </summary>
        private bool DestroyCameraCore()
        {
            try
            {
                if (this.camera == null)
                {
                    return true;
                }

                // Leaves live mode first, so the stream is stopped before the camera is
                // disconnected and disposed.
                this.StopCore();

                bool isDistroyed = false;
                lock (this.cameraProcessLock)
                {
                    // Handlers are detached under cameraProcessLock, so a frame handler that is
                    // inside its locked section finishes before the camera is disposed.
                    this.camera.CameraImageCapturedEvent -= Camera_CameraImageCapturedEvent;
                    this.camera.CameraDisconnected -= Camera_CameraDisconnected;
                    // Stopped here because detaching the handler means Camera_CameraDisconnected
                    // will no longer stop it.
                    this.DisableCameraConnectionWatchdog();

                    if (this.camera.IsConnected)
                    {
                        this.camera.Disconnect();
                    }

                    // Fire off an event to let others know we just disconnected
                    EventHelper.AsyncFire(this.CameraConnectionStatusEvent, false);

                    this.camera.Dispose();
                    this.camera = null;
                    this.CameraInitialized = false;
                    isDistroyed = true;
                    return isDistroyed;
                }
            }
            finally
            {
                this.DisableCameraOwnerWatchdog();
            }
        }

        /// <summary>
        /// In live mode, complete frames go to ImageCapturedEvent and all other frames are dropped.
        /// Otherwise each frame, complete or not, takes the head of the pending queue and is passed
        /// to that owner. Owner callbacks run outside cameraProcessLock. The counter increment
        /// makes the owner watchdog wait until this handling is done.
        /// </summary>
        private void Camera_CameraImageCapturedEvent(BitmapInfo bitmap, bool isIncomplete)
        {
            Interlocked.Increment(ref this.cameraCaptureProcesses);
            try
            {
                PendingCameraOwner pendingOwner = null;
                lock (this.cameraProcessLock)
                {
                    if (this.IsLive)
                    {
                        if ((bitmap != null) && (isIncomplete == false))
                        {
                            // A default Point3d is used as the scanner location for live frames.
                            Point3d scannerLocation = new Point3d();
                            bitmap.SetCameraTransform(bitmap.Width, bitmap.Height, scannerLocation);
                            EventHelper.AsyncFire(this.ImageCapturedEvent, bitmap);
                        }

                        // Live frames never touch the pending queue, so triggered owners stay
                        // queued until live mode ends.
                        return;
                    }

                    // Guard against an empty queue.
                    if (!this.pendingCameraOwners.TryDequeue(out pendingOwner))
                    {
                        return;
                    }
                }

                // Folds any scanner wait still being tracked into the owner's excluded downtime
                // before reporting, so the figure is final at delivery.
                if (pendingOwner.Owner != null)
                {
                    pendingOwner.FlushPendingWaitExclusion();

                    // Checks are ordered so an incomplete frame is reported as incomplete even
                    // when a bitmap is present.
                    if (isIncomplete == true)
                    {
                        pendingOwner.Owner.ImageCaptureFailed(pendingOwner.ScanPackStartFrame, pendingOwner.ScanPackEndFrame, Resources.CameraImageIncomplete);
                    }
                    else if (bitmap == null)
                    {
                        pendingOwner.Owner.ImageCaptureFailed(pendingOwner.ScanPackStartFrame, pendingOwner.ScanPackEndFrame, "null image");
                    }
                    else
                    {
                        pendingOwner.Owner.ImageCaptured(bitmap, pendingOwner.ScanPackStartFrame, pendingOwner.ScanPackEndFrame, pendingOwner.ExcludedDowntimeUs);
                    }
                }

                // With no owners left the timer is disposed; otherwise the poller starts for the
                // new head, so that its deadline begins once the scanner stops waiting.
                if (this.pendingCameraOwners.IsEmpty)
                {
                    this.DisableCameraOwnerWatchdog();
                }
                else if (this.pendingCameraOwners.TryPeek(out pendingOwner))
                {
                    this.StartWaitStatusPoller(pendingOwner);
                }
            }
            finally
            {
                Interlocked.Decrement(ref this.cameraCaptureProcesses);
            }
        }

        /// <summary>
        ///  Determine if camera is properly connected.
        /// </summary>
        public bool IsCameraConnected()
        {
            // Goes through cameraOperationLock, so callers that already hold that lock reenter it
            // rather than block.
            return this.ExecuteExclusiveCameraOperation(this.IsCameraConnectedCore);
        }

        private bool IsCameraConnectedCore()
        {
            if (this.camera == null)
            {
                return false;
            }

            return this.camera.IsConnected;
        }

        /// <summary>
        /// Needs either a free camera and no reservation, or the reservation that owns the active
        /// id.
        /// </summary>
        public bool CameraConnect(CameraOperationReservation reservation = null)
        {
            return this.TryExecuteCameraOperation(this.CameraConnectCore, reservation);
        }

        /// <summary>
        /// Fails when there is no camera configuration or no camera object. An already connected
        /// camera returns true without re-arming the connection watchdog or raising the event
        /// again.
        /// </summary>
        private bool CameraConnectCore()
        {
            if (Singleton<DataInterface.DataInterface>.Instance.Configuration?.CameraProperties == null)
            {
                return false;
            }

            if (this.camera == null)
            {
                return false;
            }

            if (this.camera.IsConnected)
            {
                return true;
            }

            bool connected = this.camera.Connect();
            if (connected)
            {
                // The connection watchdog runs only while a connect made here is in effect;
                // disconnect and destroy dispose it.
                this.EnableCameraConnectionWatchdog();
                EventHelper.AsyncFire(this.CameraConnectionStatusEvent, connected);
            }

            return connected;
        }

        public string GetCameraFirmwareVersion()
        {
            return this.ExecuteExclusiveCameraOperation(this.GetCameraFirmwareVersionCore);
        }

        /// <summary>
        /// Returns the base class's unknown-version value, rather than null or an exception, when
        /// no camera is connected.
        /// </summary>
        private string GetCameraFirmwareVersionCore()
        {
            if ((this.camera == null) || !this.camera.IsConnected)
            {
                return CameraBase.UnknownCameraFirmwareVersion;
            }

            return this.camera.GetFirmwareVersion();
        }

        /// <summary>
        /// Start the camera acquisition.
        /// </summary>
        public bool Start(CameraOperationReservation reservation = null)
        {
            return this.TryExecuteCameraOperation(this.StartCore, reservation);
        }

        /// <summary>
        /// Does nothing and returns true if already live. Sets isLive only after the stream has
        /// started, so a failure at any step leaves the controller out of live mode and raises no
        /// event.
        /// </summary>
        private bool StartCore()
        {
            if (this.isLive)
            {
                return true;
            }

            if ((this.camera == null) || !this.camera.IsConnected)
            {
                return false;
            }

            // NewestOnly lets the live view show the latest frame rather than a backlog.
            if (!this.camera.SetBufferHandlingMode(BufferHandlingMode.NewestOnly))
            {
                return false;
            }

            if (!this.camera.StartLiveStream())
            {
                return false;
            }

            this.isLive = true;

            EventHelper.AsyncFire(this.CameraLiveStatusEvent, this.isLive);

            return true;
        }

        /// <summary>
        /// Stop the camera acquisition.
        /// </summary>
        public bool Stop(CameraOperationReservation reservation = null)
        {
            return this.TryExecuteCameraOperation(this.StopCore, reservation);
        }

        /// <summary>
        /// Clears isLive before stopping the stream, so frames that arrive during the stop are
        /// handled as triggered frames. If a camera step fails, isLive stays false, the method
        /// returns false and no event is raised.
        /// </summary>
        private bool StopCore()
        {
            if (!this.isLive)
            {
                return true;
            }

            this.isLive = false;

            // Passes the configured hardware-trigger flag to StopLiveStream.
            if (!this.camera.StopLiveStream(Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.HardwareTrigger))
            {
                return false;
            }

            // OldestFirst delivers frames in capture order, which matches the FIFO order of the
            // pending owners.
            if (!this.camera.SetBufferHandlingMode(BufferHandlingMode.OldestFirst))
            {
                return false;
            }

            EventHelper.AsyncFire(this.CameraLiveStatusEvent, this.isLive);

            return true;
        }

        /// <summary>
        /// Sets the single frame acquisition mode according to the boolean.
        /// </summary>
        public bool SetSingleFrameAcquisitionMode(bool singleFrame)
        {
            return this.ExecuteExclusiveCameraOperation(delegate { return this.SetSingleFrameAcquisitionModeCore(singleFrame); });
        }

        /// <summary>
        /// Returns false without changing anything when the camera is missing or disconnected.
        /// </summary>
        private bool SetSingleFrameAcquisitionModeCore(bool singleFrame)
        {
            if ((this.camera == null) || !this.camera.IsConnected)
            {
                return false;
            }

            return this.camera.SetSingleFrameAcquisitionMode(singleFrame);
        }

        /// <summary>
        /// Locks cameraOperationLock directly; the settings are passed by ref to the camera, which
        /// may change them.
        /// </summary>
        public bool SetImageCaptureSettings(ref ImageCaptureSettings imageCaptureSettings)
        {
            lock (this.cameraOperationLock)
            {
                if ((this.camera == null) || !this.camera.IsConnected)
                {
                    return false;
                }

                return this.camera.SetImageCaptureSettings(ref imageCaptureSettings);
            }
        }

        /// <summary>
        /// When no camera is connected the four ref values come back unchanged, so callers should
        /// seed them with defaults.
        /// </summary>
        public void GetImageCaptureSettingsMinAndMax(ref double gainMin, ref double gainMax, ref double expMin, ref double expMax)
        {
            lock (this.cameraOperationLock)
            {
                if ((this.camera == null) || !this.camera.IsConnected)
                {
                    return;
                }

                this.camera.GetImageCaptureSettingsMinAndMax(out gainMin, out gainMax, out expMin, out expMax);
            }
        }

        /// <summary>
        /// Shows a modal message box titled with the sender text and returns false when no camera
        /// exists or initialization has not succeeded; it does not check the live connection state.
        /// </summary>
        internal bool CheckIfCameraIsInitialized(string sender)
        {
            bool isInitialized = true;
            if ((this.camera == null) || (this.CameraInitialized == false))
            {
                isInitialized = false;
                MessageBox.Show(Resources.CameraIsNotInitialized, sender, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return isInitialized;
        }

        /// <summary>
        /// Measures only the Dryrun call itself, in microseconds, from two TimeKeeper readings; the
        /// result is added to the owner's excluded downtime.
        /// </summary>
        private long ExecuteDryrunAndMeasureUs(bool enable)
        {
            long t0 = TimeKeeper.GetMicroseconds();
            ScanPack.Instance.Dryrun(this.scannerHandle, enable);
            return TimeKeeper.GetMicroseconds() - t0;
        }

        /// <summary>
        /// This method is used to trigger a camera image capture at a specified location.
        /// </summary>
        public void QueueSensorTrigger(CaptureTriggerBase trigger)
        {
            lock (this.cameraOperationLock)
            {
                this.QueueSensorTriggerCore(trigger);
            }
        }

        /// <summary>
        /// The owner is enqueued before the scanner moves, so a frame that arrives early already
        /// has an owner waiting for it. Start and end frame numbers bracket the move. With a
        /// hardware trigger the strobe fires the camera and the deadline is set later; with a
        /// software trigger the code waits for the move to finish, triggers the camera and starts
        /// the deadline at once. Any exception propagates after the counter is decremented.
        /// </summary>
        private void QueueSensorTriggerCore(CaptureTriggerBase trigger)
        {
            Interlocked.Increment(ref this.cameraCaptureProcesses);
            try
            {
                // Triggers that arrive while PrepareForScan runs are dropped silently; the owner
                // gets no callback.
                if (!this.acceptingTriggers)
                {
                    return;
                }

                // A trigger with no owner throws for the trigger parameter itself.
                if (trigger == null || trigger.Owner == null)
                {
                    throw new ArgumentNullException(nameof(trigger));
                }

                lock (this.acquisitionProcessLock)
                {
                    if (trigger is CameraCaptureTriggerItem cameraTrigger)
                    {
                        if (!(cameraTrigger.Owner is SensorCamera cameraOwner))
                        {
                            throw new ArgumentException(string.Format(Resources.TriggerOwnerMustBeSensorCamera, nameof(SensorCamera)), nameof(trigger));
                        }

                        // Ensure camera is initialized
                        if (!this.IsCameraConnected())
                        {
                            // Frame numbers of 0 mark a failure that happened before the scanner
                            // was involved.
                            cameraOwner.ImageCaptureFailed(0, 0, Resources.CameraIsNotInitialized);
                            return;
                        }

                        TimeSpan timeout = this.CalculateCaptureTimeout(cameraOwner);

                        PendingCameraOwner pendingOwner = new PendingCameraOwner(cameraTrigger.Owner as SensorCamera, timeout);
                        // An owner that is already cancelled is failed before it is enqueued, so
                        // no scanner motion happens for it.
                        if (pendingOwner.Owner.CancellationRequested)
                        {
                            pendingOwner.Owner.ImageCaptureFailed(0, 0, Resources.CameraCancelled);
                            return;
                        }

                        this.pendingCameraOwners.Enqueue(pendingOwner);

                        uint frameNum = ScanPack.Instance.GetFrameNumber(this.scannerHandle);
                        pendingOwner.SetScanPackStartFrame(frameNum);

                        bool hardwareTrigger = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.HardwareTrigger;
                        // The exposure is passed to the strobe only with a hardware trigger; a
                        // software-triggered capture sends 0.
                        int exposureTimeUs = (int)Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.ExposureTime;
                        if (!Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.HardwareTrigger)
                        {
                            exposureTimeUs = 0;
                        }

                        // In dry-run, dry-run is switched off for the move and later back on; each
                        // toggle's duration is recorded as excluded downtime.
                        if (this.Dryrun)
                        {
                            pendingOwner.AddExcludedDowntime(this.ExecuteDryrunAndMeasureUs(false));
                        }

                        ScanPack.Instance.MoveAndStrobeCameraViaScanPack(this.scannerHandle, cameraTrigger.TriggerLocation, exposureTimeUs, this.GetTriggerDelay(pendingOwner.Owner.Name));

                        if (this.Dryrun && hardwareTrigger)
                        {
                            // With a hardware trigger, dry-run is switched back on only after the
                            // scanner FIFO is empty, so it does not cut into the queued move.
                            ScanPack.Instance.WaitForFIFOToBeEmpty(this.scannerHandle, true);
                            pendingOwner.AddExcludedDowntime(this.ExecuteDryrunAndMeasureUs(true));
                        }

                        frameNum = ScanPack.Instance.GetFrameNumber(this.scannerHandle);
                        pendingOwner.SetScanPackEndFrame(frameNum);

                        if (!hardwareTrigger)
                        {
                            // Waiting for an empty FIFO means the scanner has reached the trigger
                            // location before the software trigger fires.
                            ScanPack.Instance.WaitForFIFOToBeEmpty(this.scannerHandle, true);

                            if (!this.camera.TriggerCapture())
                            {
                                if (this.Dryrun)
                                {
                                    pendingOwner.AddExcludedDowntime(this.ExecuteDryrunAndMeasureUs(true));
                                }

                                // capture failed at the driver level - unqueue the owner
                                // and report back, or else the watchdog will time it out.
                                this.RemovePendingCameraOwner(pendingOwner);
                                // Reports the driver-level failure with the bracketing frame
                                // numbers.
                                cameraOwner.ImageCaptureFailed(pendingOwner.ScanPackStartFrame, pendingOwner.ScanPackEndFrame, Resources.CameraIsNotInitialized);
                                return;
                            }

                            if (this.Dryrun)
                            {
                                pendingOwner.AddExcludedDowntime(this.ExecuteDryrunAndMeasureUs(true));
                            }

                            // A software trigger starts the deadline here; a hardware trigger
                            // leaves it to the poller or the watchdog.
                            pendingOwner.SetTimeNow();
                        }

                        // Returns at once if another poller is already running; the watchdog
                        // covers this owner later.
                        this.StartWaitStatusPoller(pendingOwner);
                    }
                    else
                    {
                        // Any trigger that is not a camera trigger is rejected with this
                        // exception.
                        throw new NotSupportedException(string.Format(Resources.CaptureTriggerTypeNotSupported, nameof(LDDCaptureTriggerItem)));
                    }
                }

                // Exchange makes sure only the first trigger since the last disposal creates the
                // timer; later triggers reuse it.
                if (Interlocked.Exchange(ref this.cameraOwnerWatchdogArmed, 1) == 0)
                {
                    this.EnableCameraOwnerWatchdog();
                }
            }
            finally
            {
                Interlocked.Decrement(ref this.cameraCaptureProcesses);
            }
        }

        /// <summary>
        /// Rebuilds the queue without the given owner, matched by reference, and keeps the order of
        /// the others: [A, B, C] with B removed becomes [A, C]. Holding cameraProcessLock stops the
        /// frame handler from dequeuing while the queue is drained and refilled.
        /// </summary>
        private void RemovePendingCameraOwner(PendingCameraOwner owner)
        {
            lock (this.cameraProcessLock)
            {
                ConcurrentQueue<PendingCameraOwner> remaining = new ConcurrentQueue<PendingCameraOwner>();
                while (this.pendingCameraOwners.TryDequeue(out PendingCameraOwner item))
                {
                    if (!ReferenceEquals(item, owner))
                    {
                        remaining.Enqueue(item);
                    }
                }

                while (remaining.TryDequeue(out PendingCameraOwner item))
                {
                    this.pendingCameraOwners.Enqueue(item);
                }
            }
        }

        /// <summary>
        /// Wraps the callback in a one-off owner. Its name does not contain the scan marker, so the
        /// primary timeout and trigger delay apply. The callback receives (bitmap, null) on success
        /// and (null, message) on failure.
        /// </summary>
        public void QueueSingleCameraCapture(Point3d triggerLocation, Action<BitmapInfo, string> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            CallbackSensorCamera cameraOwner = new CallbackSensorCamera("Rotation Assist", callback);
            CameraCaptureTriggerItem trigger = new CameraCaptureTriggerItem
            {
                Owner = cameraOwner,
                TriggerLocation = triggerLocation
            };
            this.QueueSensorTrigger(trigger);
        }

        /// <summary>
        /// This method should be called before any operation triggers a camera capture.
        /// This is the spot when queued camera capture request and active queued trigger requests are cancelled.
        /// </summary>
        public void PrepareForScan()
        {
            // Taken in the same order as a trigger: the operation lock, then the acquisition lock,
            // then the process lock.
            lock (this.cameraOperationLock)
            {
                this.PrepareForScanCore();
            }
        }

        /// <summary>
        /// Blocks new triggers, waits on the acquisition lock for a trigger in progress to finish,
        /// lets the scanner FIFO drain, then discards every queued owner without a failure
        /// callback. Frames that arrive after this find an empty queue and are ignored. The finally
        /// block re-enables triggers even if the wait throws.
        /// </summary>
        private void PrepareForScanCore()
        {
            Interlocked.Increment(ref this.cameraCaptureProcesses);
            try
            {
                this.acceptingTriggers = false;
                lock (this.acquisitionProcessLock)
                {
                    ScanPack.Instance.WaitForFIFOToBeEmpty(this.scannerHandle, true);

                    lock (this.cameraProcessLock)
                    {
                        while (this.pendingCameraOwners.TryDequeue(out _))
                        {
                        }
                    }
                }
            }
            finally
            {
                this.acceptingTriggers = true;
                Interlocked.Decrement(ref this.cameraCaptureProcesses);
            }
        }

        /// <summary>
        /// This method returns the total amount of time it will take to take a picture.
        /// </summary>
        /// <returns>The capture timeout.</returns>
        private TimeSpan CalculateCaptureTimeout(SensorCamera cameraOwner)
        {
            double total_ms = 0;

            // First find the total camera wait time
            if (IsScanCameraOwner(cameraOwner.Name))
            {
                total_ms = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.CameraCaptureScanTimeoutMs;
            }
            else
            {
                total_ms = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.CameraCaptureTimeoutMs;
            }

            // Next add within exposure time
            total_ms += Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.ExposureTime / 1000.0;

            // Next add trigger delay time
            total_ms += this.GetTriggerDelay(cameraOwner.Name) * 1000.0;

            return TimeSpan.FromMilliseconds(total_ms);
        }

        /// <summary>
        /// This method returns the trigger delay based upon the specifed camera capture owner.
        /// </summary>
        private float GetTriggerDelay(string cameraOwnerName)
        {
            if (IsScanCameraOwner(cameraOwnerName))
            {
                return Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.ScanTriggerDelay;
            }
            else
            {
                return Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.PrimaryTriggerDelay;
            }
        }

        /// <summary>
        /// True only when the name is non-empty and contains the scan marker, ignoring case. For
        /// example "Top%%scan" is true, while "Rotation Assist" and null are false.
        /// </summary>
        private static bool IsScanCameraOwner(string cameraOwnerName)
        {
            return !(string.IsNullOrEmpty(cameraOwnerName) || cameraOwnerName.IndexOf(ScanCameraName, StringComparison.OrdinalIgnoreCase) < 0);
        }

        /// <summary>
        /// Hands PerformDispose three actions; the last destroys the camera, which also stops live
        /// mode and disposes the owner and connection watchdogs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.PerformDispose(disposing,
                () => { },
                () => { base.Dispose(disposing); },
                () => { this.DestroyCamera(); });
        }

        /// <summary>
        /// Each pass through the loop either returns or removes one cancelled or expired head and
        /// checks the next, so one tick can clear several stale owners. A head that has no deadline
        /// yet gets one when the scanner is not waiting; otherwise the poller is started. The
        /// running flag skips ticks that overlap a tick still in progress.
        /// </summary>
        private void CameraOwnerWatchdogCallback(object state)
        {
            if (Interlocked.Exchange(ref this.cameraOwnerWatchdogRunning, 1) == 1)
            {
                return;
            }

            try
            {
                while (true)
                {
                    // Hold off while a Queue/Trigger processing burst is in flight; the next tick will re-evaluate
                    if (Volatile.Read(ref this.cameraCaptureProcesses) != 0)
                    {
                        return;
                    }

                    // Disposing the timer from inside its own callback stops further ticks; the
                    // next trigger arms a new one.
                    if (this.pendingCameraOwners.IsEmpty)
                    {
                        this.DisableCameraOwnerWatchdog();
                        return;
                    }

                    if (!this.pendingCameraOwners.TryPeek(out PendingCameraOwner pendingOwner))
                    {
                        // Nothing to peek; the next tick will re-evaluate
                        return;
                    }

                    if (pendingOwner == null)
                    {
                        return;
                    }

                    // Wait for the pause in the scanpack, this way before checking for the timeout.
                    if (!pendingOwner.TimeoutSet)
                    {
                        // A wait status of 0 means the scanner is not paused, so the capture
                        // window starts now.
                        if (ScanPack.Instance.GetWaitStatus(this.scannerHandle) == 0)
                        {
                            pendingOwner.SetTimeNow();
                            return;
                        }
                        else
                        {
                            this.StartWaitStatusPoller(pendingOwner);
                            return;
                        }
                    }

                    bool shouldCancel = false;
                    string cancelMessage = null;
                    // The comparison uses UTC, so the deadline must also be in UTC.
                    DateTime now = DateTime.UtcNow;

                    // Check for the abort condition.
                    if (pendingOwner.Owner.CancellationRequested)
                    {
                        shouldCancel = true;
                        cancelMessage = Resources.CameraCancelled;
                    }
                    // Check for the timout past the end trigger condition.
                    else if (pendingOwner.TimeoutSet &&
                             now > pendingOwner.DeadlineUtc)
                    {
                        shouldCancel = true;
                        cancelMessage = Resources.CameraTimeout;
                    }

                    if (!shouldCancel)
                    {
                        return;
                    }

                    // Removes the head first, so the next loop pass examines the following owner.
                    this.pendingCameraOwners.TryDequeue(out _);

                    // Callback process and Watchdog should be async
                    SensorCamera owner = pendingOwner.Owner;
                    // Locals are captured for the work item, so the failure message cannot change
                    // after the owner has been dequeued.
                    string msg = cancelMessage;
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        owner.ImageCaptureFailed(
                            pendingOwner.ScanPackStartFrame,
                            pendingOwner.ScanPackEndFrame,
                            msg);
                    });
                }
            }
            finally
            {
                Interlocked.Exchange(ref this.cameraOwnerWatchdogRunning, 0);
            }
        }

        /// <summary>
        /// Only one poller runs at a time; a request made while one is running is dropped. The
        /// poller gives up as soon as its owner is no longer at the head of the queue, and on a
        /// normal end it starts that owner's deadline if none is set yet.
        /// </summary>
        private void StartWaitStatusPoller(PendingCameraOwner owner)
        {
            if (Interlocked.Exchange(ref this.waitStatusPollerRunning, 1) == 1)
            {
                // A poller is already running.
                return;
            }

            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    // Polls roughly every 10 ms. If a wait is seen, say from 20 ms to 50 ms,
                    // MarkWaitStart records the first time, MarkWaitLastActive the latest, and the
                    // next non-waiting poll flushes the wait as excluded downtime.
                    long scanPackPollStartUs = TimeKeeper.GetMicroseconds();

                    // Poll the scanpack wait status; give up after 65 ms if no wait was seen
                    bool anyActive = false;
                    while (true)
                    {
                        if (!this.pendingCameraOwners.TryPeek(out PendingCameraOwner head)
                            || !ReferenceEquals(head, owner))
                        {
                            return;
                        }

                        if (ScanPack.Instance.GetWaitStatus(this.scannerHandle) != 0)
                        {
                            // Scanpack is waiting
                            long nowUs = TimeKeeper.GetMicroseconds();
                            if (!anyActive)
                            {
                                anyActive = true;
                                owner.MarkWaitStart(nowUs);
                            }
                            owner.MarkWaitLastActive(nowUs);
                            Thread.Sleep(10);
                        }
                        else
                        {
                            if (anyActive)
                            {
                                // Came from a wait, finalize the wait
                                owner.FlushPendingWaitExclusion();
                                break;
                            }

                            // Scanpack is still running but determine if the wait status polling has reached the 65 ms limit
                            if (TimeKeeper.GetMicroseconds() - scanPackPollStartUs >= 65_000)
                            {
                                break;
                            }

                            // Sleep a little bit and poll again
                            Thread.Sleep(10);
                        }
                    }

                    // Checks the head again, since the frame handler or watchdog may have removed
                    // this owner while the poll was sleeping.
                    if (!this.pendingCameraOwners.TryPeek(out PendingCameraOwner finalHead)
                        || !ReferenceEquals(finalHead, owner))
                    {
                        return;
                    }

                    if (!owner.TimeoutSet)
                    {
                        owner.SetTimeNow();
                    }
                }
                finally
                {
                    // Cleared on every exit path, so the next StartWaitStatusPoller call can start
                    // a new poller.
                    Interlocked.Exchange(ref this.waitStatusPollerRunning, 0);
                }
            });
        }

        /// <summary>
        /// Disables and disposes the camera owner watchdog timer.
        /// </summary>
        private void DisableCameraOwnerWatchdog()
        {
            // Exchange makes sure that of several concurrent callers only one disposes the timer;
            // clearing the armed flag lets the next trigger create a new one.
            Timer watchdog = Interlocked.Exchange(ref this.cameraOwnerWatchdog, null);
            watchdog?.Dispose();
            Volatile.Write(ref this.cameraOwnerWatchdogArmed, 0);
        }

        private void EnableCameraOwnerWatchdog()
        {
            // The first tick comes one period after creation, so a new owner is first checked
            // about two seconds after the timer is armed.
            this.cameraOwnerWatchdog = new Timer(this.CameraOwnerWatchdogCallback, null, WatchdogCallbackMs, WatchdogCallbackMs);
            Interlocked.Exchange(ref this.cameraOwnerWatchdogArmed, 1);
        }

        /// <summary>
        /// Reads the camera field once into a local, so a concurrent destroy that sets it to null
        /// cannot affect this tick. A camera that reports itself connected but fails the physical
        /// check is disconnected. Exceptions end only the current tick.
        /// </summary>
        private void CameraConnectionWatchdogCallback(object state)
        {
            if (Interlocked.CompareExchange(ref this.cameraConnectionWatchdogRunning, ReentrancyBusy, ReentrancyIdle) != ReentrancyIdle)
            {
                return;
            }
            try
            {
                CameraBase cameraRef = camera;
                if (cameraRef == null || !cameraRef.IsConnected)
                {
                    return;
                }
                if (!cameraRef.IsPhysicallyConnected())
                {
                    cameraRef.Disconnect();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Volatile.Write(ref this.cameraConnectionWatchdogRunning, ReentrancyIdle);
            }
        }

        private void EnableCameraConnectionWatchdog()
        {
            // Swaps in a new timer and disposes the old one, so repeated connects leave only one
            // connection timer running.
            Timer old = Interlocked.Exchange(ref this.cameraConnectionWatchdog,
                new Timer(this.CameraConnectionWatchdogCallback, null, WatchdogCallbackMs, WatchdogCallbackMs));
            old?.Dispose();
        }

        private void DisableCameraConnectionWatchdog()
        {
            Timer watchdog = Interlocked.Exchange(ref this.cameraConnectionWatchdog, null);
            watchdog?.Dispose();
            // Also resets the running flag, so a timer created later starts from the idle state.
            Volatile.Write(ref this.cameraConnectionWatchdogRunning, ReentrancyIdle);
        }

        /// <summary>
        /// Owner that routes both outcomes to one delegate and drops the frame numbers and
        /// downtime; used by QueueSingleCameraCapture.
        /// </summary>
        private sealed class CallbackSensorCamera : SensorCamera
        {
            private readonly Action<BitmapInfo, string> callback;

            public CallbackSensorCamera(string name, Action<BitmapInfo, string> callback)
                : base(name)
            {
                this.callback = callback;
            }

            internal override void ImageCaptureFailed(uint scanPackStartFrame, uint scanPackEndFrame, string errorMessage)
            {
                this.callback(null, errorMessage);
            }

            internal override void ImageCaptured(BitmapInfo bitmapInfo, uint scanPackStartFrame, uint scanPackEndFrame, long excludedDowntimeUs = 0)
            {
                this.callback(bitmapInfo, null);
            }
        }
    }
}
