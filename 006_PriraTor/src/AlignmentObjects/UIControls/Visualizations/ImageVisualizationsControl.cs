/*
 * Displays a bitmap in a picture box with its own pan and zoom, where a screen point equals the
 * image pixel times zoomLevel plus imageOffset, and overlays an optional rotatable area of
 * interest (AOI), resize and rotate handles, a zoom selection rectangle and a crosshair. The AOI
 * is stored in image pixel coordinates, but callers supply it in work coordinates, which the
 * Transform property converts through Work2PixXform. Mouse handlers on the picture box turn
 * presses into one gesture at a time: rotate, resize, AOI drag, zoom-rectangle or pan. Property
 * setters and gestures only invalidate the picture box, so all drawing happens in
 * PictureBox_Paint. Transform must be set before any AOI is placed, and a bitmap must be loaded
 * before placement or fitting does anything. A status bar table holds the mouse readout and the
 * icon buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;
using PriraTor.AlignmentObjects.HelperClasses;
using System.Collections.Generic;
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;
using PriraTor.EVRARIACommon.Events;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.UIControls.Visualizations
{
    using Point = System.Drawing.Point;

    public class ImageVisualizationsControl : UserControl, INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Width in pixels of every absolute status bar column; used by the designer layout, by
        /// AddStatusBarControls and as the fallback width when a hidden button is shown again.
        /// </summary>
        private const float StatusBarIconButtonWidth = 25f;

        #endregion Constants

        #region Fields

        // Event handler to notify that the Camera Configure Button was clicked
        public event GenericDelegate CameraConfigureEvent;

        /// <summary>
        /// AOI center in bitmap pixels, measured from the bitmap's top-left corner, because
        /// painting scales these values by zoomLevel and shifts them by imageOffset.
        /// </summary>
        private PointF _aoiCenter = new PointF(0, 0);
        private float _aoiWidth = 100;
        private float _aoiHeight = 100;
        /// <summary>
        /// True only while the AOI body is being dragged with the mouse, from MouseDown until
        /// MouseUp.
        /// </summary>
        internal bool MovingAOI;
        /// <summary>
        /// Set true only around the PropertyChanged notification raised at the end of a drag,
        /// resize or rotate, so listeners can tell a finished gesture from the live updates raised
        /// during it.
        /// </summary>
        internal bool UpdateAOI;
        /// <summary>
        /// Degrees; the setter keeps it between -360 and 360 exclusive. Corners are rotated by the
        /// negative of this value, so a positive angle turns the AOI counter-clockwise on screen.
        /// </summary>
        private float _aoiRotation;
        private float zoomFactor = 1f;
        /// <summary>
        /// Screen pixels per bitmap pixel; every zoom path clamps it between GetMinimumZoomToFit()
        /// and 10.
        /// </summary>
        private float zoomLevel = 1.0f;
        /// <summary>
        /// Screen position of the bitmap's top-left corner inside the picture box; integer, so
        /// computed offsets are truncated.
        /// </summary>
        private Point imageOffset = Point.Empty;
        /// <summary>
        /// Zoom-to-area mode toggled by its button; isDrawingRectangleToZoom below is the drag
        /// actually in progress in that mode.
        /// </summary>
        private bool isDrawingRectangleToZoomStarted = false;
        private bool isExpanded = false;
        /// <summary>
        /// Bitmap that is painted, saved and sampled for the readout; graphics items are drawn onto
        /// it.
        /// </summary>
        private Bitmap displayedImage;
        /// <summary>
        /// Untouched copy of the loaded bitmap, used by ClearGraphics to restore displayedImage.
        /// </summary>
        private Bitmap originalImage;
        private Point lastMousePosition;
        private bool isPanning;
        private bool isDrawingRectangleToZoom;
        private Point rectStartPoint;
        private Rectangle selectionRectangle;
        private bool isMouseOverAoi;
        private bool isResizing;
        private bool isRotating;
        private int resizeHandleIndex = -1; // -1: not resizing, 0-3: corner indices
        private RectangleF[] resizeHandles; // Array for resize handles
        private RectangleF rotateHandle; // Handle for rotation
        private PointF rotateHandleCenter;
        /// <summary>
        /// mouseDownPoint and the initial* fields snapshot the AOI and cursor at MouseDown, so each
        /// MouseMove recomputes the gesture from the start instead of adding small steps.
        /// </summary>
        private PointF mouseDownPoint;
        private float initialAngle;
        private float initialAOIRotation;
        private PointF initialCenter;
        private float initialWidth;
        private float initialHeight;
        /// <summary>
        /// Every item added since the last clear; AddGraphics redraws the whole list onto
        /// displayedImage.
        /// </summary>
        private List<GraphicsCollectionItem> graphicsCollection = new List<GraphicsCollectionItem>();
        /// <summary>
        /// Gates AOI hit-testing on MouseDown, AOI painting, and the inclusion of the AOI in
        /// ZoomToFit.
        /// </summary>
        private bool isAOIAdded = false;
        /// <summary>
        /// Serialises concurrent LoadImage calls.
        /// </summary>
        private object bitmapLock = new object();
        private bool disposed = false;
        private bool isDraggingAoi = false;
        private Xform_3d_type _transform;
        /// <summary>
        /// Chooses the AOI outline colour in Paint: green when true, AoiColor when false.
        /// </summary>
        private bool ResultStatus = true;
        /// <summary>
        /// Crosshair offset in pixel units, recomputed only in the Transform setter, so changes to
        /// CrosshairOffsetX or CrosshairOffsetY show only after the next Transform assignment.
        /// </summary>
        private Point2d crosHairOffset = new Point2d();
        /// <summary>
        /// Makes only the first LoadImage fit the view; later loads keep the user's zoom and pan.
        /// </summary>
        private bool zoomedInOnce = false;
        /// <summary>
        /// A cached value of -1 means no column width has been saved yet; the first hide stores the
        /// real width here.
        /// </summary>
        private float _configureButtonColumnOriginalWidth = -1f;
        private float _expandButtonColumnOriginalWidth = -1f;
        private bool _configureButtonHidden = true;
        private bool _expandButtonHidden = false;
        /// <summary>
        /// Built on first use by GetRotatedCursor and destroyed in Dispose, because it wraps a raw
        /// icon handle.
        /// </summary>
        private Cursor rotateCursor;

        #endregion Fields

        #region Constructor

        public ImageVisualizationsControl()
        {
            // Must run first: SubscribeEvents and EnableDoubleBuffering both use pictureBox, which
            // InitializeComponent creates.
            InitializeComponent();
            DoubleBuffered = true;
            // Initialize properties
            ShowDirectionArrows = true;
            ShowRotateHandle = false;

            // Initialize colors
            AoiColor = Color.Red;
            HighlightColor = Color.Orange;
            ResizeHandleColor = Color.Blue;
            RotateHandleColor = Color.DarkGreen;

            isDraggingAoi = false;
            SubscribeEvents(true);
            HelperMethods.EnableDoubleBuffering(pictureBox);
            // Runs the Transform setter so that Pix2WorkXform and Work2PixXform exist before any
            // AOI or readout uses them.
            Transform = BindableTransform.IDENTITY_TRANSFORM;
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Raised synchronously with the new expanded state whenever SetExpanded runs.
        /// </summary>
        internal event GenericDelegate<bool> ExpandVisualization;

        /// <summary>
        /// Event raised when the AOI center is modified
        /// </summary>
        public event EventHandler CenterChanged;

        /// <summary>
        /// Event raised when the AOI size is modified
        /// </summary>
        public event EventHandler SizeChanged;

        /// <summary>
        /// Event raised when the AOI rotation is modified
        /// </summary>
        public event EventHandler RotationChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged, then refreshes TypeDescriptor data so property grids bound to
        /// this control read the values again.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            TypeDescriptor.Refresh(this);
        }

        #endregion Events

        #region Properties

        internal PointF AOICenter
        {
            get
            {
                return _aoiCenter;
            }
            set
            {
                // Exact PointF equality; only a real change raises CenterChanged and
                // PropertyChanged and triggers a repaint.
                if (_aoiCenter != value)
                {
                    _aoiCenter = value;
                    CenterChanged?.Invoke(this, System.EventArgs.Empty);
                    OnPropertyChanged("AOICenter");
                    UpdateImageDisplay();
                }
            }
        }

        internal float AOIWidth
        {
            get
            {
                return _aoiWidth;
            }
            set
            {
                // Zero or negative widths are ignored. No SizeChanged is raised here; SetSize,
                // AddAoiRectangle and the resize gesture raise it themselves.
                if (value > 0 && _aoiWidth != value)
                {
                    _aoiWidth = value;
                    OnPropertyChanged("AOIWidth");
                    UpdateImageDisplay();
                }
            }
        }

        internal float AOIHeight
        {
            get
            {
                return _aoiHeight;
            }
            set
            {
                if (value > 0 && _aoiHeight != value)
                {
                    _aoiHeight = value;
                    OnPropertyChanged("AOIHeight");
                    UpdateImageDisplay();
                }
            }
        }

        internal float AOIRotation
        {
            get
            {
                return _aoiRotation;
            }
            set
            {
                // Compared against the normalised value, so setting 370 stores 10. C# remainder
                // keeps the sign, so -30 stays -30. Setting 360 while the value is 0 changes
                // nothing and raises no events.
                if (_aoiRotation != value % 360)
                {
                    _aoiRotation = value % 360;
                    RotationChanged?.Invoke(this, System.EventArgs.Empty);
                    OnPropertyChanged("AOIRotation");
                    UpdateImageDisplay();
                }
            }
        }

        internal bool ShowDirectionArrows { get; set; }

        internal bool ShowRotateHandle { get; set; }

        internal Color AoiColor { get; set; }

        internal Color HighlightColor { get; set; }

        internal Color ResizeHandleColor { get; set; }

        internal Color RotateHandleColor { get; set; }

        /// <summary>
        /// Half the bitmap width; SetAOICenter adds it to move a center-origin point to the
        /// top-left origin. Reading it needs a loaded bitmap.
        /// </summary>
        internal float OffsetX => displayedImage.Width / 2f;

        internal float OffsetY => displayedImage.Height / 2f;

        [Browsable(false),
        System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Xform_3d_type Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                // Both transformations are rebuilt from the new value. Only Work2PixXform is
                // inverted, and it maps work input into pixels in SetAOICenter, SetSize and the
                // crosshair offset, while Pix2WorkXform maps the mouse readout back.
                _transform = value;

                Pix2WorkXform = HelperMethods.Xform_3d_type_To_Transformation(_transform);
                Work2PixXform = HelperMethods.Xform_3d_type_To_Transformation(_transform);

                Work2PixXform.Invert();
                // Converts the crosshair offset with no translation part, so only scale and
                // rotation apply to it.
                crosHairOffset = HelperMethods.TransformPointNoTranslation(new Point2d(CrosshairOffsetX, CrosshairOffsetY), Work2PixXform);
            }
        }

        internal devDept.Geometry.Transformation Pix2WorkXform { get; set; }

        internal devDept.Geometry.Transformation Work2PixXform { get; set; }

        public Color CrosshairColor { get; set; } = Color.Red;

        public bool DrawCrosshair { get; set; }

        public float CrosshairOffsetX { get; set; }

        public float CrosshairOffsetY { get; set; }

        public float CrosshairRotation { get; set; }

        /// <summary>
        /// Write-only; the stored flag is read again by CollapseColumnIfControlHidden when
        /// AddStatusBarControls rebuilds the columns.
        /// </summary>
        public bool HideExpand
        {
            set
            {
                _expandButtonHidden = value;
                SetButtonHiddenAndCollapseColumn(buttonExpand, value, ref _expandButtonColumnOriginalWidth);
            }
        }

        public bool HideConfigure
        {
            set
            {
                _configureButtonHidden = value;
                SetButtonHiddenAndCollapseColumn(buttonConfigure, value, ref _configureButtonColumnOriginalWidth);
            }
        }

        /// <summary>
        /// Appends controls to the status bar: the position label stays first;
        /// custom controls are placed in the area between the status information and the icon buttons.
        /// </summary>
        /// <param name="controls">Controls to append. Null entries are ignored.</param>
        public void AddStatusBarControls(params Control[] controls)
        {
            // Null or empty input leaves the layout untouched, as does an array that holds only
            // nulls.
            if (controls == null || controls.Length == 0)
            {
                return;
            }

            int validControlCount = 0;
            foreach (Control control in controls)
            {
                if (control != null)
                {
                    validControlCount++;
                }
            }

            if (validControlCount == 0)
            {
                return;
            }

            tableLayoutPanel2.SuspendLayout();
            try
            {
                // Layout becomes: column 0 for the label at 100 percent, then one column per
                // appended control, then six icon columns. With two controls, ColumnCount is 9,
                // configure goes to column 3 and zoom-out to column 8.
                tableLayoutPanel2.ColumnCount = 7 + validControlCount;
                // Clearing drops any earlier zero widths of hidden buttons, which is why the two
                // collapse calls below run after the move.
                tableLayoutPanel2.ColumnStyles.Clear();
                tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
                for (int i = 0; i < validControlCount; i++)
                {
                    tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, StatusBarIconButtonWidth));
                }

                for (int i = 0; i < 6; i++)
                {
                    tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, StatusBarIconButtonWidth));
                }

                // The buttons stay in the same table; only their column indices shift right by the
                // number of appended controls.
                MoveStatusBarControl(labelMousePosition, 0);
                MoveStatusBarControl(buttonConfigure, 1 + validControlCount);
                MoveStatusBarControl(buttonExpand, 2 + validControlCount);
                MoveStatusBarControl(buttonZoomToFit, 3 + validControlCount);
                MoveStatusBarControl(buttonZoomToArea, 4 + validControlCount);
                MoveStatusBarControl(buttonZoomIn, 5 + validControlCount);
                MoveStatusBarControl(buttonZoomOut, 6 + validControlCount);
                CollapseColumnIfControlHidden(buttonConfigure);
                CollapseColumnIfControlHidden(buttonExpand);

                int appendedControlIndex = 0;
                foreach (Control control in controls)
                {
                    if (control == null)
                    {
                        continue;
                    }

                    int column = 1 + appendedControlIndex;
                    // Null entries are skipped without using up a column, so appended controls
                    // fill columns 1 to n in order.
                    tableLayoutPanel2.Controls.Add(control, column, 0);
                    tableLayoutPanel2.SetColumn(control, column);
                    appendedControlIndex++;
                }
            }
            finally
            {
                tableLayoutPanel2.ResumeLayout();
            }
        }

        private void MoveStatusBarControl(Control control, int column)
        {
            tableLayoutPanel2.SetColumn(control, column);
        }

        private void CollapseColumnIfControlHidden(Control control)
        {
            // For the configure and expand buttons the stored hide flags decide, not Visible; any
            // other control collapses only when Visible is false. Visible controls return early.
            if (control == null || (control == buttonConfigure ? !_configureButtonHidden : control == buttonExpand ? !_expandButtonHidden : control.Visible))
            {
                return;
            }

            int column = tableLayoutPanel2.GetColumn(control);
            // Zero width keeps the column but gives it no space.
            if (column >= 0 && column < tableLayoutPanel2.ColumnStyles.Count)
            {
                tableLayoutPanel2.ColumnStyles[column].Width = 0f;
            }
        }

        #endregion Properties

        #region Methods

        public void LoadImage(Bitmap bitmap, Xform_3d_type transform, bool showAOI = false, bool showAOIDirectionArrows = false, bool showRotateHandle = false, SpatialRegion2d aoi = null, bool resultStatus = true)
        {
            lock (bitmapLock)
            {
                try
                {
                    // All bitmap and state updates run in this delegate on the UI thread.
                    MethodInvoker updateImage = () =>
                    {
                        // Both previous bitmaps are disposed, and the caller's bitmap is cloned
                        // twice, so the caller keeps ownership of its own instance.
                        displayedImage?.Dispose();
                        originalImage?.Dispose();
                        displayedImage = (Bitmap)bitmap.Clone();
                        originalImage = (Bitmap)displayedImage.Clone();
                        UpdateImageDisplay();

                        if (!zoomedInOnce)
                        {
                            ZoomToFit();
                            zoomedInOnce = true;
                        }

                        ShowDirectionArrows = showAOIDirectionArrows;
                        ShowRotateHandle = showRotateHandle;
                        // Must follow the bitmap swap and come before AddAoiRectangle, whose
                        // SetAOICenter and SetSize map work coordinates through the Work2PixXform
                        // that this assignment rebuilds.
                        Transform = transform;

                        if (showAOI)
                        {
                            // The region argument is placed while isAOIAdded still has its old
                            // value; the flag is updated right after.
                            AddAoiRectangle(aoi);
                            isAOIAdded = true;
                            ResultStatus = resultStatus;
                        }
                        else
                        {
                            isAOIAdded = false;
                        }
                    };

                    // Marshals onto the UI thread when called from another thread; before the
                    // handle exists the delegate runs directly on the caller.
                    if (IsHandleCreated && InvokeRequired)
                    {
                        Invoke(updateImage);
                    }
                    else
                    {
                        updateImage();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Does nothing until the window handle exists; afterwards it always goes through Invoke,
        /// so any thread may call it.
        /// </summary>
        public void FitImageToView()
        {
            if (!IsHandleCreated)
            {
                return;
            }

            Invoke(new MethodInvoker(() =>
            {
                ZoomToFit();
                pictureBox.Refresh();
            }));
        }

        public void SaveImage()
        {
            if (displayedImage != null)
            {
                // Saves displayedImage, which includes any graphics drawn onto it.
                ImageHelper.SaveImage(displayedImage);
            }
        }

        public void AddAoiRectangle(SpatialRegion2d aoi)
        {
            if (aoi != null)
            {
                // The region's center and size are in work coordinates and go through SetAOICenter
                // and SetSize; AngleRz is used as degrees.
                SetAOICenter(new PointF((float)aoi.CenterLocation.Point.X, (float)aoi.CenterLocation.Point.Y));
                SetSize(aoi.Size.Width, aoi.Size.Height);
                AOIRotation = (float)aoi.AngleRz;
            }
            else
            {
                SetAOICenter(new PointF(displayedImage.Width / 2f, displayedImage.Height / 2f));
                // Without a region, width and height are a quarter of the bitmap's in pixels, set
                // directly rather than through the transform, so SizeChanged is raised here by
                // hand. A loaded bitmap is required.
                AOIWidth = displayedImage.Width / 4f;
                AOIHeight = displayedImage.Height / 4f;
                SizeChanged?.Invoke(this, System.EventArgs.Empty);
                AOIRotation = 0f;
            }

            UpdateImageDisplay();
        }

        /// <summary>
        /// Paint draws nothing at all while displayedImage is null; graphicsCollection and
        /// isAOIAdded are left as they are.
        /// </summary>
        internal void ClearImage()
        {
            if (displayedImage != null)
            {
                displayedImage.Dispose();
                displayedImage = null;
            }

            if (originalImage != null)
            {
                originalImage.Dispose();
                originalImage = null;
            }

            UpdateImageDisplay();
        }

        internal void AddGraphics(GraphicsCollectionItem graphicsCollectionItem)
        {
            // The view is refit before the item is added.
            ZoomToFit();
            graphicsCollection.Add(graphicsCollectionItem);
            // The full list is drawn onto displayedImage; ref lets the helper replace the bitmap
            // instance.
            ImageHelper.DrawGraphicsCollectionOnBitmap(graphicsCollection, ref displayedImage);
            UpdateImageDisplay();
        }

        internal void ClearGraphics()
        {
            graphicsCollection.Clear();
            if (originalImage != null)
            {
                if (displayedImage != null)
                {
                    displayedImage.Dispose();
                }

                // displayedImage is reset to a fresh clone of originalImage, which drops all drawn
                // graphics.
                displayedImage = (Bitmap)originalImage.Clone();
            }

            UpdateImageDisplay();
        }

        internal List<GraphicsCollectionItem> GetGraphicsCollection()
        {
            // Returns the live list, so changes made by the caller take effect on the next
            // AddGraphics.
            return graphicsCollection;
        }

        /// <summary>
        /// With offsetAdded false, the point is in work coordinates: it is mapped through
        /// Work2PixXform, then shifted by half the bitmap size. For example, if the transform maps
        /// (10,-5) to (20,-10), a 640x480 bitmap gives a center of (340,230). Mouse gestures pass
        /// true because they already work in pixels. Ignored while no bitmap is loaded.
        /// </summary>
        internal void SetAOICenter(PointF point, bool offsetAdded = false, bool suppressPropertyChanged = false)
        {
            if (displayedImage != null)
            {
                PointF p;
                if (!offsetAdded)
                {
                    Point2d pointOffseted = HelperMethods.TransformPoint(new Point2d(point.X, point.Y), Work2PixXform);
                    point.X = (float)pointOffseted.X;
                    point.Y = (float)pointOffseted.Y;
                    p = new PointF(point.X + OffsetX, point.Y + OffsetY);
                }
                else
                {
                    p = point;
                }
                AOICenter = p;
            }
        }

        internal void SetSize(double width, double height)
        {
            // Size is mapped without rotation, so only scale applies. SizeChanged fires even when
            // AOIWidth and AOIHeight rejected or kept the values.
            SizeF transformedSize = HelperMethods.TransformSizeWithoutRotation(new SizeF((float)width, (float)height), Work2PixXform, true);
            AOIWidth = transformedSize.Width;
            AOIHeight = transformedSize.Height;
            SizeChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Returns the ratio that fits the bitmap into the box, clamped to the range 0.01 to 0.1. A
        /// 4000x3000 bitmap in a 314x225 box gives 0.075, while a small bitmap that would fit at
        /// 2.0 gives 0.1. With no bitmap or a zero-size box the result is 0.1.
        /// </summary>
        private float GetMinimumZoomToFit()
        {
            if (displayedImage == null || pictureBox.Width <= 0 || pictureBox.Height <= 0)
            {
                return 0.1f;
            }

            float zoomX = (float)pictureBox.Width / displayedImage.Width;
            float zoomY = (float)pictureBox.Height / displayedImage.Height;
            float raw = Math.Min(zoomX, zoomY);
            return Math.Max(0.01f, Math.Min(0.1f, raw));
        }

        /// <summary>
        /// Example: a 640x480 bitmap in a 314x225 box with no AOI gives zoom min(0.4906, 0.46875) =
        /// 0.46875. The bitmap center (320,240) scales to (150,112.5), so imageOffset becomes
        /// (157-150, 112.5-112.5) = (7,0).
        /// </summary>
        internal void ZoomToFit()
        {
            if (displayedImage == null)
            {
                return;
            }

            RectangleF imageRect = new RectangleF(0, 0, displayedImage.Width, displayedImage.Height);
            RectangleF combinedRect = imageRect;

            // The rotated AOI may reach past the bitmap edges, so its bounding box is merged with
            // the bitmap rectangle before fitting.
            if (isAOIAdded)
            {
                // Include AOI rectangle rotated corners in bounding box
                PointF[] aoiCorners = GetAoiCorners();
                float left = aoiCorners.Min(p => p.X);
                float top = aoiCorners.Min(p => p.Y);
                float right = aoiCorners.Max(p => p.X);
                float bottom = aoiCorners.Max(p => p.Y);
                RectangleF aoiBoundingRect = RectangleF.FromLTRB(left, top, right, bottom);

                combinedRect = RectangleF.Union(imageRect, aoiBoundingRect);
            }

            // Calculate zoom to fit both image and AOI
            float zoomX = (float)pictureBox.Width / combinedRect.Width;
            float zoomY = (float)pictureBox.Height / combinedRect.Height;
            float newZoom = Math.Min(zoomX, zoomY);

            float minZoom = GetMinimumZoomToFit();
            // The upper limit 10 matches the other zoom paths.
            zoomLevel = Math.Max(minZoom, Math.Min(newZoom, 10.0f));

            // Center the combined bounding box
            PointF zoomCenter = new PointF(combinedRect.Left + combinedRect.Width / 2, combinedRect.Top + combinedRect.Height / 2);

            PointF targetCenter = new PointF(pictureBox.Width / 2f, pictureBox.Height / 2f);

            imageOffset = new Point(
                (int)(targetCenter.X - zoomCenter.X * zoomLevel),
                (int)(targetCenter.Y - zoomCenter.Y * zoomLevel));

            UpdateImageDisplay();
        }

        public event MouseEventHandler ImageMouseDown;
        public event MouseEventHandler ImageMouseMove;
        public event MouseEventHandler ImageDoubleClick;
        public Cursor ImageCursor
        {
            get { return pictureBox.Cursor; }
            set { pictureBox.Cursor = value; }
        }

        /// <summary>
        /// Public wrapper so that ImageMouseDown and ImageMouseMove subscribers can map event
        /// coordinates to bitmap pixels.
        /// </summary>
        public PointF ConvertScreenToImageCoordinates(PointF screenPoint)
        {
            return ScreenToImageCoordinates(screenPoint);
        }

        /// <summary>
        /// Inverse of ImageToScreenCoordinates: subtract the offset, then divide by the zoom.
        /// </summary>
        private PointF ScreenToImageCoordinates(PointF screenPoint)
        {
            return new PointF(
                (screenPoint.X - imageOffset.X) / zoomLevel,
                (screenPoint.Y - imageOffset.Y) / zoomLevel);
        }

        private PointF ImageToScreenCoordinates(PointF imagePoint)
        {
            return new PointF(
                imagePoint.X * zoomLevel + imageOffset.X,
                imagePoint.Y * zoomLevel + imageOffset.Y);
        }

        /// <summary>
        /// Keeps the bitmap point under center fixed on screen. Example: zoom 1, offset (0,0),
        /// center (100,50), factor 2 gives zoom 2 and offset (-100,-50), and bitmap point (100,50)
        /// still lands at screen (100,50). The ratio uses the clamped zoom, so hitting a limit
        /// shifts nothing further.
        /// </summary>
        private void ZoomToPoint(Point center, float zoomFactor)
        {
            float previousZoomLevel = zoomLevel;
            zoomLevel *= zoomFactor;
            float minZoom = GetMinimumZoomToFit();
            zoomLevel = Math.Max(minZoom, Math.Min(zoomLevel, 10.0f));

            // Adjust offset to zoom around the center  
            imageOffset = new Point(
                (int)(center.X - (center.X - imageOffset.X) * (zoomLevel / previousZoomLevel)),
                (int)(center.Y - (center.Y - imageOffset.Y) * (zoomLevel / previousZoomLevel)));

            UpdateImageDisplay();
        }

        /// <summary>
        /// rect is in picture-box screen coordinates. The zoom grows by the factor that fits rect
        /// into the box, and the offset moves rect's center to the box center. Example: at zoom 1,
        /// a 157x112 selection in a 314x225 box gives zoom 2.
        /// </summary>
        private void ZoomToRectangle(Rectangle rect)
        {
            if (displayedImage == null || rect.IsEmpty)
            {
                return;
            }

            // Calculate new zoom level to fit the selected rectangle  
            float zoomX = (float)pictureBox.Width / rect.Width;
            float zoomY = (float)pictureBox.Height / rect.Height;
            float newZoomLevel = Math.Min(zoomX, zoomY) * zoomLevel;

            // Clamp zoom level  
            newZoomLevel = Math.Max(GetMinimumZoomToFit(), Math.Min(newZoomLevel, 10.0f));

            // Calculate the center of the selected rectangle in screen coordinates  
            PointF rectCenter = new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);

            // Calculate the center of the PictureBox in screen coordinates  
            PointF pictureBoxCenter = new PointF(pictureBox.Width / 2f, pictureBox.Height / 2f);

            // Adjust imageOffset so that rectCenter aligns with pictureBoxCenter at the new zoom level  
            imageOffset = new Point(
                (int)(pictureBoxCenter.X - (rectCenter.X - imageOffset.X) * (newZoomLevel / zoomLevel)),
                (int)(pictureBoxCenter.Y - (rectCenter.Y - imageOffset.Y) * (newZoomLevel / zoomLevel)));

            // Update zoom level  
            zoomLevel = newZoomLevel;

            UpdateImageDisplay();
        }

        /// <summary>
        /// Only invalidates the picture box; drawing happens later in PictureBox_Paint, so several
        /// changes in a row lead to a single repaint.
        /// </summary>
        private void UpdateImageDisplay()
        {
            pictureBox.Invalidate();
        }

        private int GetGrayscaleValue(Point mousePos)
        {
            if (displayedImage == null)
            {
                return -1;
            }

            // Adjust mouse position based on zoom level  
            int imageX = (int)(mousePos.X / zoomFactor);
            int imageY = (int)(mousePos.Y / zoomFactor);

            if (imageX >= 0 && imageX < displayedImage.Width && imageY >= 0 && imageY < displayedImage.Height)
            {
                Color pixelColor = displayedImage.GetPixel(imageX, imageY);
                return (int)(pixelColor.R * 0.299 + pixelColor.G * 0.587 + pixelColor.B * 0.114);
            }

            return -1;
        }

        protected override void WndProc(ref Message m)
        {
            // The high word of wParam holds the signed wheel delta. Any positive delta zooms in by
            // 10 percent and any other delta zooms out by 10 percent, whatever its size. The
            // message is consumed while a bitmap is loaded.
            const int WM_MOUSEWHEEL = 0x20A;

            if (m.Msg == WM_MOUSEWHEEL && displayedImage != null)
            {
                Int64 val = m.WParam.ToInt64();
                short delta = (short)((val >> 0x10) & 0xFFFF);
                // The cursor's screen position is converted to picture-box coordinates, so the
                // zoom stays anchored under the pointer.
                Point mousePos = pictureBox.PointToClient(Cursor.Position);

                if (delta > 0)
                {
                    ZoomToPoint(mousePos, 1.1f);
                }
                else
                {
                    ZoomToPoint(mousePos, 0.9f);
                }

                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Unsubscribes the picture box handlers first, then releases the bitmaps, the picture box
        /// and the cursor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SubscribeEvents(false);

                // Clean up resources
                if (displayedImage != null)
                {
                    displayedImage.Dispose();
                }

                if (originalImage != null)
                {
                    originalImage.Dispose();
                }

                if (pictureBox != null)
                {
                    pictureBox.Dispose();
                }

                if (rotateCursor != null)
                {
                    // The cursor was built from a raw icon handle by CreateIconIndirect, so that
                    // handle is destroyed explicitly before the Cursor object is disposed.
                    DestroyIcon(rotateCursor.Handle);
                    rotateCursor.Dispose();
                    rotateCursor = null;
                }

                if (graphicsCollection != null)
                {
                    graphicsCollection.Clear();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Unrotated AOI bounds in bitmap pixels.
        /// </summary>
        private RectangleF GetAoiRectangle()
        {
            return new RectangleF(AOICenter.X - AOIWidth / 2, AOICenter.Y - AOIHeight / 2, AOIWidth, AOIHeight);
        }

        /// <summary>
        /// Corner order is top-left, top-right, bottom-right, bottom-left before rotation, so the
        /// corner opposite index i is (i+2)%4. The resize gesture and UpdateHandles rely on this
        /// order.
        /// </summary>
        private PointF[] GetAoiCorners()
        {
            RectangleF rect = GetAoiRectangle();
            PointF[] corners = new[]
            {
                new PointF(rect.Left, rect.Top),
                new PointF(rect.Right, rect.Top),
                new PointF(rect.Right, rect.Bottom),
                new PointF(rect.Left, rect.Bottom)
            };

            // Apply rotation around the center of the AOI
            using (Matrix matrix = new Matrix())
            {
                // Rotation is about the AOI center by the negated angle, the same sense Paint uses
                // for the center cross.
                matrix.RotateAt(-AOIRotation, AOICenter);
                matrix.TransformPoints(corners);
            }

            return corners;
        }

        /// <summary>
        /// Handle sizes are divided by zoomLevel because handles live in bitmap coordinates but are
        /// painted under the zoom scale. At zoom 0.5 a resize handle is 20 bitmap pixels, which is
        /// still 10 on screen.
        /// </summary>
        private void UpdateHandles()
        {
            PointF[] corners = GetAoiCorners();
            float handleSize = 10f / zoomLevel;
            float rotateHandleSize = 14f / zoomLevel;

            // Resize handles at corners
            resizeHandles = new RectangleF[4];
            for (int i = 0; i < 4; i++)
            {
                resizeHandles[i] = new RectangleF(corners[i].X - handleSize / 2, corners[i].Y - handleSize / 2, handleSize, handleSize);
            }

            // Calculate the center of the top edge
            PointF topEdgeCenter = new PointF(
                (corners[0].X + corners[1].X) / 2,
                (corners[0].Y + corners[1].Y) / 2);

            // Calculate outward offset for the rotate handle
            float angleRad = -AOIRotation * (float)Math.PI / 180;
            // The offset is 34 screen pixels: the 14-pixel handle size plus a 20-pixel gap.
            float outwardDistance = 14f / zoomLevel + 20f / zoomLevel; // Distance from the edge
            float dx = 0;
            float dy = -outwardDistance;

            // Rotates the upward vector (0,-d) by the same angle as the corners, so the rotate
            // handle stays perpendicular to the AOI's top edge.
            float rotatedDx = (float)(dx * Math.Cos(angleRad) - dy * Math.Sin(angleRad));
            float rotatedDy = (float)(dx * Math.Sin(angleRad) + dy * Math.Cos(angleRad));

            // Rotate handle: outside the top edge
            rotateHandle = new RectangleF(
                topEdgeCenter.X + rotatedDx - rotateHandleSize / 2,
                topEdgeCenter.Y + rotatedDy - rotateHandleSize / 2,
                rotateHandleSize,
                rotateHandleSize);

            rotateHandleCenter = new PointF(topEdgeCenter.X + rotatedDx, topEdgeCenter.Y + rotatedDy);
        }

        /// <summary>
        /// Builds a GDI+ region from the rotated polygon on each call; mouse move calls this for
        /// every event.
        /// </summary>
        private bool IsPointInAoiRectangle(PointF point)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                // Calculate the corners of the rotated rectangle
                PointF[] corners = GetAoiCorners();
                path.AddPolygon(corners);

                using (Region region = new Region(path))
                {
                    return region.IsVisible(point); // Check if the point is inside the rotated rectangle
                }
            }
        }

        /// <summary>
        /// Needs resizeHandles filled by UpdateHandles first, which is why both mouse handlers call
        /// it beforehand. The rotate handle wins over a corner when they overlap, but only while
        /// ShowRotateHandle is true.
        /// </summary>
        private int HitTestHandles(PointF point)
        {
            if (rotateHandle.Contains(point) && ShowRotateHandle)
            {
                return -2; // Rotate handle
            }

            for (int i = 0; i < resizeHandles.Length; i++)
            {
                if (resizeHandles[i].Contains(point))
                {
                    return i; // Resize handle
                }
            }

            return -1; // No handle
        }

        /// <summary>
        /// GetHicon gives a temporary icon. GetIconInfo returns copies of its mask and colour
        /// bitmaps, which are deleted once CreateIconIndirect has built the new handle. fIcon false
        /// turns the result into a cursor with the given hotspot. The temporary icon is destroyed
        /// in finally, while the new handle stays with the returned Cursor.
        /// </summary>
        private Cursor CreateCursor(Bitmap bitmap, int hotspotX, int hotspotY)
        {
            IntPtr hIcon = IntPtr.Zero;
            try
            {
                hIcon = bitmap.GetHicon();
                ICONINFO iconInfo = new ICONINFO();
                GetIconInfo(hIcon, ref iconInfo);
                iconInfo.xHotspot = hotspotX;
                iconInfo.yHotspot = hotspotY;
                iconInfo.fIcon = false;

                var newHIcon = CreateIconIndirect(ref iconInfo);
                DeleteObject(iconInfo.hbmMask);
                DeleteObject(iconInfo.hbmColor);

                return new Cursor(newHIcon);
            }
            finally
            {
                if (hIcon != IntPtr.Zero)
                {
                    DestroyIcon(hIcon);
                }
            }
        }

        /// <summary>
        /// Draws a 270-degree arc with a filled arrowhead on a transparent 32x32 bitmap; the bitmap
        /// is disposed after the cursor handle is created from it.
        /// </summary>
        private Cursor CreateRotateCursor()
        {
            using (Bitmap cursorBitmap = new Bitmap(32, 32))
            {
                using (Graphics g = Graphics.FromImage(cursorBitmap))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    using (Pen pen = new Pen(Color.Black, 2))
                    {
                        // Draw a circular arrow (simplified)
                        g.DrawArc(pen, 8, 8, 16, 16, 45, 270);
                        Point[] arrow = { new Point(20, 8), new Point(24, 12), new Point(16, 12) };
                        g.FillPolygon(Brushes.Black, arrow);
                    }
                }

                return CreateCursor(cursorBitmap, 16, 16); // Hotspot at center
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr CreateIconIndirect(ref ICONINFO iconInfo);

        [DllImport("user32.dll")]
        private static extern bool GetIconInfo(IntPtr hIcon, ref ICONINFO pIconInfo);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Field order and types follow the Win32 ICONINFO layout; the bool field marshals as a
        /// four-byte BOOL.
        /// </summary>
        private struct ICONINFO
        {
            public bool fIcon; // True for icon, false for cursor
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        /// <summary>
        /// Resize cursors follow the AOI's rotation. Example: AOIRotation 60 gives an angle of
        /// (-60+360)%360 = 300, which lies in 225 to 315, so the diagonal cursors swap. Adding 360
        /// first keeps negative rotations valid: -90 gives 450%360 = 90, which also swaps.
        /// </summary>
        private Cursor GetRotatedCursor(string cursorType, int handleIndex = -1)
        {
            if (cursorType == "Rotate")
            {
                // Built once and reused on later calls.
                return rotateCursor ?? (rotateCursor = CreateRotateCursor());
            }

            if (cursorType == "Size" && handleIndex >= 0)
            {
                float angle = (-AOIRotation + 360) % 360;
                bool isTopHandle = handleIndex == 0 || handleIndex == 2; // topLeft or bottomRight

                // Adjust based on rotation
                if ((angle >= 45 && angle < 135) || (angle >= 225 && angle < 315))
                {
                    // Swap NWSE and NESW for 90°/270° rotations
                    return isTopHandle ? Cursors.SizeNESW : Cursors.SizeNWSE;
                }
                else
                {
                    // Normal behavior for 0°, 180°, or less than 45° rotations
                    return isTopHandle ? Cursors.SizeNWSE : Cursors.SizeNESW;
                }
            }

            switch (cursorType)
            {
                case "SizeNWSE":
                    return Cursors.SizeNWSE;

                case "SizeNESW":
                    return Cursors.SizeNESW;

                default:
                    return Cursors.Default;
            }
        }

        #endregion Methods

        #region Event Handlers

        private void PictureBox_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// ImageMouseDown subscribers may set Handled to take over the click before any gesture
        /// starts. Otherwise the gestures are tried in this order: rotate handle, resize handle,
        /// AOI body, zoom rectangle, then plain panning.
        /// </summary>
        private void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs args =
                new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, false);
            ImageMouseDown?.Invoke(this, args);
            if (args.Handled)
            {
                return;
            }

            if (displayedImage == null)
            {
                return;
            }

            PointF mousePos = ScreenToImageCoordinates(new PointF(e.X, e.Y));
            UpdateHandles();
            // Handles are ignored while no AOI is shown.
            int handleIndex = isAOIAdded ? HitTestHandles(mousePos) : -1;

            if (e.Button == MouseButtons.Left)
            {
                if (handleIndex == -2) // Rotate handle
                {
                    isRotating = true;
                    mouseDownPoint = mousePos;
                    float dx = mouseDownPoint.X - AOICenter.X;
                    float dy = mouseDownPoint.Y - AOICenter.Y;
                    // Angle in degrees from the AOI center to the click, in bitmap coordinates
                    // where y points down.
                    initialAngle = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
                    initialAOIRotation = AOIRotation;
                }
                else if (handleIndex >= 0) // Resize handle
                {
                    isResizing = true;
                    resizeHandleIndex = handleIndex;
                    mouseDownPoint = mousePos;
                    initialCenter = AOICenter;
                    initialWidth = AOIWidth;
                    initialHeight = AOIHeight;
                }
                else if (isAOIAdded && IsPointInAoiRectangle(mousePos))
                {
                    // An AOI drag reuses isPanning; isDraggingAoi tells MouseMove to move the AOI
                    // instead of the view.
                    isPanning = true;
                    isDraggingAoi = true;
                    mouseDownPoint = mousePos;
                    initialCenter = AOICenter;
                    MovingAOI = true;
                }
                else if (isDrawingRectangleToZoomStarted)
                {
                    isDrawingRectangleToZoom = true;
                    // The zoom rectangle is kept in screen coordinates, unlike the other gestures.
                    rectStartPoint = e.Location;
                    selectionRectangle = new Rectangle(e.Location, System.Drawing.Size.Empty);
                }
                else
                {
                    isPanning = true;
                    isDraggingAoi = false;
                    lastMousePosition = new Point(e.X, e.Y);
                }
            }
        }

        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs args =
                new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, false);
            // ImageMouseMove subscribers may set Handled to stop cursor updates, gestures and the
            // readout for this event.
            ImageMouseMove?.Invoke(this, args);
            if (args.Handled)
            {
                return;
            }

            if (displayedImage == null)
            {
                return;
            }

            PointF mousePos = ScreenToImageCoordinates(new PointF(e.X, e.Y));
            UpdateHandles();
            int handleIndex = HitTestHandles(mousePos);

            // Update isMouseOverAoi continuously for hover state
            bool wasMouseOverAoi = isMouseOverAoi;
            // The previous value is kept so a repaint happens only when the hover state flips.
            isMouseOverAoi = IsPointInAoiRectangle(mousePos);

            if (isRotating)
            {
                // Calculate angle from AOI center to current mouse position
                float dx = mousePos.X - AOICenter.X;
                float dy = mousePos.Y - AOICenter.Y;
                float currentAngle = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
                float angleDelta = currentAngle - initialAngle;
                // Atan2 angles grow clockwise on screen while AOIRotation turns the other way, so
                // the delta is subtracted. Example: starting at 0 degrees and dragging from angle
                // 0 to 90 gives (0-90+360)%360 = 270.
                AOIRotation = (initialAOIRotation - angleDelta + 360) % 360;
                UpdateImageDisplay();
            }
            else if (isResizing)
            {
                // Use the corner opposite the dragged handle as the anchor
                PointF fixedCorner = GetAoiCorners()[(resizeHandleIndex + 2) % 4];

                // Calculate the distance from the fixed corner to the current mouse position
                float totalWidth = mousePos.X - fixedCorner.X;
                float totalHeight = mousePos.Y - fixedCorner.Y;

                // Transform the total width and height into the rotated coordinate system
                float angleRad = -AOIRotation * (float)Math.PI / 180;
                // Projects the drag vector onto the AOI's own axes, which undoes the corner
                // rotation; at rotation 0 this is just dx and dy.
                float rotatedWidth = totalWidth * (float)Math.Cos(angleRad) + totalHeight * (float)Math.Sin(angleRad);
                float rotatedHeight = -totalWidth * (float)Math.Sin(angleRad) + totalHeight * (float)Math.Cos(angleRad);

                // Ensure the size is positive
                float newWidth = Math.Abs(rotatedWidth);
                float newHeight = Math.Abs(rotatedHeight);

                // Minimum dimension in image pixels
                const float minSize = 10f;

                // Both sides must exceed 10 bitmap pixels; smaller drags leave the AOI unchanged
                // but still repaint.
                if (newWidth > minSize && newHeight > minSize)
                {
                    AOIWidth = newWidth;
                    AOIHeight = newHeight;
                    SizeChanged?.Invoke(this, System.EventArgs.Empty);

                    // Center = Fixed corner + rotated offset to the center
                    float centerX = fixedCorner.X + (rotatedWidth / 2) * (float)Math.Cos(angleRad) - (rotatedHeight / 2) * (float)Math.Sin(angleRad);
                    float centerY = fixedCorner.Y + (rotatedWidth / 2) * (float)Math.Sin(angleRad) + (rotatedHeight / 2) * (float)Math.Cos(angleRad);
                    SetAOICenter(new PointF(centerX, centerY), true);
                }

                UpdateImageDisplay();
            }

            if (isDrawingRectangleToZoom)
            {
                // Update selection rectangle dimensions while dragging
                int x = Math.Min(rectStartPoint.X, e.X);
                int y = Math.Min(rectStartPoint.Y, e.Y);
                int width = Math.Abs(e.X - rectStartPoint.X);
                int height = Math.Abs(e.Y - rectStartPoint.Y);
                selectionRectangle = new Rectangle(x, y, width, height);
                UpdateImageDisplay();
            }
            else if (isPanning)
            {
                if (isDraggingAoi)
                {
                    // Uses the total offset from the MouseDown point rather than per-event steps,
                    // so rounding does not build up during a drag.
                    PointF delta = new PointF(mousePos.X - mouseDownPoint.X, mousePos.Y - mouseDownPoint.Y);
                    SetAOICenter(new PointF(initialCenter.X + delta.X, initialCenter.Y + delta.Y), true);
                    UpdateImageDisplay();
                }
                else
                {
                    // View panning works in screen pixels and adds the step since the previous
                    // event to imageOffset.
                    int deltaX = e.X - lastMousePosition.X;
                    int deltaY = e.Y - lastMousePosition.Y;
                    imageOffset = new Point(imageOffset.X + deltaX, imageOffset.Y + deltaY);
                    lastMousePosition = new Point(e.X, e.Y);
                    UpdateImageDisplay();
                }
            }
            else
            {
                // Update cursor based on hover
                if (handleIndex == -2)
                {
                    pictureBox.Cursor = GetRotatedCursor("Rotate");
                    // Returns early, which skips the hover repaint and the readout while the
                    // pointer is over the rotate handle.
                    return;
                }
                else if (handleIndex >= 0)
                {
                    pictureBox.Cursor = GetRotatedCursor("Size", handleIndex);
                }
                else if (isMouseOverAoi)
                {
                    pictureBox.Cursor = Cursors.SizeAll;
                }
                else
                {
                    pictureBox.Cursor = isDrawingRectangleToZoomStarted ? Cursors.Cross : Cursors.Hand;
                }
            }
            // Trigger redraw if hover state changed
            if (wasMouseOverAoi != isMouseOverAoi)
            {
                UpdateImageDisplay();
            }
            // Calculate grayscale value
            float imageCenterX = displayedImage.Width / 2f;
            float imageCenterY = displayedImage.Height / 2f;
            // The readout updates only inside the bitmap; outside it, the label keeps its last
            // text.
            if (mousePos.X >= 0 && mousePos.X < displayedImage.Width && mousePos.Y >= 0 && mousePos.Y < displayedImage.Height)
            {
                Color pixelColor = displayedImage.GetPixel((int)mousePos.X, (int)mousePos.Y);
                // Luma weights 0.299, 0.587 and 0.114 (ITU-R BT.601) turn the pixel colour into
                // one grey value.
                int grayscale = (int)(pixelColor.R * 0.299 + pixelColor.G * 0.587 + pixelColor.B * 0.114);

                // Calculate coordinates relative to the center
                double mouseX = mousePos.X - imageCenterX;
                double mouseY = mousePos.Y - imageCenterY;

                // Coordinates measured from the bitmap center are mapped through Pix2WorkXform
                // without rotation, mirroring the offset that SetAOICenter adds.
                var transformedPoint = HelperMethods.TransformPointWithoutRotation(new Point2d(mouseX, mouseY), Pix2WorkXform);

                mouseX = transformedPoint.X;
                mouseY = transformedPoint.Y;

                labelMousePosition.Text = $"X:{mouseX:F2}, Y:{mouseY:F2} : {grayscale}";
            }
        }

        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (displayedImage == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                if (isDrawingRectangleToZoom)
                {
                    isDrawingRectangleToZoom = false;
                    // Selections of 5 pixels or less on either side are dropped, so a plain click
                    // in zoom-area mode does not zoom.
                    if (selectionRectangle.Width > 5 && selectionRectangle.Height > 5)
                    {
                        ZoomToRectangle(selectionRectangle);
                    }

                    selectionRectangle = Rectangle.Empty;
                }

                if (isDraggingAoi || isResizing || isRotating)
                {
                    // UpdateAOI is true only during this notification, which marks the end of an
                    // AOI gesture; it is cleared again below.
                    UpdateAOI = true;
                    OnPropertyChanged("AOICenter");
                }

                // Every gesture flag is cleared on left-button release, whichever gesture was
                // active.
                isPanning = false;
                isResizing = false;
                isRotating = false;
                isDraggingAoi = false;
                resizeHandleIndex = -1;
                MovingAOI = false;
                UpdateAOI = false;
            }
            UpdateImageDisplay();
        }

        private void PictureBox_DoubleClick(object sender, EventArgs e)
        {
            if (displayedImage != null && sender is PictureBox)
            {
                PictureBox pictureBox = (PictureBox)sender;
                // Double-click carries no coordinates, so the cursor position is read and
                // converted to picture-box coordinates; the local pictureBox hides the field of
                // the same name.
                Point pictureBoxCenter = pictureBox.PointToClient(Cursor.Position);
                HandledMouseEventArgs args =
                    new HandledMouseEventArgs(MouseButtons.Left, 2, pictureBoxCenter.X, pictureBoxCenter.Y, 0);
                ImageDoubleClick?.Invoke(this, args);
                if (args.Handled)
                {
                    return;
                }

                // Unless a subscriber handled it, zooms in twice as far around the double-clicked
                // point.
                ZoomToPoint(pictureBoxCenter, 2.0f);
            }
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (displayedImage != null)
            {
                e.Graphics.Clear(pictureBox.BackColor);
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // Draws the whole bitmap scaled by zoomLevel with its top-left corner at
                // imageOffset, matching ImageToScreenCoordinates.
                e.Graphics.DrawImage(
                    displayedImage,
                    new RectangleF(
                        imageOffset.X,
                        imageOffset.Y,
                        displayedImage.Width * zoomLevel,
                        displayedImage.Height * zoomLevel),
                    new RectangleF(0, 0, displayedImage.Width, displayedImage.Height),
                    GraphicsUnit.Pixel);

                if (isAOIAdded)
                {
                    PointF[] corners = GetAoiCorners();
                    // Handles are rebuilt here because the zoom may have changed since the last
                    // mouse event.
                    UpdateHandles();
                    // Width is divided by zoomLevel so the outline stays 2 screen pixels after the
                    // scale below.
                    using (Pen pen = new Pen(ResultStatus ? Color.Green : AoiColor, 2f / zoomLevel))
                    {
                        // After this, AOI geometry is drawn in bitmap pixel units through the same
                        // offset and zoom as the image.
                        e.Graphics.Transform = new Matrix();
                        e.Graphics.TranslateTransform(imageOffset.X, imageOffset.Y);
                        e.Graphics.ScaleTransform(zoomLevel, zoomLevel);

                        // Draw rectangle
                        e.Graphics.DrawPolygon(pen, corners);

                        // Draw cross in the center
                        using (Pen crossPen = new Pen(AoiColor, 1f))
                        {
                            // The center cross is drawn in the AOI's own rotated frame, then the
                            // saved transform is restored for the rest of the overlay.
                            Matrix currentTransform = e.Graphics.Transform;
                            e.Graphics.TranslateTransform(AOICenter.X, AOICenter.Y);
                            e.Graphics.RotateTransform(-AOIRotation);
                            e.Graphics.DrawLine(crossPen, -8, 0, 8, 0);
                            e.Graphics.DrawLine(crossPen, 0, -8, 0, 8);
                            e.Graphics.Transform = currentTransform;
                        }

                        // Direction arrows
                        if (ShowDirectionArrows)
                        {
                            PointF topEdgeCenter = new PointF((corners[0].X + corners[1].X) / 2, (corners[0].Y + corners[1].Y) / 2);
                            PointF bottomEdgeCenter = new PointF((corners[3].X + corners[2].X) / 2, (corners[3].Y + corners[2].Y) / 2);
                            // Arrow length is in bitmap pixels and grows with the zoom, while the
                            // head size is divided by zoomLevel and stays constant on screen.
                            float arrowLength = 15f;
                            float arrowHeadSize = 10f / zoomLevel;
                            float angle = (float)(-AOIRotation * Math.PI / 180);

                            // Arrow from top edge
                            PointF start = topEdgeCenter;
                            // Both arrows run from their edge centers along the AOI's negative
                            // local x axis, which at rotation 0 points left.
                            PointF end = new PointF(
                                start.X - arrowLength * (float)Math.Cos(angle),
                                start.Y - arrowLength * (float)Math.Sin(angle));
                            e.Graphics.DrawLine(pen, start, end);

                            // Arrowhead
                            PointF head1 = new PointF(
                                end.X - arrowHeadSize * (float)Math.Cos(angle + Math.PI / 4),
                                end.Y - arrowHeadSize * (float)Math.Sin(angle + Math.PI / 4));
                            PointF head2 = new PointF(
                                end.X - arrowHeadSize * (float)Math.Cos(angle - Math.PI / 4),
                                end.Y - arrowHeadSize * (float)Math.Sin(angle - Math.PI / 4));
                            e.Graphics.DrawLine(pen, end, head1);
                            e.Graphics.DrawLine(pen, end, head2);

                            // Arrow from bottom edge
                            start = bottomEdgeCenter;
                            end = new PointF(
                                start.X - arrowLength * (float)Math.Cos(angle),
                                start.Y - arrowLength * (float)Math.Sin(angle));
                            e.Graphics.DrawLine(pen, start, end);
                            head1 = new PointF(
                                end.X - arrowHeadSize * (float)Math.Cos(angle + Math.PI / 4),
                                end.Y - arrowHeadSize * (float)Math.Sin(angle + Math.PI / 4));
                            head2 = new PointF(
                                end.X - arrowHeadSize * (float)Math.Cos(angle - Math.PI / 4),
                                end.Y - arrowHeadSize * (float)Math.Sin(angle - Math.PI / 4));
                            e.Graphics.DrawLine(pen, end, head1);
                            e.Graphics.DrawLine(pen, end, head2);
                        }

                        // Resize handles
                        using (Pen handlePen = new Pen(ResizeHandleColor, 2f))
                        {
                            // Uses the rectangles UpdateHandles computed above, in bitmap units.
                            foreach (RectangleF handle in resizeHandles)
                            {
                                e.Graphics.DrawRectangle(handlePen, handle.X, handle.Y, handle.Width, handle.Height);
                            }
                        }

                        // Rotate handle
                        if (ShowRotateHandle)
                        {
                            using (SolidBrush rotateBrush = new SolidBrush(RotateHandleColor))
                            {
                                e.Graphics.FillEllipse(rotateBrush, rotateHandle);
                            }
                        }

                        // Rotation angle text
                        if (ShowRotateHandle)
                        {
                            PointF topEdgeCenter = new PointF((corners[0].X + corners[1].X) / 2, (corners[0].Y + corners[1].Y) / 2);
                            // Font size is divided by zoomLevel so the label keeps a constant size
                            // on screen.
                            using (Font boldFont = new Font("Arial", 12f / zoomLevel))
                            {
                                string text = $"{AOIRotation:F1}°";
                                SizeF textSize = e.Graphics.MeasureString(text, boldFont);
                                // The label sits halfway between the top edge center and the
                                // rotate handle center computed by UpdateHandles.
                                float textX = topEdgeCenter.X + 0.5f * (rotateHandleCenter.X - topEdgeCenter.X);
                                float textY = topEdgeCenter.Y + 0.5f * (rotateHandleCenter.Y - topEdgeCenter.Y);
                                PointF position = new PointF(textX - textSize.Width / 2, textY - textSize.Height / 2);

                                // Create a path for the text
                                using (GraphicsPath textPath = new GraphicsPath())
                                {
                                    // The text is turned into a path, so it can be outlined in
                                    // black and filled in white.
                                    textPath.AddString(text, boldFont.FontFamily, (int)boldFont.Style, boldFont.Size, position, StringFormat.GenericDefault);

                                    // Draw the stroke (outline)
                                    using (Pen strokePen = new Pen(Color.Black, 2f / zoomLevel))
                                    {
                                        e.Graphics.DrawPath(strokePen, textPath);
                                    }

                                    // Draw the fill
                                    using (SolidBrush textBrush = new SolidBrush(Color.White))
                                    {
                                        e.Graphics.FillPath(textBrush, textPath);
                                    }
                                }
                            }
                        }

                        // Returns to screen coordinates before the selection rectangle, which is
                        // stored in screen pixels.
                        e.Graphics.ResetTransform();
                    }
                }

                if (isDrawingRectangleToZoom && !selectionRectangle.IsEmpty)
                {
                    using (Pen pen = new Pen(Color.LimeGreen, 1f))
                    {
                        pen.DashStyle = DashStyle.Dash;
                        e.Graphics.DrawRectangle(pen, selectionRectangle);
                    }
                }

                if (DrawCrosshair)
                {
                    using (var crosshairPen = new Pen(CrosshairColor, 1.5f / zoomLevel))
                    {
                        // Save and apply transform
                        var transform = e.Graphics.Transform;
                        e.Graphics.TranslateTransform(imageOffset.X, imageOffset.Y);
                        e.Graphics.ScaleTransform(zoomLevel, zoomLevel);

                        // Centered on the bitmap center plus the pixel offset computed in the
                        // Transform setter.
                        float centerX = (displayedImage.Width / 2f) + (float)crosHairOffset.X;
                        float centerY = (displayedImage.Height / 2f) + (float)crosHairOffset.Y;

                        e.Graphics.TranslateTransform(centerX, centerY);
                        // GDI+ rotates clockwise on screen for positive angles, the opposite sense
                        // to AOIRotation.
                        e.Graphics.RotateTransform(CrosshairRotation);

                        // Horizontal line
                        e.Graphics.DrawLine(crosshairPen, -centerX, 0, displayedImage.Width - centerX, 0);

                        // Vertical line
                        e.Graphics.DrawLine(crosshairPen, 0, -centerY, 0, displayedImage.Height - centerY);

                        e.Graphics.Transform = transform;
                    }
                }
            }
        }

        /// <summary>
        /// Any resize of the picture box refits the view and discards the user's zoom and pan.
        /// </summary>
        private void pictureBox_SizeChanged(object sender, EventArgs e)
        {
            ZoomToFit();
        }

        private void buttonZoomToFit_Click(object sender, EventArgs e)
        {
            ZoomToFit();
        }

        private void buttonZoomIn_Click(object sender, EventArgs e)
        {
            if (displayedImage != null)
            {
                ZoomToPoint(new Point(pictureBox.Width / 2, pictureBox.Height / 2), 1.2f);
            }
        }

        private void buttonZoomOut_Click(object sender, EventArgs e)
        {
            if (displayedImage != null)
            {
                ZoomToPoint(new Point(pictureBox.Width / 2, pictureBox.Height / 2), 0.8f);
            }
        }

        private void buttonZoomToArea_Click(object sender, EventArgs e)
        {
            // Toggles zoom-area mode; the button turns gold and the cursor becomes a cross while
            // the mode is on.
            isDrawingRectangleToZoomStarted = !isDrawingRectangleToZoomStarted;
            buttonZoomToArea.BackColor = isDrawingRectangleToZoomStarted ? System.Drawing.Color.Gold : System.Drawing.Color.White;
            pictureBox.Cursor = isDrawingRectangleToZoomStarted ? Cursors.Cross : Cursors.Hand;
        }

        private void buttonExpand_Click(object sender, EventArgs e)
        {
            isExpanded = !isExpanded;
            SetExpanded(isExpanded);
        }

        /// <summary>
        /// Can be called directly to set the state; it fires ExpandVisualization synchronously with
        /// the new value and then refits the view for the new size.
        /// </summary>
        internal void SetExpanded(bool iExp)
        {
            isExpanded = iExp;
            // Update Button BackColor
            buttonExpand.BackColor = isExpanded ? System.Drawing.Color.Gold : System.Drawing.Color.White;
            // Call delegate with the updated value
            if (ExpandVisualization != null)
            {
                EventHelper.SyncFire(ExpandVisualization, isExpanded);
            }
            ZoomToFit();
        }

        private void buttonConfigure_Click(object sender, EventArgs e)
        {
            if (CameraConfigureEvent != null)
            {
                EventHelper.SyncFire(CameraConfigureEvent);
            }
        }

        private void ImageVisualizationsControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Subscribe (true) or unsubscribe (false) events
        /// </summary>
        /// <param name="subscribe"></param>
        private void SubscribeEvents(bool subscribe)
        {
            if (subscribe)
            {
                pictureBox.MouseDown += new MouseEventHandler(PictureBox_MouseDown);
                pictureBox.MouseMove += new MouseEventHandler(PictureBox_MouseMove);
                pictureBox.MouseUp += new MouseEventHandler(PictureBox_MouseUp);
                pictureBox.Paint += new PaintEventHandler(PictureBox_Paint);
                pictureBox.DoubleClick += new EventHandler(PictureBox_DoubleClick);
                pictureBox.MouseEnter += new EventHandler(PictureBox_MouseEnter);
            }
            else
            {
                pictureBox.MouseDown -= new MouseEventHandler(PictureBox_MouseDown);
                pictureBox.MouseMove -= new MouseEventHandler(PictureBox_MouseMove);
                pictureBox.MouseUp -= new MouseEventHandler(PictureBox_MouseUp);
                pictureBox.Paint -= new PaintEventHandler(PictureBox_Paint);
                pictureBox.DoubleClick -= new EventHandler(PictureBox_DoubleClick);
                pictureBox.MouseEnter -= new EventHandler(PictureBox_MouseEnter);
            }
        }

        /// <summary>
        /// The first hide caches the column's real width, and showing the button again restores it.
        /// Example: hiding a 25-pixel column caches 25 and sets 0; showing sets 25 again. With no
        /// cache and a zero width, StatusBarIconButtonWidth is used. Nothing happens unless the
        /// parent is a TableLayoutPanel.
        /// </summary>
        private void SetButtonHiddenAndCollapseColumn(Button button, bool hide, ref float originalWidthCache)
        {
            if (button == null)
            {
                return;
            }

            button.Visible = !hide;

            if (!(button.Parent is TableLayoutPanel panel))
            {
                return;
            }

            int column = panel.GetColumn(button);
            if (column < 0 || column >= panel.ColumnStyles.Count)
            {
                return;
            }

            ColumnStyle style = panel.ColumnStyles[column];

            if (hide)
            {
                if (originalWidthCache < 0f)
                {
                    originalWidthCache = style.Width;
                }

                style.Width = 0f;
            }
            else
            {
                if (originalWidthCache > 0f)
                {
                    style.Width = originalWidthCache;
                }
                else if (style.Width <= 0f)
                {
                    style.Width = StatusBarIconButtonWidth;
                }
            }
        }

        #endregion Event Handlers

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Panel panel;
        private PictureBox pictureBox;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel2;
        private Button buttonZoomOut;
        private Button buttonZoomIn;
        private Button buttonZoomToFit;
        private Label labelMousePosition;
        private Button buttonZoomToArea;
        private Button buttonExpand;
        private Button buttonConfigure;

        /// <summary>
        /// Builds a one-column table with the picture box filling the top row and a 26-pixel status
        /// row. The status table has the label at 100 percent, then configure, expand, zoom-to-fit,
        /// zoom-to-area, zoom-in and zoom-out at StatusBarIconButtonWidth each. The configure
        /// button starts invisible, matching _configureButtonHidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonExpand = new System.Windows.Forms.Button();
            this.buttonZoomToArea = new System.Windows.Forms.Button();
            this.labelMousePosition = new System.Windows.Forms.Label();
            this.buttonZoomOut = new System.Windows.Forms.Button();
            this.buttonZoomIn = new System.Windows.Forms.Button();
            this.buttonZoomToFit = new System.Windows.Forms.Button();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.buttonConfigure = new System.Windows.Forms.Button();
            this.panel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.BackColor = System.Drawing.Color.White;
            this.panel.Controls.Add(this.tableLayoutPanel3);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(318, 255);
            this.panel.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.pictureBox, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(318, 255);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 7;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, StatusBarIconButtonWidth));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, StatusBarIconButtonWidth));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, StatusBarIconButtonWidth));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, StatusBarIconButtonWidth));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, StatusBarIconButtonWidth));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, StatusBarIconButtonWidth));
            this.tableLayoutPanel2.Controls.Add(this.buttonConfigure, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonZoomToArea, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelMousePosition, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonZoomOut, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonZoomIn, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonZoomToFit, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonExpand, 2, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(2, 231);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(314, 22);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // buttonExpand
            // 
            this.buttonExpand.BackgroundImage = Resources.expand;
            this.buttonExpand.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonExpand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonExpand.FlatAppearance.BorderSize = 0;
            this.buttonExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonExpand.Location = new System.Drawing.Point(191, 2);
            this.buttonExpand.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonExpand.Name = "buttonExpand";
            this.buttonExpand.Size = new System.Drawing.Size(21, 18);
            this.buttonExpand.TabIndex = 4;
            this.buttonExpand.UseVisualStyleBackColor = true;
            this.buttonExpand.Click += new System.EventHandler(this.buttonExpand_Click);
            // 
            // buttonZoomToArea
            // 
            this.buttonZoomToArea.BackgroundImage = Resources.zoom_select;
            this.buttonZoomToArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonZoomToArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonZoomToArea.FlatAppearance.BorderSize = 0;
            this.buttonZoomToArea.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomToArea.Location = new System.Drawing.Point(241, 2);
            this.buttonZoomToArea.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonZoomToArea.Name = "buttonZoomToArea";
            this.buttonZoomToArea.Size = new System.Drawing.Size(21, 18);
            this.buttonZoomToArea.TabIndex = 2;
            this.buttonZoomToArea.UseVisualStyleBackColor = true;
            this.buttonZoomToArea.Click += new System.EventHandler(this.buttonZoomToArea_Click);
            // 
            // labelMousePosition
            // 
            this.labelMousePosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMousePosition.Location = new System.Drawing.Point(2, 0);
            this.labelMousePosition.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelMousePosition.Name = "labelMousePosition";
            this.labelMousePosition.Size = new System.Drawing.Size(160, 22);
            this.labelMousePosition.TabIndex = 0;
            this.labelMousePosition.Text = "--";
            this.labelMousePosition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonZoomOut
            // 
            this.buttonZoomOut.BackgroundImage = Resources.zoom_out;
            this.buttonZoomOut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonZoomOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonZoomOut.FlatAppearance.BorderSize = 0;
            this.buttonZoomOut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomOut.Location = new System.Drawing.Point(291, 2);
            this.buttonZoomOut.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonZoomOut.Name = "buttonZoomOut";
            this.buttonZoomOut.Size = new System.Drawing.Size(21, 18);
            this.buttonZoomOut.TabIndex = 0;
            this.buttonZoomOut.UseVisualStyleBackColor = true;
            this.buttonZoomOut.Click += new System.EventHandler(this.buttonZoomOut_Click);
            // 
            // buttonZoomIn
            // 
            this.buttonZoomIn.BackgroundImage = Resources.zoom_in;
            this.buttonZoomIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonZoomIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonZoomIn.FlatAppearance.BorderSize = 0;
            this.buttonZoomIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomIn.Location = new System.Drawing.Point(266, 2);
            this.buttonZoomIn.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.buttonZoomIn.Name = "buttonZoomIn";
            this.buttonZoomIn.Size = new System.Drawing.Size(21, 18);
            this.buttonZoomIn.TabIndex = 1;
            this.buttonZoomIn.UseVisualStyleBackColor = true;
            this.buttonZoomIn.Click += new System.EventHandler(this.buttonZoomIn_Click);
            // 
            // buttonZoomToFit
            // 
            this.buttonZoomToFit.BackgroundImage = Resources.fit_to_screen;
            this.buttonZoomToFit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonZoomToFit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonZoomToFit.FlatAppearance.BorderSize = 0;
            this.buttonZoomToFit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomToFit.Location = new System.Drawing.Point(214, 1);
            this.buttonZoomToFit.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.buttonZoomToFit.Name = "buttonZoomToFit";
            this.buttonZoomToFit.Size = new System.Drawing.Size(25, 20);
            this.buttonZoomToFit.TabIndex = 3;
            this.buttonZoomToFit.UseVisualStyleBackColor = true;
            this.buttonZoomToFit.Click += new System.EventHandler(this.buttonZoomToFit_Click);
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.White;
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(2, 2);
            this.pictureBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(314, 225);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            this.pictureBox.SizeChanged += new System.EventHandler(this.pictureBox_SizeChanged);
            // 
            // buttonConfigure
            // 
            this.buttonConfigure.BackgroundImage = Resources.settings;
            this.buttonConfigure.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonConfigure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonConfigure.FlatAppearance.BorderSize = 0;
            this.buttonConfigure.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonConfigure.Location = new System.Drawing.Point(166, 2);
            this.buttonConfigure.Margin = new System.Windows.Forms.Padding(2);
            this.buttonConfigure.Name = "buttonConfigure";
            this.buttonConfigure.Size = new System.Drawing.Size(21, 18);
            this.buttonConfigure.TabIndex = 5;
            this.buttonConfigure.Text = "Conigure Camera Image Acquisition Properties";
            this.buttonConfigure.UseVisualStyleBackColor = true;
            this.buttonConfigure.Visible = false;
            this.buttonConfigure.Click += new System.EventHandler(this.buttonConfigure_Click);
            // 
            // ImageVisualizationsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "ImageVisualizationsControl";
            this.Size = new System.Drawing.Size(318, 255);
            this.Load += new System.EventHandler(this.ImageVisualizationsControl_Load);
            this.panel.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
