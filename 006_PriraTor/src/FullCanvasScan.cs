/*
 * Plans a grid of camera positions that covers the rectangle between two corners, queues one
 * capture trigger per position, waits for every capture callback and then stitches the tiles into
 * one canvas with one byte per pixel through a native routine. Execute runs these stages in order:
 * validate, plan, reserve the camera, queue proxy cameras, wait, then stitch after the reservation
 * is released. Each proxy camera stores its bitmap into a CaptureInfo it shares with this class,
 * under a lock, and then signals its own wait handle. Stitching turns each tile into an affine
 * mapping from source pixels to output pixels and sends failed captures as flat-gray placeholder
 * tiles. The output array is kept and reused while the output size stays the same.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.Components.Sensors.CaptureTriggers;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon.DLLImports;
using PriraTor.Properties;

namespace PriraTor
{
  /// <summary>
  /// Per-scan state (pending captures, proxy cameras, counters) is rebuilt by PrepareCapturePlan at
  /// the start of each Execute; only the stitch buffer carries over between scans.
  /// </summary>
  internal sealed class FullCanvasScan : IDisposable
  {
    /// <summary>
    /// Lock object for OnCaptureCompleted, so that writes to a CaptureInfo and the completed
    /// counter from capture callbacks do not interleave.
    /// </summary>
    private readonly object captureSync = new object();
    /// <summary>
    /// One entry per acquisition point, in ring-serpentine order; StitchCaptures walks it in that
    /// order to build the native tile array.
    /// </summary>
    private readonly List<CaptureInfo> pendingCaptures = new List<CaptureInfo>();
    /// <summary>
    /// Runs parallel to pendingCaptures; each proxy owns a wait handle and is disposed when a new
    /// plan is prepared or when this object is disposed.
    /// </summary>
    private readonly List<ProxySensorCamera> proxyCameras = new List<ProxySensorCamera>();
    public const double DefaultOverlapFraction = 0.1;
    public const int DefaultPreferredOutputLongSide = 7000;
    public const int DefaultMinOutputLongSide = 1500;
    public const int DefaultMaxOutputLongSide = 7000;
    public const byte DefaultFailedCaptureGrayValue = 128;
    /// <summary>
    /// Incremented only inside captureSync; totalCaptureCount is set before any trigger is queued,
    /// so progress reports always have a denominator.
    /// </summary>
    private int completedCaptureCount;
    private int totalCaptureCount;
    /// <summary>
    /// Reused by GetOrCreateOutputBuffer while lastOutputWidth and lastOutputHeight match the new
    /// output size; it is the same array passed to the result BitmapInfo constructor.
    /// </summary>
    private byte[] stitchBuffer;
    private int lastOutputWidth;
    private int lastOutputHeight;
    private bool disposed;
    /// <summary>
    /// Raised from OnCaptureCompleted on whichever thread delivers the capture callback, after the
    /// lock is released.
    /// </summary>
    public event EventHandler<FullCanvasScanProgressChangedEventArgs> ProgressChanged;

    /// <summary>
    /// The token given to Task.Run only stops a start that has not begun; once Execute runs,
    /// cancellation is seen while queueing triggers and while waiting.
    /// </summary>
    public Task<FullCanvasScanResult> ExecuteAsync(FullCanvasScanRequest request, CancellationToken cancellationToken)
    {
      return Task.Run<FullCanvasScanResult>((Func<FullCanvasScanResult>) (() => this.Execute(request, cancellationToken)), cancellationToken);
    }

    /// <summary>
    /// Repeated calls do nothing after the first; clears the proxies' wait handles, the capture
    /// lists and the cached stitch buffer.
    /// </summary>
    public void Dispose()
    {
      if (this.disposed)
        return;
      this.disposed = true;
      foreach (FullCanvasScan.ProxySensorCamera proxyCamera in this.proxyCameras)
        proxyCamera.Dispose();
      this.proxyCameras.Clear();
      this.pendingCaptures.Clear();
      this.totalCaptureCount = 0;
      this.stitchBuffer = (byte[]) null;
    }

    /// <summary>
    /// Cancellation or a failed wait leaves the method through the using block, so the camera
    /// reservation is still released; stitching runs only after every capture has signalled.
    /// </summary>
    private FullCanvasScanResult Execute(FullCanvasScanRequest request, CancellationToken cancellationToken)
    {
      if (request == null)
        throw new ArgumentNullException(nameof (request));
      FullCanvasScan.ValidateRequest(request);
      FullCanvasScan.AcquisitionPlan acquisitionPlan = FullCanvasScan.BuildAcquisitionPlan(request);
      CameraOperationReservation operationReservation;
      // If another camera operation holds the camera, the scan fails at once and names that
      // operation in the message instead of waiting.
      if (!Singleton<DataCaptureController>.Instance.TryReserveCameraOperation(CameraOperationKind.CanvasScan, out operationReservation))
        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.CameraBusyWithOperation, new object[1]
        {
          Singleton<DataCaptureController>.Instance.CurrentCameraOperation
        }));
      // The reservation covers only trigger queueing and waiting; it is disposed before
      // StitchCaptures, so the camera is free while the stitch runs.
      using (operationReservation)
      {
        // Called before any trigger is queued, so the controller is ready when the first
        // CameraCaptureTriggerItem arrives.
        Singleton<DataCaptureController>.Instance.PrepareForScan();
        this.PrepareCapturePlan(acquisitionPlan, request, cancellationToken);
        this.WaitForCaptures(cancellationToken);
      }
      return this.StitchCaptures(acquisitionPlan, request);
    }

    /// <summary>
    /// Checks only the corners and a positive capture size; an empty scan rectangle is rejected
    /// later in BuildAcquisitionPlan, and the overlap fraction is clamped there rather than
    /// rejected.
    /// </summary>
    private static void ValidateRequest(FullCanvasScanRequest request)
    {
      if (request.InitialCorner == null)
        throw new ArgumentNullException("InitialCorner");
      if (request.FinalCorner == null)
        throw new ArgumentNullException("FinalCorner");
      if (request.CaptureWidth <= 0.0)
        throw new ArgumentOutOfRangeException("CaptureWidth");
      if (request.CaptureHeight <= 0.0)
        throw new ArgumentOutOfRangeException("CaptureHeight");
    }

    /// <summary>
    /// Normalizes the corners, estimates how much of the work area one capture reliably covers,
    /// chooses a tile count per axis so the first and last tiles reach the rectangle edges, and
    /// orders the grid in rings.
    /// </summary>
    private static FullCanvasScan.AcquisitionPlan BuildAcquisitionPlan(FullCanvasScanRequest request)
    {
      Point3d initialCorner = request.InitialCorner;
      Point3d finalCorner = request.FinalCorner;
      // The corners may be given in any order; min and max turn them into a proper rectangle.
      double minX = Math.Min(initialCorner.X, finalCorner.X);
      double maxX = Math.Max(initialCorner.X, finalCorner.X);
      double minY = Math.Min(initialCorner.Y, finalCorner.Y);
      double maxY = Math.Max(initialCorner.Y, finalCorner.Y);
      double scanWidth = maxX - minX;
      double scanHeight = maxY - minY;
      if (scanWidth <= 0.0)
        throw new ArgumentOutOfRangeException("FinalCorner", "Scan rectangle width must be greater than zero.");
      if (scanHeight <= 0.0)
        throw new ArgumentOutOfRangeException("FinalCorner", "Scan rectangle height must be greater than zero.");
      // Clamped to [0, 0.95], so each tile always advances by at least 5% of its size.
      double overlap = request.OverlapFraction;
      if (overlap < 0.0)
        overlap = 0.0;
      else if (overlap > 0.95)
        overlap = 0.95;
      // Without a configured sensor size, the capture size in world units is used as a pixel size
      // (at least 1), so the transforms still have a nonzero frame.
      SizeF cameraPixels = Singleton<DataInterface>.Instance?.Configuration?.CameraProperties?.Pixels ?? SizeF.Empty;
      if (cameraPixels.Width <= 0.0 || cameraPixels.Height <= 0.0)
        cameraPixels = new SizeF((float) Math.Max(1.0, request.CaptureWidth), (float) Math.Max(1.0, request.CaptureHeight));
      // Left/Right/Bottom/Top are distances from a capture center to the edges of its
      // overlap-reduced footprint; their sums give the guaranteed coverage per axis.
      FullCanvasScan.CoverageExtents innerCoverageExtents = FullCanvasScan.EstimateInnerCoverageExtents(minX, maxX, minY, maxY, cameraPixels, overlap);
      double coverageWidth = innerCoverageExtents.Left + innerCoverageExtents.Right;
      double coverageHeight = innerCoverageExtents.Bottom + innerCoverageExtents.Top;
      // With CaptureWidth 20 and overlap 0.1, stepX = max(18, 1) = 18; at the 0.95 clamp both
      // terms equal 1.
      double stepX = Math.Max(request.CaptureWidth * (1.0 - overlap), request.CaptureWidth * 0.05);
      double stepY = Math.Max(request.CaptureHeight * (1.0 - overlap), request.CaptureHeight * 0.05);
      // If the transform yields no usable coverage, the nominal step is used instead and split
      // evenly to either side of the center.
      if (coverageWidth <= 0.0)
      {
        coverageWidth = stepX;
        innerCoverageExtents.Left = coverageWidth * 0.5;
        innerCoverageExtents.Right = coverageWidth * 0.5;
      }
      if (coverageHeight <= 0.0)
      {
        coverageHeight = stepY;
        innerCoverageExtents.Bottom = coverageHeight * 0.5;
        innerCoverageExtents.Top = coverageHeight * 0.5;
      }
      int countX;
      double originX;
      double spacingX;
      // One column is enough; it is centered between the inner limits minX+Left and maxX−Right.
      if (scanWidth <= coverageWidth)
      {
        countX = 1;
        spacingX = 0.0;
        originX = (maxX - innerCoverageExtents.Right + (minX + innerCoverageExtents.Left)) / 2.0;
      }
      else
      {
        // Example: scanWidth 100, coverageWidth 18, stepX 18 gives remainingX 82, ceil(4.56)=5,
        // countX 6 and spacing 16.4; the last center is minX+Left+82 = maxX−Right. Rounding up
        // keeps the spacing at or below the step.
        double remainingX = scanWidth - coverageWidth;
        double effectiveStepX = stepX > 0.0 ? stepX : request.CaptureWidth * 0.05;
        countX = 1 + (int) Math.Ceiling(remainingX / effectiveStepX);
        if (countX < 2)
          countX = 2;
        spacingX = remainingX / (countX - 1);
        originX = minX + innerCoverageExtents.Left;
      }
      int countY;
      double originY;
      double spacingY;
      if (scanHeight <= coverageHeight)
      {
        countY = 1;
        spacingY = 0.0;
        // Same centering rule as for a single column, using the Bottom and Top extents.
        originY = (maxY - innerCoverageExtents.Top + (minY + innerCoverageExtents.Bottom)) / 2.0;
      }
      else
      {
        // Same sizing as the X axis: tile centers run from minY+Bottom to maxY−Top at an even
        // spacing no larger than stepY.
        double remainingY = scanHeight - coverageHeight;
        double effectiveStepY = stepY > 0.0 ? stepY : request.CaptureHeight * 0.05;
        countY = 1 + (int) Math.Ceiling(remainingY / effectiveStepY);
        if (countY < 2)
          countY = 2;
        spacingY = remainingY / (countY - 1);
        originY = minY + innerCoverageExtents.Bottom;
      }
      // Capture order is ring-serpentine; grid indices stay tied to each point, so the order only
      // affects the trigger sequence.
      List<GridIndex> ringSerpentineIndices = FullCanvasScan.GetRingSerpentineIndices(countX, countY);
      List<AcquisitionPoint> acquisitionPoints = new List<AcquisitionPoint>(ringSerpentineIndices.Count);
      foreach (GridIndex gridIndex in ringSerpentineIndices)
      {
        double x = originX + gridIndex.X * spacingX;
        double y = originY + gridIndex.Y * spacingY;
        // Coordinates are narrowed to float because Point3d stores floats; z is always 0.
        Point3d captureCenter = new Point3d((float) x, (float) y, 0.0f);
        // captureCenter is the planned grid point; adjustedLocation from
        // ImageHelper.PictureLocation is what the trigger and the stitch transforms use.
        Point3d adjustedLocation = ImageHelper.PictureLocation(captureCenter);
        acquisitionPoints.Add(new FullCanvasScan.AcquisitionPoint(gridIndex.X, gridIndex.Y, captureCenter, adjustedLocation));
      }
      return new FullCanvasScan.AcquisitionPlan(countX, countY, minX, maxX, minY, maxY, scanWidth, scanHeight, acquisitionPoints);
    }

    /// <summary>
    /// Samples a 5×5 grid that includes the corners and edge midpoints of the scan rectangle,
    /// because the pixel-to-work transform is computed per location; taking the smallest extent on
    /// each side keeps the coverage estimate conservative across the rectangle.
    /// </summary>
    private static FullCanvasScan.CoverageExtents EstimateInnerCoverageExtents(
      double minX,
      double maxX,
      double minY,
      double maxY,
      SizeF cameraPixelSize,
      double overlapFraction)
    {
      // Starting at double.MaxValue lets the first sample set every side through Math.Min.
      FullCanvasScan.CoverageExtents extents = new FullCanvasScan.CoverageExtents(double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue);
      for (int row = 0; row < 5; ++row)
      {
        double y = minY + (maxY - minY) * row / 4.0;
        for (int column = 0; column < 5; ++column)
        {
          double x = minX + (maxX - minX) * column / 4.0;
          Point3d captureCenter = new Point3d((float) x, (float) y, 0.0f);
          FullCanvasScan.CoverageExtents innerCoverageExtents = FullCanvasScan.ComputeInnerCoverageExtents(captureCenter, cameraPixelSize, overlapFraction);
          extents.Left = Math.Min(extents.Left, innerCoverageExtents.Left);
          extents.Right = Math.Min(extents.Right, innerCoverageExtents.Right);
          extents.Bottom = Math.Min(extents.Bottom, innerCoverageExtents.Bottom);
          extents.Top = Math.Min(extents.Top, innerCoverageExtents.Top);
        }
      }
      return extents;
    }

    /// <summary>
    /// Maps the four corners of a pixel rectangle shrunk by (1 − overlap) into work coordinates and
    /// takes their axis-aligned bounding box. Example: 2000 px wide with overlap 0.1 gives
    /// halfWidth 900 px. Extents are measured from the planned captureCenter, not from the adjusted
    /// location, so any offset between them makes the extents unequal.
    /// </summary>
    private static FullCanvasScan.CoverageExtents ComputeInnerCoverageExtents(
      Point3d captureCenter,
      SizeF cameraPixelSize,
      double overlapFraction)
    {
      FullCanvasScan.Affine2D pixelToWork = FullCanvasScan.Affine2D.FromTransformation(ImageHelper.CalcPixelToWorkTransform(ImageHelper.PictureLocation(captureCenter), cameraPixelSize));
      double halfWidth = cameraPixelSize.Width * (1.0 - overlapFraction) * 0.5;
      double halfHeight = cameraPixelSize.Height * (1.0 - overlapFraction) * 0.5;
      PointF corner1 = FullCanvasScan.TransformAffinePoint(pixelToWork, -halfWidth, -halfHeight);
      PointF corner2 = FullCanvasScan.TransformAffinePoint(pixelToWork, halfWidth, -halfHeight);
      PointF corner3 = FullCanvasScan.TransformAffinePoint(pixelToWork, halfWidth, halfHeight);
      PointF corner4 = FullCanvasScan.TransformAffinePoint(pixelToWork, -halfWidth, halfHeight);
      double left = Math.Min(Math.Min(corner1.X, corner2.X), Math.Min(corner3.X, corner4.X));
      double right = Math.Max(Math.Max(corner1.X, corner2.X), Math.Max(corner3.X, corner4.X));
      double bottom = Math.Min(Math.Min(corner1.Y, corner2.Y), Math.Min(corner3.Y, corner4.Y));
      double top = Math.Max(Math.Max(corner1.Y, corner2.Y), Math.Max(corner3.Y, corner4.Y));
      // Each value is a distance from the center, so Left+Right is the usable width even when the
      // box is not centered.
      return new FullCanvasScan.CoverageExtents(captureCenter.X - left, right - captureCenter.X, captureCenter.Y - bottom, top - captureCenter.Y);
    }

    /// <summary>
    /// Row-major affine: x' = M11·x + M12·y + DX, y' = M21·x + M22·y + DY.
    /// </summary>
    private static PointF TransformAffinePoint(FullCanvasScan.Affine2D transform, double x, double y)
    {
      return new PointF((float) (transform.M11 * x + transform.M12 * y + transform.DX), (float) (transform.M21 * x + transform.M22 * y + transform.DY));
    }

    /// <summary>
    /// Resets counters and proxies, then for each point creates the shared CaptureInfo and its
    /// proxy and queues the trigger at once. If cancellation is seen partway through, the triggers
    /// queued earlier stay queued.
    /// </summary>
    private void PrepareCapturePlan(
      FullCanvasScan.AcquisitionPlan acquisitionPlan,
      FullCanvasScanRequest request,
      CancellationToken cancellationToken)
    {
      this.pendingCaptures.Clear();
      foreach (FullCanvasScan.ProxySensorCamera proxyCamera in this.proxyCameras)
        proxyCamera.Dispose();
      this.proxyCameras.Clear();
      // Both counters are set before the first trigger, so a callback that arrives early still
      // reports against the right total.
      this.completedCaptureCount = 0;
      this.totalCaptureCount = acquisitionPlan.AcquisitionPoints.Count;
      foreach (FullCanvasScan.AcquisitionPoint acquisitionPoint in acquisitionPlan.AcquisitionPoints)
      {
        cancellationToken.ThrowIfCancellationRequested();
        FullCanvasScan.CaptureInfo captureInfo = new FullCanvasScan.CaptureInfo()
        {
          GridX = acquisitionPoint.GridX,
          GridY = acquisitionPoint.GridY,
          CaptureCenter = acquisitionPoint.CaptureCenter,
          AdjustedLocation = acquisitionPoint.AdjustedLocation,
          Bitmap = (BitmapInfo) null,
          Failed = false
        };
        this.pendingCaptures.Add(captureInfo);
        FullCanvasScan.ProxySensorCamera camera = new FullCanvasScan.ProxySensorCamera(this, captureInfo);
        // Example: request name "A" at grid (2,0) gives "%%Scan_A_2_0".
        camera.Name = "%%Scan_" + request.Name + "_" + acquisitionPoint.GridX.ToString() + "_" + acquisitionPoint.GridY.ToString();
        this.proxyCameras.Add(camera);
        camera.QueueTrigger();
      }
    }

    /// <summary>
    /// Blocks on one thread-pool task per proxy, with no timeout: it returns once every proxy has
    /// been called back, or throws OperationCanceledException when the token fires.
    /// </summary>
    private void WaitForCaptures(CancellationToken cancellationToken)
    {
      List<Task> taskList = new List<Task>(this.proxyCameras.Count);
      foreach (FullCanvasScan.ProxySensorCamera proxyCamera in this.proxyCameras)
      {
        // Copied into a local so each lambda waits on its own proxy.
        FullCanvasScan.ProxySensorCamera camera = proxyCamera;
        taskList.Add(Task.Run((Action) (() => camera.WaitForCapture(cancellationToken)), cancellationToken));
      }
      Task.WaitAll(taskList.ToArray(), cancellationToken);
    }

    /// <summary>
    /// Builds one native tile record per capture, with both forward (source pixel to output) and
    /// inverse affines, runs the native stitch into the reused buffer, and wraps the result with
    /// its physical size and a canvas transform.
    /// </summary>
    private FullCanvasScanResult StitchCaptures(FullCanvasScan.AcquisitionPlan acquisitionPlan, FullCanvasScanRequest request)
    {
      int captureCount = this.pendingCaptures.Count;
      int failedCount = 0;
      BitmapInfo referenceBitmap = (BitmapInfo) null;
      // The first valid capture sets the reference tile size; failed captures are given the same
      // size so their placeholder covers a matching area.
      foreach (FullCanvasScan.CaptureInfo pendingCapture in this.pendingCaptures)
      {
        if (pendingCapture.Bitmap != null && pendingCapture.Bitmap.IsValid && (object) pendingCapture.Bitmap != (object) SensorComponent.InvalidBitmapInfo)
        {
          referenceBitmap = pendingCapture.Bitmap;
          break;
        }
      }
      SizeF cameraPixels = Singleton<DataInterface>.Instance?.Configuration?.CameraProperties?.Pixels ?? SizeF.Empty;
      // Without any valid capture, the configured sensor size is used, rounded and at least 1.
      int defaultWidth = referenceBitmap != null ? referenceBitmap.Width : Math.Max(1, (int) Math.Round((double) cameraPixels.Width));
      int defaultHeight = referenceBitmap != null ? referenceBitmap.Height : Math.Max(1, (int) Math.Round((double) cameraPixels.Height));
      if (defaultWidth <= 0)
        defaultWidth = 1;
      if (defaultHeight <= 0)
        defaultHeight = 1;
      // Only an empty plan throws; if every capture failed, a canvas made only of placeholders is
      // still returned.
      if (referenceBitmap == null && captureCount == 0)
        throw new InvalidOperationException("No captures were queued for the full canvas scan.");
      // Output resolution follows the source: 2000 px over a 20 mm capture gives 100 px/mm, so a
      // 100 mm wide scan becomes 10000 px wide.
      double pixelsPerMmX = defaultWidth / request.CaptureWidth;
      double pixelsPerMmY = defaultHeight / request.CaptureHeight;
      Size outputSize = FullCanvasScan.CalculateOutputSize(acquisitionPlan.Width, acquisitionPlan.Height, pixelsPerMmX, pixelsPerMmY);
      int outputWidth = outputSize.Width;
      int outputHeight = outputSize.Height;
      // Cleared because a reused buffer still holds the previous canvas.
      byte[] outputBuffer = this.GetOrCreateOutputBuffer(outputWidth, outputHeight);
      Array.Clear((Array) outputBuffer, 0, outputBuffer.Length);
      // Recomputed from the rounded output size, so world-to-output mapping fills exactly
      // outputWidth × outputHeight.
      double pixelsPerUnitX = outputWidth / acquisitionPlan.Width;
      double pixelsPerUnitY = outputHeight / acquisitionPlan.Height;
      // Width of the blend band in output pixels, at least 1; 20 mm × 0.1 × 100 px/mm gives 200.
      int overlapPixelsX = Math.Max(1, (int) Math.Round(request.CaptureWidth * request.OverlapFraction * pixelsPerUnitX));
      int overlapPixelsY = Math.Max(1, (int) Math.Round(request.CaptureHeight * request.OverlapFraction * pixelsPerUnitY));
      // Bitmaps stay locked until the native call has returned, because each tile's SourceData
      // points into locked memory.
      List<Bitmap> lockedBitmaps = new List<Bitmap>();
      List<BitmapData> lockedBitmapData = new List<BitmapData>();
      List<FullCanvasTileInfo> tiles = new List<FullCanvasTileInfo>(this.pendingCaptures.Count);
      try
      {
        // Maps world (minX, maxY) to output pixel (0,0) and flips Y, so higher world Y becomes a
        // smaller row index.
        FullCanvasScan.Affine2D worldToOutput = FullCanvasScan.CreateWorldToOutputTransform(acquisitionPlan.MinX, acquisitionPlan.MaxY, pixelsPerUnitX, pixelsPerUnitY);
        foreach (FullCanvasScan.CaptureInfo pendingCapture in this.pendingCaptures)
        {
          bool hasImage = pendingCapture.Bitmap != null && pendingCapture.Bitmap.IsValid && (object) pendingCapture.Bitmap != (object) SensorComponent.InvalidBitmapInfo;
          int sourceWidth = hasImage ? pendingCapture.Bitmap.Width : defaultWidth;
          int sourceHeight = hasImage ? pendingCapture.Bitmap.Height : defaultHeight;
          int stride = 0;
          IntPtr sourceData = IntPtr.Zero;
          // A failed capture becomes a placeholder with a zero data pointer and stride and the
          // requested gray value.
          if (!hasImage)
            ++failedCount;
          else
          {
            // Locked in the bitmap's own pixel format; the native side reads rows through
            // SourceStride.
            Bitmap grayscaleBitmap = pendingCapture.Bitmap.GetGrayscaleBitmap();
            BitmapData bitmapData = grayscaleBitmap.LockBits(new Rectangle(0, 0, grayscaleBitmap.Width, grayscaleBitmap.Height), ImageLockMode.ReadOnly, grayscaleBitmap.PixelFormat);
            lockedBitmaps.Add(grayscaleBitmap);
            lockedBitmapData.Add(bitmapData);
            stride = bitmapData.Stride;
            sourceData = bitmapData.Scan0;
          }
          // Source-pixel-to-work for this tile, using its adjusted location and actual size,
          // followed by work-to-output, gives source-to-output; Invert throws if that mapping is
          // degenerate.
          FullCanvasScan.Affine2D pixelToWork = FullCanvasScan.Affine2D.FromTransformation(ImageHelper.CalcPixelToWorkTransform(pendingCapture.AdjustedLocation, new SizeF((float) sourceWidth, (float) sourceHeight)));
          FullCanvasScan.Affine2D forward = FullCanvasScan.Affine2D.Multiply(worldToOutput, pixelToWork);
          FullCanvasScan.Affine2D inverse = forward.Invert();
          tiles.Add(new FullCanvasTileInfo()
          {
            GridX = pendingCapture.GridX,
            GridY = pendingCapture.GridY,
            SourceData = sourceData,
            SourceWidth = sourceWidth,
            SourceHeight = sourceHeight,
            SourceStride = stride,
            IsPlaceholder = !hasImage ? 1 : 0,
            PlaceholderGrayValue = request.FailedCaptureGrayValue,
            ForwardM11 = (float) forward.M11,
            ForwardM12 = (float) forward.M12,
            ForwardDx = (float) forward.DX,
            ForwardM21 = (float) forward.M21,
            ForwardM22 = (float) forward.M22,
            ForwardDy = (float) forward.DY,
            InverseM11 = (float) inverse.M11,
            InverseM12 = (float) inverse.M12,
            InverseDx = (float) inverse.DX,
            InverseM21 = (float) inverse.M21,
            InverseM22 = (float) inverse.M22,
            InverseDy = (float) inverse.DY
          });
        }
        // A nonzero return code is turned into an exception; the finally block below still unlocks
        // the bitmaps.
        int result = VisionDLLImports.StitchFullCanvasScan(tiles.ToArray(), tiles.Count, outputBuffer, outputWidth, outputHeight, overlapPixelsX, overlapPixelsY);
        if (result != 0)
          throw new InvalidOperationException("Native full canvas stitch failed with error code " + result.ToString() + ".");
      }
      finally
      {
        // Indices match because each grayscale bitmap and its BitmapData are added together.
        for (int index = 0; index < lockedBitmaps.Count; ++index)
        {
          lockedBitmaps[index].UnlockBits(lockedBitmapData[index]);
          lockedBitmaps[index].Dispose();
        }
      }
      // Physical size is the scan rectangle in world units, stored as millimetres.
      BitmapInfo canvasBitmap = new BitmapInfo(outputBuffer, outputWidth, outputHeight)
      {
        PhysicalWidthMm = acquisitionPlan.Width,
        PhysicalHeightMm = acquisitionPlan.Height
      };
      // The canvas transform is built from the same plan size and center, so pixel positions map
      // back to work coordinates.
      canvasBitmap.SetTransform(FullCanvasScan.CreateCanvasAlignedTransform(outputWidth, outputHeight, acquisitionPlan.Width, acquisitionPlan.Height, acquisitionPlan.Center));
      return new FullCanvasScanResult(canvasBitmap, acquisitionPlan.Columns, acquisitionPlan.Rows, captureCount, failedCount, acquisitionPlan.MinX, acquisitionPlan.MaxX, acquisitionPlan.MinY, acquisitionPlan.MaxY);
    }

    /// <summary>
    /// Reallocates only when the size changes; the checked product throws OverflowException rather
    /// than wrapping around, although CalculateOutputSize already rejects sizes above int.MaxValue.
    /// </summary>
    private byte[] GetOrCreateOutputBuffer(int outputWidth, int outputHeight)
    {
      if (this.stitchBuffer == null || this.lastOutputWidth != outputWidth || this.lastOutputHeight != outputHeight)
      {
        this.stitchBuffer = new byte[checked (outputWidth * outputHeight)];
        this.lastOutputWidth = outputWidth;
        this.lastOutputHeight = outputHeight;
      }
      return this.stitchBuffer;
    }

    /// <summary>
    /// Rounds to whole pixels with a minimum of 1 per side. Example: 100 × 50 units at 100 px/unit
    /// gives 10000 × 5000 = 50,000,000 bytes, under the int.MaxValue limit checked here.
    /// </summary>
    private static Size CalculateOutputSize(
      double scanWidth,
      double scanHeight,
      double pixelsPerMmX,
      double pixelsPerMmY)
    {
      if (pixelsPerMmX <= 0.0)
        throw new ArgumentOutOfRangeException("pixelsPerMmX", "Output pixel density must be greater than zero.");
      if (pixelsPerMmY <= 0.0)
        throw new ArgumentOutOfRangeException("pixelsPerMmY", "Output pixel density must be greater than zero.");
      int outputWidth = Math.Max(1, (int) Math.Round(scanWidth * pixelsPerMmX));
      int outputHeight = Math.Max(1, (int) Math.Round(scanHeight * pixelsPerMmY));
      if ((long) outputWidth * (long) outputHeight > (long) int.MaxValue)
        throw new InvalidOperationException("Full canvas scan output is too large for a managed bitmap buffer.");
      return new Size(outputWidth, outputHeight);
    }

    /// <summary>
    /// Example: minX 10, maxY 50 and 100 px/unit map world (10,50) to (0,0) and world (11,49) to
    /// (100,100).
    /// </summary>
    private static FullCanvasScan.Affine2D CreateWorldToOutputTransform(
      double minX,
      double maxY,
      double pixelsPerUnitX,
      double pixelsPerUnitY)
    {
      return new FullCanvasScan.Affine2D(pixelsPerUnitX, 0.0, 0.0, -pixelsPerUnitY, -minX * pixelsPerUnitX, maxY * pixelsPerUnitY);
    }

    /// <summary>
    /// Scales output pixels to physical units per pixel with Y negated, then translates by the plan
    /// center, so output pixel (0,0) maps to the center and rows run toward lower Y. The scale
    /// factors are narrowed to float first.
    /// </summary>
    private static ScanPackHelper.Xform_3d_type CreateCanvasAlignedTransform(
      int outputWidth,
      int outputHeight,
      double physicalWidth,
      double physicalHeight,
      Point3d center)
    {
      devDept.Geometry.Transformation transformation1 = new devDept.Geometry.Transformation(1.0);
      devDept.Geometry.Transformation transformation2 = new devDept.Geometry.Transformation(1.0);
      transformation2.Scale((double) (float) (physicalWidth / (double) outputWidth), (double) (float) (-physicalHeight / (double) outputHeight), 1.0);
      devDept.Geometry.Transformation transformation3 = new devDept.Geometry.Transformation();
      transformation3.Translation((double) center.X, (double) center.Y, 0.0);
      devDept.Geometry.Transformation poMat = transformation2 * transformation1;
      devDept.Geometry.Transformation pm1 = transformation3 * poMat;
      return HelperMethods.Transformation_To_Xform_3d_type(pm1);
    }

    /// <summary>
    /// Stores the bitmap and the failed flag and counts the completion under the lock, then raises
    /// progress outside it with the count taken inside. Example: the third callback of 12 reports
    /// (3, 12).
    /// </summary>
    private void OnCaptureCompleted(FullCanvasScan.CaptureInfo captureInfo, BitmapInfo bitmapInfo)
    {
      int completed;
      lock (this.captureSync)
      {
        captureInfo.Bitmap = bitmapInfo;
        captureInfo.Failed = bitmapInfo == null || !bitmapInfo.IsValid || (object) bitmapInfo == (object) SensorComponent.InvalidBitmapInfo;
        completed = ++this.completedCaptureCount;
      }
      EventHandler<FullCanvasScanProgressChangedEventArgs> progressChanged = this.ProgressChanged;
      if (progressChanged == null)
        return;
      progressChanged(this, new FullCanvasScanProgressChangedEventArgs(completed, this.totalCaptureCount));
    }

    /// <summary>
    /// Walks concentric rings of the grid: top row left to right, right column downward, bottom row
    /// right to left, then left column upward, skipping corners already taken. For 3×3 this gives
    /// (0,2),(1,2),(2,2),(2,1),(2,0),(1,0),(0,0),(0,1), then (1,1); for 1×3 it gives
    /// (0,2),(0,1),(0,0).
    /// </summary>
    private static List<GridIndex> GetRingSerpentineIndices(int countX, int countY)
    {
      List<GridIndex> indices = new List<GridIndex>(countX * countY);
      // ceil(min/2) rings; an odd smaller side leaves a last ring that is a single row, a single
      // column or one cell.
      int ringCount = (Math.Min(countX, countY) + 1) / 2;
      for (int ring = 0; ring < ringCount; ++ring)
      {
        int left = ring;
        int right = countX - 1 - ring;
        int bottom = ring;
        int top = countY - 1 - ring;
        for (int x = left; x <= right; ++x)
          indices.Add(new GridIndex(x, top));
        // A ring that is one row high stops after its top row.
        if (top > bottom)
        {
          for (int y = top - 1; y >= bottom; --y)
            indices.Add(new GridIndex(right, y));
        }
        // A ring that is one column wide has no separate bottom row; the right-column pass already
        // reached the bottom.
        if (top > bottom && right > left)
        {
          for (int x = right - 1; x >= left; --x)
            indices.Add(new GridIndex(x, bottom));
        }
        // Runs only when a column lies strictly between top and bottom; both end cells were added
        // by the top and bottom passes.
        if (right > left && top - bottom > 1)
        {
          for (int y = bottom + 1; y <= top - 1; ++y)
            indices.Add(new GridIndex(left, y));
        }
      }
      return indices;
    }

    /// <summary>
    /// Immutable result of BuildAcquisitionPlan; Width and Height are the normalized rectangle
    /// size, reused as output extent and physical millimetre size.
    /// </summary>
    private sealed class AcquisitionPlan
    {
      public AcquisitionPlan(
        int columns,
        int rows,
        double minX,
        double maxX,
        double minY,
        double maxY,
        double width,
        double height,
        IReadOnlyList<FullCanvasScan.AcquisitionPoint> acquisitionPoints)
      {
        this.Columns = columns;
        this.Rows = rows;
        this.MinX = minX;
        this.MaxX = maxX;
        this.MinY = minY;
        this.MaxY = maxY;
        this.Width = width;
        this.Height = height;
        this.AcquisitionPoints = acquisitionPoints;
      }

      public int Columns { get; }

      public int Rows { get; }

      public double MinX { get; }

      public double MaxX { get; }

      public double MinY { get; }

      public double MaxY { get; }

      public double Width { get; }

      public double Height { get; }

      /// <summary>
      /// Midpoint of the rectangle, narrowed to float; used as the translation of the canvas
      /// transform.
      /// </summary>
      public Point3d Center
      {
        get => new Point3d((float) ((this.MinX + this.MaxX) / 2.0), (float) ((this.MinY + this.MaxY) / 2.0), 0.0f);
      }

      public IReadOnlyList<FullCanvasScan.AcquisitionPoint> AcquisitionPoints { get; }
    }

    private sealed class AcquisitionPoint
    {
      public AcquisitionPoint(int gridX, int gridY, Point3d captureCenter, Point3d adjustedLocation)
      {
        this.GridX = gridX;
        this.GridY = gridY;
        this.CaptureCenter = captureCenter;
        this.AdjustedLocation = adjustedLocation;
      }

      public int GridX { get; }

      public int GridY { get; }

      public Point3d CaptureCenter { get; }

      public Point3d AdjustedLocation { get; }
    }

    /// <summary>
    /// Acts as the owner of one capture trigger: the capture pipeline calls back ImageCaptured or
    /// ImageCaptureFailed, which record the result on the parent and release WaitForCapture. The
    /// event is set only after OnCaptureCompleted and any progress handlers have returned.
    /// </summary>
    private sealed class ProxySensorCamera : SensorCamera, IDisposable
    {
      private readonly FullCanvasScan parent;
      private readonly FullCanvasScan.CaptureInfo captureInfo;
      /// <summary>
      /// A manual-reset event stays signalled, so a wait that starts after the callback returns at
      /// once.
      /// </summary>
      private readonly ManualResetEventSlim captureCompleteEvent = new ManualResetEventSlim(false);

      public ProxySensorCamera(FullCanvasScan parent, FullCanvasScan.CaptureInfo captureInfo)
      {
        this.parent = parent;
        this.captureInfo = captureInfo;
      }

      /// <summary>
      /// The trigger position is the adjusted location, the same one used for this tile's
      /// pixel-to-work transform during stitching.
      /// </summary>
      public void QueueTrigger()
      {
        Singleton<DataCaptureController>.Instance.QueueSensorTrigger(new CameraCaptureTriggerItem()
        {
          TriggerLocation = this.captureInfo.AdjustedLocation,
          Owner = this
        });
      }

      /// <summary>
      /// Throws OperationCanceledException if the token fires before the capture signals.
      /// </summary>
      public void WaitForCapture(CancellationToken cancellationToken)
      {
        this.captureCompleteEvent.Wait(cancellationToken);
      }

      internal override void ImageCaptured(
        BitmapInfo bitmapInfo,
        uint scanPackStartFrame,
        uint scanPackEndTime,
        long excludedDowntimeUs = 0)
      {
        this.parent.OnCaptureCompleted(this.captureInfo, bitmapInfo);
        this.captureCompleteEvent.Set();
      }

      internal override void ImageCaptureFailed(
        uint scanPackStartFrame,
        uint scanPackEndTime,
        string errorMessage)
      {
        // A failure is recorded as InvalidBitmapInfo, which StitchCaptures treats as a placeholder
        // tile.
        this.parent.OnCaptureCompleted(this.captureInfo, SensorComponent.InvalidBitmapInfo);
        this.captureCompleteEvent.Set();
      }

      public void Dispose() => this.captureCompleteEvent.Dispose();
    }

    /// <summary>
    /// Shared between a proxy and the parent: Bitmap and Failed are written in the capture callback
    /// under captureSync and read by StitchCaptures after all waits complete.
    /// </summary>
    private sealed class CaptureInfo
    {
      public int GridX { get; set; }

      public int GridY { get; set; }

      public Point3d CaptureCenter { get; set; }

      public Point3d AdjustedLocation { get; set; }

      public BitmapInfo Bitmap { get; set; }

      public bool Failed { get; set; }
    }

    private sealed class GridIndex
    {
      public GridIndex(int x, int y)
      {
        this.X = x;
        this.Y = y;
      }

      public int X { get; }

      public int Y { get; }
    }

    /// <summary>
    /// Distances in world units from a capture center to each side of its overlap-reduced
    /// footprint; its fields are mutable so BuildAcquisitionPlan can replace them.
    /// </summary>
    private struct CoverageExtents
    {
      public double Left;
      public double Right;
      public double Bottom;
      public double Top;

      public CoverageExtents(double left, double right, double bottom, double top)
      {
        this.Left = left;
        this.Right = right;
        this.Bottom = bottom;
        this.Top = top;
      }
    }

    /// <summary>
    /// Two-dimensional affine in row-major 2×3 form; it maps (x, y) to (M11·x + M12·y + DX, M21·x +
    /// M22·y + DY).
    /// </summary>
    private struct Affine2D
    {
      public double M11;
      public double M12;
      public double M21;
      public double M22;
      public double DX;
      public double DY;

      public Affine2D(double m11, double m12, double m21, double m22, double dx, double dy)
      {
        this.M11 = m11;
        this.M12 = m12;
        this.M21 = m21;
        this.M22 = m22;
        this.DX = dx;
        this.DY = dy;
      }

      /// <summary>
      /// Keeps the upper-left 2×2 block and the X/Y translation of the 4×4 matrix; any Z terms are
      /// dropped.
      /// </summary>
      public static FullCanvasScan.Affine2D FromTransformation(
        devDept.Geometry.Transformation transformation)
      {
        return new FullCanvasScan.Affine2D(transformation.Matrix[0, 0], transformation.Matrix[0, 1], transformation.Matrix[1, 0], transformation.Matrix[1, 1], transformation.Matrix[0, 3], transformation.Matrix[1, 3]);
      }

      /// <summary>
      /// Result applies right first and then left, so Multiply(worldToOutput, pixelToWork) maps
      /// source pixels to output pixels.
      /// </summary>
      public static FullCanvasScan.Affine2D Multiply(
        FullCanvasScan.Affine2D left,
        FullCanvasScan.Affine2D right)
      {
        return new FullCanvasScan.Affine2D(left.M11 * right.M11 + left.M12 * right.M21, left.M11 * right.M12 + left.M12 * right.M22, left.M21 * right.M11 + left.M22 * right.M21, left.M21 * right.M12 + left.M22 * right.M22, left.M11 * right.DX + left.M12 * right.DY + left.DX, left.M21 * right.DX + left.M22 * right.DY + left.DY);
      }

      /// <summary>
      /// The local m22 becomes the new M11 and m11 the new M22, which is the 2×2 inverse
      /// (1/det)·[[M22, −M12], [−M21, M11]]; the translation is the negated inverse applied to (DX,
      /// DY). Example: scale 2 with DX 10 inverts to scale 0.5 with DX −5.
      /// </summary>
      public FullCanvasScan.Affine2D Invert()
      {
        double determinant = this.M11 * this.M22 - this.M12 * this.M21;
        if (Math.Abs(determinant) < 1E-12)
          throw new InvalidOperationException("Cannot invert a degenerate affine transform.");
        double inverseDeterminant = 1.0 / determinant;
        double m22 = this.M22 * inverseDeterminant;
        double m12 = -this.M12 * inverseDeterminant;
        double m21 = -this.M21 * inverseDeterminant;
        double m11 = this.M11 * inverseDeterminant;
        double dx = -(m22 * this.DX + m12 * this.DY);
        double dy = -(m21 * this.DX + m11 * this.DY);
        return new FullCanvasScan.Affine2D(m22, m12, m21, m11, dx, dy);
      }
    }
  }
}
