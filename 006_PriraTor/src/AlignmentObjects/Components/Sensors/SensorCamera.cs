using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.Components.Sensors.CaptureTriggers;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Location;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.UITypeEditors;
using PriraTor.EVRARIACommon.DLLImports;
using PriraTor.EVRARIACommon.Helpers;
using LiteDB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
    /// <summary>
    /// The camera is a data collection sensor used to view the workfield and produce a processed bitmap that can be used by auto alignment to determine where the 
    /// work part is placed in the workspace.  The output from the camera is consumed by various downstream tools.
    /// </summary>
    [Serializable]
    public class SensorCamera : SensorComponent, ICameraSensor, IDeserializationCallback
    {
        private const double DefaultWidthMm = 1.0;
        private const double DefaultHeightMm = 1.0;
        private const double DefaultGridDimensionCount = 1.0;
        private const double StitchOverlapFraction = 0.1;      // Match the overlap used in acquisition layout
        [NonSerialized] private Point3d adjustedCameraLocation;
        [NonSerialized] private volatile bool imageProcessing;
        [NonSerialized] private long imageCapturedAtUs;
        [NonSerialized] private long pendingExcludedDowntimeUs;
        [NonSerialized] private string errorMessage = null;
        [NonSerialized] private int acquisitionRows;
        [NonSerialized] private int acquisitionColumns;
        [NonSerialized] private const string ErrorMessageDefault = null;
        [NonSerialized] private long firstImageCapturedAtUs;  // Record when we start queueing multi-camera captures
        [NonSerialized] private List<MultiCameraCaptureInfo> pendingCaptures;  // For stitching multiple captures
        [NonSerialized] private List<ProxySensorCamera> proxyCameras;  // Secondary camera take the place of main camera in triggered mode
        [NonSerialized] private Task[] captureTasks;
        [NonSerialized] private byte[] stitchBuffer;       // Reusable buffer for stitched image
        [NonSerialized] private int lastOutputWidth;       // Cache to detect if buffer needs reallocation
        [NonSerialized] private int lastOutputHeight;


        /// <summary>
        /// For multi-camera capture, width needed (mm) to from camera to capture the image.
        /// </summary>
        [VariantProperty]
        [CategoryLocalizedML(typeof(Properties.Resources), "CaptureDimensions")]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "SensorCameraWidth")]
        public double Width
        {
            get { return width; }
            set
            {
                ValidateCaptureDimensionMinimum(value, GetDefaultCaptureWidthMm(), nameof(Width));
                width = value;
            }
        }

        /// <summary>
        /// For multi-camera capture, Height needed (mm) to from camera to capture the image.
        /// </summary>
        [VariantProperty]
        [CategoryLocalizedML(typeof(Properties.Resources), "CaptureDimensions")]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "SensorCameraHeigth")]
        public double Height
        {
            get { return height; }
            set
            {
                ValidateCaptureDimensionMinimum(value, GetDefaultCaptureHeightMm(), nameof(Height));
                height = value;
            }
        }

        [VariantProperty]
        [CategoryLocalizedML(typeof(Properties.Resources), "CaptureDimensions")]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "ResetCaptureDimensions")]
        [DescriptionLocalizedML(typeof(Properties.Resources), "ResetCaptureDimensionsDescription")]
        [RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(ResetCaptureDimensionsEditor), typeof(UITypeEditor))]
        public string ResetCaptureDimensions
        {
            get { return Properties.Resources.ResetCaptureDimensionsCellText; }
            set 
            {
                ResetCaptureDimensionsToDefault();
            }
        }
        [field: NonSerialized]
        internal uint ScannerStartFrame { get; set; }

        [field: NonSerialized]
        internal uint ScannerEndFrame { get; set; }

        // Starting point of camera
        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "SensorCameraLocation"), DescriptionLocalizedML(typeof(Properties.Resources), "SensorCameraLocationDescription")]
        [TypeConverter(typeof(LocationConverter))]
        public Location3d Location3d { get; set; } = new Location3d(false, 1, new Point3d(0, 0, 0));

        [field: NonSerialized]
        internal long ExcludedDowntimeUs { get; private set; }

        long ICameraSensor.ExcludedDowntimeUs => ExcludedDowntimeUs;
        uint ICameraSensor.ScannerStartFrame => ScannerStartFrame;
        uint ICameraSensor.ScannerEndFrame => ScannerEndFrame;
        IReadOnlyList<Point3d> ICameraSensor.GetCaptureOutlineCorners()
        {
            // Multi-camera: prefer the layout's already-computed rotated outline
            if (IsMultiCapture())
            {
                var layout = GetAcquisitionLayout();
                return layout?.OutlineCorners;
            }

            // Single shot: axis-aligned rectangle about Location3d, rotated by
            // the camera rotation. Same convention as the layout outline.
            var camera = Singleton<AlignmentObjects.DataInterface.DataInterface>.Instance?.Configuration?.CameraProperties;
            if (camera == null) return null;

            double halfWidth = camera.FOV.Width / 2.0;
            double halfHeight = camera.FOV.Height / 2.0;
            double rotationRadians = camera.CameraRotation * Math.PI / 180.0;

            return Geometry2d.BuildOutlineCorners(Location3d.Point, halfWidth, halfHeight, rotationRadians);
        }

        IReadOnlyList<Point3d> ICameraSensor.GetCaptureCenters()
        {
            // Multi-camera: return each grid tile center (in real-world coords)
            if (IsMultiCapture())
            {
                var layout = GetAcquisitionLayout();
                if (layout?.AcquisitionPoints == null) return Array.Empty<Point3d>();

                var centers = new Point3d[layout.AcquisitionPoints.Count];
                for (int i = 0; i < centers.Length; i++)
                    centers[i] = layout.AcquisitionPoints[i].CaptureCenter;
                return centers;
            }

            // Single shot: no tile grid; caller should draw the outline only.
            return new[] { this.Location3d.Point };
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCamera"/> class.
        /// </summary>
        public SensorCamera()
        {
            this.SensorCategory = SensorCategories.Image;
            ApplyDefaultCaptureDimensions();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCamera"/> class.
        /// </summary>
        /// <param name="name">The name of the sensor component</param>
        public SensorCamera(string name) : base(name)
        {
            // Assign the sensor category
            this.SensorCategory = SensorCategories.Image;
            ApplyDefaultCaptureDimensions();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCamera"/> class.
        /// </summary>
        /// <param name="name">The name of the camera.</param>
        /// <param name="guid">The unique Guid of the SensorCamera.</param>
        public SensorCamera(string name, Guid guid) : base(name, guid)
        {
            this.SensorCategory = SensorCategories.Image;
            Location3d = new Location3d(false, 1, new Point3d(0, 0, 0));
            ApplyDefaultCaptureDimensions();

            ScannerStartFrame = 0;
            ScannerEndFrame = 0;

            this.adjustedCameraLocation = new Point3d(0, 0, 0);
        }

        private bool IsMultiCapture()
        {
            if (!TryGetAcquisitionGridDimensions(out int rows, out int columns)) return false;
            return (rows > 1 || columns > 1);
        }
        private void ApplyDefaultCaptureDimensions()
        {
            CanvasBounds3d ranges = Singleton<AlignmentObjects.DataInterface.DataInterface>.Instance?.Configuration?.ScannerProperties?.CanvasBounds;
            width = ClampDefaultToSpan(GetDefaultCaptureWidthMm(), ranges?.XSpan);
            height = ClampDefaultToSpan(GetDefaultCaptureHeightMm(), ranges?.YSpan);
        }

        private static double GetDefaultCaptureWidthMm()
        {
            var cameraFOVSize = Singleton<DataCaptureController>.Instance.CameraFOVSize;
            return cameraFOVSize.HasValue
                ? CalculateDefaultCaptureDimensionMm(cameraFOVSize.Value.Width, DefaultWidthMm)
                : DefaultWidthMm;
        }

        private static double GetDefaultCaptureHeightMm()
        {
            var cameraFOVSize = Singleton<DataCaptureController>.Instance.CameraFOVSize;
            return cameraFOVSize.HasValue
                ? CalculateDefaultCaptureDimensionMm(cameraFOVSize.Value.Height, DefaultHeightMm)
                : DefaultHeightMm;
        }

        private static double CalculateDefaultCaptureDimensionMm(double sensorDimensionMm, double fallbackDimensionMm)
        {
            if (sensorDimensionMm <= 0)
            {
                return fallbackDimensionMm;
            }

            const double utilizationRatio = 1 * (double)DefaultGridDimensionCount * (1.0 - StitchOverlapFraction);
            const double edgeMarginMm = 0.5;
            double candidateMm = sensorDimensionMm * utilizationRatio - edgeMarginMm;

            return Math.Max(1.0, Math.Floor(candidateMm));
        }
        internal void ResetCaptureDimensionsToDefault()
        {
            ApplyDefaultCaptureDimensions();
        }

        internal double MinimumCaptureWidthMm => GetDefaultCaptureWidthMm();

        internal double MinimumCaptureHeightMm => GetDefaultCaptureHeightMm();

        private static void ValidateCaptureDimensionMinimum(double value, double minimumMm, string propertyName)
        {
            if (value < minimumMm)
            {
                throw new ArgumentOutOfRangeException(propertyName, value, string.Format(Properties.Resources.CaptureDimensionBelowMinimum, minimumMm));
            }
        }

        private static double ClampDefaultToSpan(double candidateMm, float? spanMm)
            => CanvasBounds3d.ExceedsSpan(candidateMm, spanMm) ? spanMm.Value / 2.0 : candidateMm;

        /// <summary>
        /// Derive the single capture rotation (radians, CCW = positive) from the full camera transform.
        /// all grid cells share this one rotation, and the layout's per-cell AdjustedLocation is plain
        /// real-world translation around a single center. Used only to seed the average-rotation
        /// computation below. 
        /// </summary>
        /// <param name="adjustedLocation"></param>
        /// <returns></returns>
        private static double ExtractCaptureRotationRadians(Point3d adjustedLocation)
        {
            SizeF pixels = Singleton<DataInterface.DataInterface>.Instance.Configuration.CameraProperties.Pixels;
            devDept.Geometry.Transformation transform = ImageHelper.CalcPixelToWorkTransform(adjustedLocation, pixels);
            return Math.Atan2(transform.Matrix[1, 0], transform.Matrix[0, 0]);
        }

        /// <summary>
        /// Compute a single rotation shared by every grid cell, equal to the circular mean of the
        /// per-cell rotations that each cell would compute individually. 
        /// </summary>
        /// <param name="centerOfArea"></param>
        /// <param name="gridCountX"></param>
        /// <param name="gridCountY"></param>
        /// <param name="captureSpacingX"></param>
        /// <param name="captureSpacingY"></param>
        /// <param name="seedRotationRadians"></param>
        /// <returns></returns>
        private static double CalculateAverageGridRotationRadians(Point3d centerOfArea, int gridCountX, int gridCountY, double captureSpacingX, double captureSpacingY, double seedRotationRadians)
        {
            double seedCos = Math.Cos(seedRotationRadians), seedSin = Math.Sin(seedRotationRadians);
            double sumSin = 0.0, sumCos = 0.0;
            int sampleCount = 0;

            for (int gridIndexY = 0; gridIndexY < gridCountY; gridIndexY++)
            {
                for (int gridIndexX = 0; gridIndexX < gridCountX; gridIndexX++)
                {
                    double nominalX = (gridIndexX + 0.5 - gridCountX / 2.0) * captureSpacingX;
                    double nominalY = (gridIndexY + 0.5 - gridCountY / 2.0) * captureSpacingY;
                    Point3d rotatedAboutCenter = Geometry2d.RotateAroundCenter(centerOfArea, nominalX, nominalY, seedCos, seedSin);

                    Point3d gridProbeOffset = ImageHelper.PictureLocation(rotatedAboutCenter);
                    double cellRotationRadians = ExtractCaptureRotationRadians(gridProbeOffset);
                    sumSin += Math.Sin(cellRotationRadians);
                    sumCos += Math.Cos(cellRotationRadians);
                    sampleCount++;
                }
            }

            if (sampleCount == 0)
            {
                return seedRotationRadians;
            }

            return Math.Atan2(sumSin / sampleCount, sumCos / sampleCount);
        }

        private bool TryGetAcquisitionGridDimensions(out int rows, out int columns)
        {
            rows = acquisitionRows;
            columns = acquisitionColumns;

            if (this.ComponentResults is SensorCameraResults results)
            {
                if (results.AcquisitionRows > 0)
                {
                    rows = results.AcquisitionRows;
                }

                if (results.AcquisitionColumns > 0)
                {
                    columns = results.AcquisitionColumns;
                }
            }

            if (rows > 0 && columns > 0)
            {
                return true;
            }

            var cameraFOVSize = Singleton<DataCaptureController>.Instance.CameraFOVSize;
            if (!cameraFOVSize.HasValue)
            {
                rows = 0;
                columns = 0;
                return false;
            }

            double sensorWidthMm = cameraFOVSize.Value.Width * (1.0 - StitchOverlapFraction);
            double sensorHeightMm = cameraFOVSize.Value.Height * (1.0 - StitchOverlapFraction);
            if (sensorWidthMm <= 0 || sensorHeightMm <= 0)
            {
                rows = 0;
                columns = 0;
                return false;
            }

            columns = Math.Max(1, (int)Math.Ceiling(Width / sensorWidthMm));
            rows = Math.Max(1, (int)Math.Ceiling(Height / sensorHeightMm));
            return true;
        }

        public AcquisitionLayout GetAcquisitionLayout()
        {
            if (!TryGetAcquisitionGridDimensions(out int rows, out int columns)) return null;

            double captureSpacingX = this.Width / columns;
            double captureSpacingY = this.Height / rows;

            Point3d centerOfArea = Location3d.EffectivePoint;
            double cameraRotationRadians = (Singleton<DataInterface.DataInterface>.Instance?.Configuration?.CameraProperties?.CameraRotation ?? 0) * Math.PI / 180.0;
            double seedRotationRadians = CalculateAverageGridRotationRadians(centerOfArea, columns, rows, captureSpacingX, captureSpacingY, cameraRotationRadians);
            double averageCaptureRotationRadians = CalculateAverageGridRotationRadians(centerOfArea, columns, rows, captureSpacingX, captureSpacingY, seedRotationRadians);
            double cosRotation = Math.Cos(averageCaptureRotationRadians), sinRotation = Math.Sin(averageCaptureRotationRadians);

            var acquisitionPoints = new List<AcquisitionLayoutPoint>(rows * columns);
            for (int gridIndexY = 0; gridIndexY < rows; gridIndexY++)
            {
                for (int gridIndexX = 0; gridIndexX < columns; gridIndexX++)
                {
                    double nominalX = (gridIndexX + 0.5 - (double)columns / 2.0) * captureSpacingX;
                    double nominalY = (gridIndexY + 0.5 - (double)rows / 2.0) * captureSpacingY;

                    Point3d captureCenter = Geometry2d.RotateAroundCenter(centerOfArea, nominalX, nominalY, cosRotation, sinRotation);
                    Point3d adjustedLocation = ImageHelper.PictureLocation(captureCenter);

                    acquisitionPoints.Add(new AcquisitionLayoutPoint(gridIndexX, gridIndexY, captureCenter, adjustedLocation));
                }
            }

            // Rotated outline of the capture area, anchored at the user-facing center.
            // Surfaces support-frame bounds via ICameraSensor.GetCaptureOutlineCorners.
            var outlineCorners = Geometry2d.BuildOutlineCorners(centerOfArea, Width / 2.0, Height / 2.0, cosRotation, sinRotation);

            return new AcquisitionLayout(rows, columns, captureSpacingX, captureSpacingY, averageCaptureRotationRadians, acquisitionPoints, outlineCorners);
        }
        private void QueueStitchedCaptures()
        {
            // Reset image acquisition timestamp - will be set to TimeKeeper
            // value inside first capture completed
            firstImageCapturedAtUs = 0;

            // Get FOV size once (not multiple times)
            var cameraFOVSize = Singleton<DataCaptureController>.Instance.CameraFOVSize;
            if (!cameraFOVSize.HasValue)
            {
                CompleteWithError(Properties.Resources.SensorCameraFovNotAvailable);
                return;
            }
            double cameraWidthMm = cameraFOVSize.Value.Width;
            double cameraHeightMm = cameraFOVSize.Value.Height;

            var layout = GetAcquisitionLayout();
            if (layout == null)
            {
                CompleteWithError(Properties.Resources.SensorCameraUnableToCalculateLayout);
                return;
            }
            acquisitionColumns = layout.Columns;
            acquisitionRows = layout.Rows;

            if (acquisitionRows <= 0 || acquisitionColumns <= 0)
            {
                CompleteWithError(Properties.Resources.SensorCameraInvalidLayout);
                return;
            }

            // Canvas-bounds pre-check: every grid tile's adjusted location must
            // be within the canvas. Bail with sensor-specific message if not.
            var scannerBounds = Singleton<DataInterface.DataInterface>.Instance?.Configuration?.ScannerProperties?.CanvasBounds;
            if (scannerBounds != null && layout.AcquisitionPoints != null)
            {
                foreach (var point in layout.AcquisitionPoints)
                {
                    if (!scannerBounds.Contains(point.AdjustedLocation, false))
                    {
                        CompleteWithError(Properties.Resources.SensorLocationOutOfBounds);
                        return;
                    }
                }
            }
            // Track all captures for stitching
            pendingCaptures = new List<MultiCameraCaptureInfo>();
            proxyCameras = new List<ProxySensorCamera>();

            foreach (var point in layout.AcquisitionPoints)
            {
                // Create capture info for this position
                var captureInfo = new MultiCameraCaptureInfo
                {
                    GridX = point.GridX,
                    GridY = point.GridY,
                    GridCountX = layout.Columns,
                    GridCountY = layout.Rows,

                    CaptureCenter = point.CaptureCenter,         // Real-world grid center
                    AdjustedLocation = point.AdjustedLocation,   // Camera commanded location
                    XCrop = cameraWidthMm,                       // Final adjustment of percentage of picture to keep after scan is received
                    YCrop = cameraHeightMm,                      // Final adjustment of percentage of picture to keep after scan is received
                    TileWidthMm = layout.CaptureSpacingX,
                    TileHeightMm = layout.CaptureSpacingY,
                    Bitmap = null
                };

                pendingCaptures.Add(captureInfo);

                // Create camera proxy for parallelism - this camera queues commands on its own sensor controller.
                var proxyCamera = new ProxySensorCamera(this, captureInfo);
                proxyCameras.Add(proxyCamera);
            }

            // Queue all trigger captures first (not waiting) so that each can
            // capture in parallel. 
            foreach (var proxyCamera in proxyCameras)
            {
                proxyCamera.QueueTrigger();
            }

            // Now wait for captures to complete for all cameras in parallel, hand them back for stitching
            captureTasks = new Task[proxyCameras.Count];
            for (int i = 0; i < proxyCameras.Count; i++)
            {
                ProxySensorCamera proxy = proxyCameras[i];
                captureTasks[i] = Task.Run(() => proxy.WaitForCapture(CancellationToken.None));
            }
        }

        internal void OnSingleImageCaptured(MultiCameraCaptureInfo captureInfo, BitmapInfo bitmapInfo, uint scanPackStartFrame, uint scanPackEndFrame, long excludedDowntimeUs)
        {
            // Store the bitmap info in the capture info
            captureInfo.Bitmap = bitmapInfo;

            lock (pendingCaptures)
            {
                // Use the capture that caused current image (first image)
                // to establish when this capture set started
                if (firstImageCapturedAtUs == 0)
                {
                    firstImageCapturedAtUs = TimeKeeper.GetMicroseconds();
                }

                if (ScannerStartFrame == 0)
                {
                    ScannerStartFrame = scanPackStartFrame;
                }

                // Continue to record frame changes - Use the capture that caused current
                // image (last image)
                ScannerEndFrame = scanPackEndFrame;

                // Accumulate stall downtime for this capture, mirroring single-shot logic
                if (excludedDowntimeUs > 0)
                {
                    // Accumulate stall downtime from all captures in the group
                    pendingExcludedDowntimeUs += excludedDowntimeUs;
                }
            }
        }

        private void StitchAndComplete()
        {
            try
            {
                // Get FOV once
                var cameraFOVSize = Singleton<DataCaptureController>.Instance.CameraFOVSize;
                if (!cameraFOVSize.HasValue)
                {
                    CompleteWithError(Properties.Resources.SensorCameraFovNotAvailable);
                    return;
                }

                double cameraWidthMm = cameraFOVSize.Value.Width;
                double cameraHeightMm = cameraFOVSize.Value.Height;

                // Find a valid first image to use as template for dimensions
                BitmapInfo templateBitmap = null;
                foreach (var captureInfo in pendingCaptures)
                {
                    if (captureInfo.Bitmap != null && captureInfo.Bitmap.IsValid && captureInfo.Bitmap != SensorComponent.InvalidBitmapInfo)
                    {
                        templateBitmap = captureInfo.Bitmap;
                        break;
                    }
                }

                if (templateBitmap == null)
                {
                    CompleteWithError(string.Format(Properties.Resources.SensorCameraNoValidImages, pendingCaptures.Count));
                    return;
                }

                // Get individual image dimensions
                int singleWidth = templateBitmap.Width;
                int singleHeight = templateBitmap.Height;

                // Get pixels per mm from camera calibration
                double pixelsPerMmX = singleWidth / cameraWidthMm;
                double pixelsPerMmY = singleHeight / cameraHeightMm;

                // Get grid dimensions from first capture
                int gridCountX = pendingCaptures[0].GridCountX;
                int gridCountY = pendingCaptures[0].GridCountY;

                // Calculate cropped dimensions (actual tile size in pixels)
                double tileWidthMm = pendingCaptures[0].TileWidthMm;
                double tileHeightMm = pendingCaptures[0].TileHeightMm;
                int croppedWidth = Math.Max(1, (int)Math.Round(tileWidthMm * pixelsPerMmX));
                int croppedHeight = Math.Max(1, (int)Math.Round(tileHeightMm * pixelsPerMmY));

                // Calculate stitched dimensions
                int stitchedWidth = croppedWidth * gridCountX;
                int stitchedHeight = croppedHeight * gridCountY;

                // Tiles are centered on grid cells, so the available overlap is the margin around the cropped tile
                int baseCapturePixelMarginX = Math.Max(0, singleWidth - croppedWidth);   // total width delta
                int baseCapturePixelMarginY = Math.Max(0, singleHeight - croppedHeight);

                // Base overlaps as planned from layout
                int baseOverlapX = Math.Max(0, (int)Math.Round(singleWidth * StitchOverlapFraction));
                int baseOverlapY = Math.Max(0, (int)Math.Round(singleHeight * StitchOverlapFraction));

                // Ensure they're not bigger than actual margin
                int normalOverlapX = Math.Min(baseCapturePixelMarginX, baseOverlapX);
                int normalOverlapY = Math.Min(baseCapturePixelMarginY, baseOverlapY);

                int effectiveOverlapX = normalOverlapX;
                int effectiveOverlapY = normalOverlapY;

                int firstRightOverlapX = normalOverlapX / 2;
                int firstLeftOverlapX = normalOverlapX - firstRightOverlapX;

                int firstTopOverlapY = normalOverlapY / 2;
                int firstBottomOverlapY = normalOverlapY - firstTopOverlapY;
                // Allocate stitch buffer array
                byte[] stitchedPixels;
                if (this.stitchBuffer == null || this.lastOutputWidth != stitchedWidth || this.lastOutputHeight != stitchedHeight)
                {
                    int newSize = stitchedWidth * stitchedHeight;
                    this.stitchBuffer = new byte[newSize];
                    this.lastOutputWidth = stitchedWidth;
                    this.lastOutputHeight = stitchedHeight;

                    stitchedPixels = this.stitchBuffer;
                }
                else
                {
                    // Reuses buffer, clear it for next stitch
                    Array.Clear(this.stitchBuffer, 0, this.stitchBuffer.Length);

                    stitchedPixels = this.stitchBuffer;
                }

                var tilesToStitch = new List<PriraTor.EVRARIACommon.DLLImports.TileInfo>();
                var managedAllocations = new List<Bitmap>();
                var bitmapDataList = new List<BitmapData>();
                var tileDataHandles = new List<System.Runtime.InteropServices.GCHandle>();

                try
                {
                    // Prepare tiles for native stitching
                    foreach (var captureInfo in pendingCaptures)
                    {
                        if (captureInfo.Bitmap == null || !captureInfo.Bitmap.IsValid || captureInfo.Bitmap == SensorComponent.InvalidBitmapInfo)
                        {
                            continue; // Skip invalid/error bitmaps
                        }
                        int leftMargin = (captureInfo.GridX > 0) ? firstRightOverlapX : 0;
                        int rightMargin = (captureInfo.GridX < captureInfo.GridCountX - 1) ? firstLeftOverlapX : 0;

                        // Canvas x bounds: start/end, widened by the overlap margins on inner edges
                        int destPixelStartX = captureInfo.GridX * croppedWidth - leftMargin;
                        int destPixelEndX = (captureInfo.GridX + 1) * croppedWidth + rightMargin;
                        int netTileWidthPixels = destPixelEndX - destPixelStartX;

                        // Rows increase upward, so the top row of the image has the largest grid Y
                        int invertedRow = captureInfo.GridCountY - 1 - captureInfo.GridY;

                        int topMargin = (invertedRow > 0) ? firstBottomOverlapY : 0;
                        int bottomMargin = (invertedRow < captureInfo.GridCountY - 1) ? firstTopOverlapY : 0;

                        // Canvas bounds Y
                        int destPixelStartY = invertedRow * croppedHeight - topMargin;
                        int destPixelEndY = (invertedRow + 1) * croppedHeight + bottomMargin;
                        int netTileHeightPixels = destPixelEndY - destPixelStartY;

                        // Convert captureInfo.Bitmap to grayscale if needed and get bitmap data
                        Bitmap grayBitmap = null;
                        try
                        {
                            grayBitmap = captureInfo.Bitmap.GetGrayscaleBitmap();
                            if (grayBitmap == null) continue; // Skip if conversion failed
                        }
                        catch
                        {
                            grayBitmap?.Dispose();
                            continue; // Skip on conversion error
                        }

                        BitmapData bitmapData = grayBitmap.LockBits(
                            new Rectangle(0, 0, grayBitmap.Width, grayBitmap.Height),
                            ImageLockMode.ReadOnly,
                            grayBitmap.PixelFormat
                        );

                        // Track for cleanup
                        managedAllocations.Add(grayBitmap);
                        bitmapDataList.Add(bitmapData);

                        // Calculate center crop region (in source pixels) from original full sized sensor image
                        int cropLeftPixels = (grayBitmap.Width - croppedWidth) / 2;
                        int cropTopPixels = (grayBitmap.Height - croppedHeight) / 2;

                        // Extend the crop by the overlap margin on the current edge
                        int adjustedCropLeftPixels = Math.Max(0, cropLeftPixels - leftMargin);
                        int adjustedCropTopPixels = Math.Max(0, cropTopPixels - topMargin);

                        // Number of pixels to grab from SOURCE, in source Pixels
                        int adjustedCropWidthPixels = Math.Min(grayBitmap.Width - adjustedCropLeftPixels, netTileWidthPixels);
                        int adjustedCropHeightPixels = Math.Min(grayBitmap.Height - adjustedCropTopPixels, netTileHeightPixels);

                        // Create TileInfo (will be marshaled to native struct)
                        var tileInfo = new PriraTor.EVRARIACommon.DLLImports.TileInfo
                        {
                            GridX = captureInfo.GridX,
                            GridY = captureInfo.GridY,
                            GridCountX = captureInfo.GridCountX,
                            GridCountY = captureInfo.GridCountY,

                            // Final crop size on capture
                            CropLeft = adjustedCropLeftPixels,
                            CropTop = adjustedCropTopPixels,
                            UseWidthPixels = adjustedCropWidthPixels,
                            UseHeightPixels = adjustedCropHeightPixels,

                            // Stitch INTO: final size of canvas
                            DestX = destPixelStartX,
                            DestY = destPixelStartY,
                            DestXEnd = destPixelEndX,
                            DestYEnd = destPixelEndY,

                            SourceData = bitmapData.Scan0,
                            SourceWidth = grayBitmap.Width,
                            SourceHeight = grayBitmap.Height,
                            SourceStride = bitmapData.Stride
                        };
                        tilesToStitch.Add(tileInfo);
                    }

                    // Call native stitch function
                    int result = VisionDLLImports.StitchMultiCameraImages(
                        tilesToStitch.ToArray(),
                        tilesToStitch.Count,
                        stitchedPixels,
                        stitchedWidth,
                        stitchedHeight,
                        normalOverlapX,
                        normalOverlapY,
                        effectiveOverlapX,
                        effectiveOverlapY
                    );

                    if (result != 0)
                    {
                        throw new Exception($"Native tiling failed with error code {result}");
                    }
                }
                finally
                {
                    // Cleanup resources
                    for (int i = 0; i < managedAllocations.Count; i++)
                    {
                        if (i < bitmapDataList.Count && bitmapDataList[i] != null)
                        {
                            managedAllocations[i].UnlockBits(bitmapDataList[i]);
                        }
                        managedAllocations[i]?.Dispose();
                    }

                    foreach (var handle in tileDataHandles)
                    {
                        if (handle.IsAllocated)
                        {
                            handle.Free();
                        }
                    }
                }

                // Create stitched bitmap 
                BitmapInfo stitchedBitmapInfo = new BitmapInfo(stitchedPixels, stitchedWidth, stitchedHeight);
                stitchedBitmapInfo.PhysicalWidthMm = this.Width;
                stitchedBitmapInfo.PhysicalHeightMm = this.Height;

                if (!DatabaseOverrideEnabled)
                {
                    // Stitched image values, use full width height reference frame, stitch handles margin adjustment
                    stitchedBitmapInfo.SetCameraTransformWithPhysicalSize(
                        stitchedWidth,
                        stitchedHeight, Width, Height, Location3d.EffectivePoint);
                }

                CompleteWithBitmap(stitchedBitmapInfo);
            }
            catch (Exception ex)
            {
                CompleteWithError(string.Format(Properties.Resources.SensorCameraTilingFailed, ex.Message));
            }
        }
        private void CompleteWithBitmap(BitmapInfo bitmapInfo)
        {
            var producerParameters = new ProcessingComponentResults2DParameters(
                this, InputResults, new Pose(0, 0, 0, 0, 0, 0), bitmapInfo, VISION_ECR.VISION_OK, null);
            ComponentResults = new SensorCameraResults(producerParameters, acquisitionRows, acquisitionColumns);
        }

        private void CompleteWithError(string error)
        {
            errorMessage = error;
            var producerParameters = new ProcessingComponentResults2DParameters(
            this, InputResults, new Pose(0, 0, 0, 0, 0, 0), SensorComponent.InvalidBitmapInfo, VISION_ECR.VISION_FAILED, error);
            ComponentResults = new SensorCameraResults(producerParameters, acquisitionRows, acquisitionColumns);
        }

        /// <summary>
        /// This method is executed for components that require feedback from the scanner before we can complete
        /// the process and determine the component results.  This ensures that the camera commands are queued
        /// in order and ahead of the scanner commands that will affect where the image is captured.
        /// </summary>
        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            // Base class handles initialization and checks
            var x = TimeKeeper.GetMicroseconds();
            base.PrimaryExecutionVarientSpecific(inputResults, cancellationToken);

            // DBO disables image capture on secondary alignment, return.
            if (DatabaseOverrideEnabled) return;

            //Queue commands - base manages cancel for this
            sensorCommandsQueued = false;

            if (captureTasks != null && captureTasks.Length > 0)
            {
                // ==============================================
                // MULTI-CAMERA: Wait for all captures, then stitch
                // ==============================================
                Task.WaitAll(captureTasks, cancellationToken);
                StitchAndComplete();

                // Only accumulate recorded stall downtime — no wall-clock additions.
                long pending = pendingExcludedDowntimeUs;
                if (pending < 0) pending = 0;
                ExcludedDowntimeUs += pending;
                pendingExcludedDowntimeUs = 0;
                return;
            }

            // ==============================================
            // SINGLE SHOT: Original Webcam Logic
            // ==============================================
            // Wait for scanner to be triggered (existing logic)
            if (imageProcessing)
            {
                this.waitCompleteEvent.Wait(cancellationToken);
                imageProcessing = false;
            }

            // Accumulate the image age since capture plus the recorded stall downtime.
            long elapsedAgeUs = 0;
            if (imageCapturedAtUs > 0)
            {
                elapsedAgeUs = TimeKeeper.GetMicroseconds() - imageCapturedAtUs;
                if (elapsedAgeUs < 0) elapsedAgeUs = 0; // guard against timer reset
            }
            long accum = pendingExcludedDowntimeUs + elapsedAgeUs;
            if (accum < 0) accum = 0;
            ExcludedDowntimeUs += accum;
            pendingExcludedDowntimeUs = 0;
        }

        /// <summary>
        /// Called to set the tool enum
        /// </summary>
        protected override void SetToolEnum()
        {
            this.Tool = AlignmentComponentTools.SensorCamera;
        }

        /// <summary>
        /// First phase of running the camera and other components, creating jobs to be done on the 
        /// calculation thread and placing them in the queue.
        /// </summary>
        /// <param name="inputResults">The results from upstream components that will be used as inputs to this component.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        protected override void PreloadExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            // Connect the camera only for the default acquisition source
            var source = Parent?.ImageDatabaseConfig?.Source ?? default(AcquisitionSource);
            if (source != default(AcquisitionSource))
            {
                return;
            }

            if (Singleton<DataInterface.DataInterface>.Instance.Configuration?.CameraProperties == null) return;

            if (!Singleton<DataCaptureController>.Instance.IsCameraConnected())
            {
                Singleton<DataCaptureController>.Instance.CameraConnect(Parent?.CameraOperationReservation);
            }
        }

        protected override bool ShouldRunPreload() => true;

        /// <summary>
        /// Sets the various properties to their default, initial state.
        /// </summary>
        /// <param name="fromUi">True if called from UI</param>
        public override void ResetComponentPrimaryExecution(bool fromUi = false)
        {
            this.ExcludedDowntimeUs = 0L;
            this.pendingExcludedDowntimeUs = 0L;
            this.firstImageCapturedAtUs = 0L;
            this.acquisitionRows = 0;
            this.acquisitionColumns = 0;
            ScannerStartFrame = 0;
            ScannerEndFrame = 0;
            lastOutputWidth = 0;
            lastOutputHeight = 0;
            captureTasks = null;

            base.ResetComponentPrimaryExecution(fromUi);
        }
        protected internal override CanvasBoundsCheckRequest BuildBoundsCheckRequest()
        {
            var camera = Singleton<AlignmentObjects.DataInterface.DataInterface>.Instance?.Configuration?.CameraProperties;

            // Skip when config not loaded
            // Skip when Location3d or ReferenceOffsets are not set
            if (camera == null || this.Location3d == null || !IsReferenceOffsetReady())
            {
                return new CanvasBoundsCheckRequest(Array.Empty<Point3d>(), false);
            }

            if (IsMultiCapture())
            {
                var layout = GetAcquisitionLayout();
                if (layout?.AcquisitionPoints == null || layout.AcquisitionPoints.Count == 0)
                {
                    return new CanvasBoundsCheckRequest(Array.Empty<Point3d>(), false);
                }

                var tiles = new Point3d[layout.AcquisitionPoints.Count];
                for (int i = 0; i < tiles.Length; i++)
                    tiles[i] = layout.AcquisitionPoints[i].AdjustedLocation;
                return new CanvasBoundsCheckRequest(tiles, false);
            }

            var pictureLocation = ImageHelper.PictureLocation(Location3d.EffectivePoint);
            return new CanvasBoundsCheckRequest(new[] { pictureLocation }, false);
        }
        /// <summary>
        /// Queue the lower level sensor and scanner commands.
        /// </summary>
        internal override void QueueSensorScannerCommands()
        {
            if (CancellationRequested) return;

            _startTimeUs = TimeKeeper.GetMicroseconds();
            // Queue inherited SensorComponent commands
            base.QueueSensorScannerCommands();

            this.waitCompleteEvent.Reset();
            this.errorMessage = ErrorMessageDefault;

            this.pendingExcludedDowntimeUs = 0L;

            if (IsMultiCapture())
            {
                QueueStitchedCaptures();
                return;
            }

            // Calculate where the physical machine needs to point the camera to see 
            // the point requested by the user
            this.adjustedCameraLocation = ImageHelper.PictureLocation(Location3d.EffectivePoint);

            // With affine offsets in play, the camera may have to aim past the
            // physical lens (affine error): the platform boundary check doesn't
            // guarantee the commanded value is reachable. Catch the out-of-range
            // case here and surface it through the normal capture-failure channel.
            var cameraBounds = Singleton<DataInterface.DataInterface>.Instance?.Configuration?.ScannerProperties?.CanvasBounds;
            if (cameraBounds != null && !cameraBounds.Contains(this.adjustedCameraLocation, false))
            {
                ImageCaptureFailed(0, 0, Properties.Resources.SensorLocationOutOfBounds);
                return;
            }

            // Enqueue our own Camera Command
            var commandParameters = new CameraCaptureTriggerItem()
            {
                TriggerLocation = this.adjustedCameraLocation,
                Owner = this
            };

            imageCapturedAtUs = 0;

            imageProcessing = true;  // We are starting a camera image capture and are waiting for completion
            Singleton<DataCaptureController>.Instance.QueueSensorTrigger(commandParameters);
        }

        /// <summary>
        /// This routine is called when we cannot get an image, after the retrys have timed out
        /// </summary>
        internal virtual void ImageCaptureFailed(uint scanPackStartFrame, uint scanPackEndTime, string errorMessage)
        {
            this.errorMessage = errorMessage;

            ImageCaptured(SensorComponent.InvalidBitmapInfo, scanPackStartFrame, scanPackEndTime);
        }

        /// <summary>
        /// Called when the image has been captured.  Image is returned in the BitMap.  Stores the bitmap in the 
        /// ComponentResults property.
        /// </summary>
        /// <param name="bitmapInfo">The captured image.</param>
        internal virtual void ImageCaptured(BitmapInfo bitmapInfo, uint scanPackStartFrame, uint scanPackEndTime, long excludedDowntimeUs = 0)
        {
            this.ScannerStartFrame = scanPackStartFrame;
            this.ScannerEndFrame = scanPackEndTime;
            if (excludedDowntimeUs > 0)
                this.pendingExcludedDowntimeUs = excludedDowntimeUs;

            ImageCaptured(bitmapInfo);
        }

        /// <summary>
        /// Called when the image has been captured.  Image is returned in the BitMap.  Stores the bitmap in the 
        /// ComponentResults property.
        /// </summary>
        /// <param name="bitmapInfo">The captured image.</param>
        internal override void ImageCaptured(BitmapInfo bitmapInfo)
        {
            var producerParameters = new ProcessingComponentResults2DParameters(
                this, InputResults, new Pose(0, 0, 0, 0, 0, 0), bitmapInfo,
                (errorMessage == null ? VISION_ECR.VISION_OK : VISION_ECR.VISION_FAILED), errorMessage);

            if (!this.DatabaseOverrideEnabled)
            {
                // Capture-frame transform: translate by the exact commanded aim
                // point so the lens-change stash is correct under both a manual
                // correction and the affine offset.
                Point3d aimPoint = this.adjustedCameraLocation ?? Location3d.EffectivePoint;
                bitmapInfo.SetCameraTransform(bitmapInfo.Width, bitmapInfo.Height, aimPoint);
            }

            producerParameters.Bitmap = bitmapInfo;
            ComponentResults = new ProcessingComponentResults2D(producerParameters);
            
            // Capture when image was captured - at present this represents at earliest scanner receives InscribeMarkCommand
            imageCapturedAtUs = TimeKeeper.GetMicroseconds();

            this.waitCompleteEvent.Set();
            this.imageProcessing = false;
        }

        /// <inheritdoc/>
        protected override bool IsReferenceOffsetReady()
        {
            if (!Location3d.UseReferenceOffset) return true;
            return Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms[Location3d.ReferenceOffset].State != TransformStates.Uninitialized;
        }
        /// <summary>
        /// Implements the IDeserializationCallback.OnDeserialization method.
        /// </summary>
        /// <param name="sender">The object that initiated the callback</param>
        public void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            this.waitCompleteEvent = new ManualResetEventSlim(false);

            if (width <= 0 || height <= 0)
            {
                ApplyDefaultCaptureDimensions();
            }
        }

        [NonSerialized] private ManualResetEventSlim waitCompleteEvent = new ManualResetEventSlim(false);
        private double width = DefaultWidthMm;
        private double height = DefaultHeightMm;

    }
}
