/*
 * MultiCameraCaptureInfo holds one grid cell's position, locations, crop and tile sizes, and its
 * bitmap. ProxySensorCamera stands in for a parent camera for that cell. Callers run QueueTrigger,
 * which queues a trigger at the adjusted location with the proxy as owner, and then
 * WaitForCapture. Both success and failure forward to the parent's OnSingleImageCaptured before
 * releasing the wait.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;


namespace PriraTor.AlignmentObjects.Components.Sensors;

internal class MultiCameraCaptureInfo
{
    public int GridX { get; set; }
    public int GridY { get; set; }

    public int GridCountX { get; set; }
    public int GridCountY { get; set; }

    public Point3d CaptureCenter { get; set; }
    public Point3d AdjustedLocation { get; set; }
    
    public double XCrop { get; set; }
    public double YCrop { get; set; }
    public double TileWidthMm { get; set; }
    public double TileHeightMm { get; set; }

    public BitmapInfo Bitmap { get; set; }
}

internal class ProxySensorCamera : SensorCamera
{
    private readonly SensorCamera parent;
    private readonly MultiCameraCaptureInfo captureInfo;
    /// <summary>
    /// Starts unset, and nothing in this class resets it, so after the first completion later waits
    /// return at once.
    /// </summary>
    private readonly System.Threading.ManualResetEventSlim captureCompleteEvent;

    public ProxySensorCamera(SensorCamera parent, MultiCameraCaptureInfo captureInfo)
    {
        this.parent = parent;
        this.captureInfo = captureInfo;

        Name = parent.Name;
        captureCompleteEvent = new System.Threading.ManualResetEventSlim(initialState: false);
    }

    public void QueueTrigger()
    {
        var trigger = new CaptureTriggers.CameraCaptureTriggerItem
        {
            TriggerLocation = captureInfo.AdjustedLocation,
            Owner = this
        };

        Singleton<DataCaptureController>.Instance.QueueSensorTrigger(trigger);
    }

    public void WaitForCapture(System.Threading.CancellationToken cancellationToken)
    {
        // Blocks until ImageCaptured or ImageCaptureFailed sets the event; cancellation throws
        // OperationCanceledException.
        captureCompleteEvent.Wait(cancellationToken);
    }

    internal override void ImageCaptured(BitmapInfo bitmapInfo,
                                         uint scanPackStartFrame,
                                         uint scanPackEndTime,
                                         long excludedDowntimeUs = 0)
    {
        parent.OnSingleImageCaptured(captureInfo, bitmapInfo, scanPackStartFrame, scanPackEndTime, excludedDowntimeUs);
        // Set after the parent call, so a waiter resumes only once the parent has handled the
        // capture.
        captureCompleteEvent.Set();
    }

    internal override void ImageCaptureFailed(uint scanPackStartFrame, uint scanPackEndTime, string errorMessage)
    {
        var failedBitmapInfo = SensorComponent.InvalidBitmapInfo;
        // The parent still receives an entry, with an invalid bitmap and zero excluded downtime;
        // the error message is not passed on.
        parent.OnSingleImageCaptured(captureInfo, failedBitmapInfo, scanPackStartFrame, scanPackEndTime, 0);
        captureCompleteEvent.Set();
    }
}
