using devDept.Geometry;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.Components.Operators;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;
using PriraTor.AlignmentObjects.UIControls.Visualizations;
using PriraTor.EVRARIACommon.Events;
using PriraTor.EVRARIACommon.Factories;
using PriraTor.EVRARIACommon.Localization;
using PriraTor.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UIControls
{
    /// <summary>
    /// Dialog that lets the operator configure a single alignment component, review
    /// intermediate and final visualizations, and trigger a standalone re-run of the
    /// currently selected tool. The class wires the component to the UI, manages the
    /// visualization tabs for inputs/training/results, and handles property grid updates.
    /// </summary>
    /// <remarks>
    /// The form can be opened from the alignment object editor or without a parent
    /// editor. Component runs triggered by property changes are queued: a run requested
    /// while another is executing cancels the current pass and is executed once it ends.
    /// </remarks>
    public partial class AlignmentComponentEditorForm : Form
    {
        /// <summary>
        /// Gets or sets the alignment component currently being edited.
        /// </summary>
        public AlignmentComponent AlignmentComponent
        {
            get { return alignmentComponent; }
            set
            {
                alignmentComponent = value;
                this.Text = alignmentComponent.Name;
            }
        }

        /// <summary>
        /// Back-reference to the owning <see cref="AlignmentObjectEditor"/>. Set to <c>null</c>
        /// when the form is opened without a parent editor.
        /// </summary>
        [Browsable(false)]
        internal AlignmentObjectEditor ParentForm
        {
            get { return _parentForm; }
            set { _parentForm = value; }
        }

        /// <summary>Image visualization panel used for the primary component results.</summary>
        private ImageVisualizationsControl imageVisualizationsControl = new ImageVisualizationsControl();
        /// <summary>Image visualization panel of the most recently loaded input image tab.</summary>
        private ImageVisualizationsControl inputImageVisualizationsControl = new ImageVisualizationsControl();
        /// <summary>Image visualization panel dedicated to showing the trained pattern template.</summary>
        private ImageVisualizationsControl trainingImageVisualizationControl;

        /// <summary>Component currently being edited; backs AlignmentComponent.</summary>
        private AlignmentComponent alignmentComponent;
        /// <summary>Parent editor hosting this form. Null when the form runs without a parent editor.</summary>
        [NonSerialized] private AlignmentObjectEditor _parentForm;

        /// <summary>Re-entrancy latch around the component run. When true, the run is blocked from executing again until the current pass completes.</summary>
        private bool _isExecuting;
        /// <summary>When true, a follow-up run has been queued during a prior execution and will fire once the current pass ends.</summary>
        private bool _hasPendingRun;
        /// <summary>Indicates whether the pending latch should force a full aggregate-wide run rather than a partial primary-execution run.</summary>
        private bool _pendingForceFullRun;
        private const string OverrideFileNamesFieldName = "OverrideFileNames";

        /// <summary>True when the last edit in the secondary property grid changed an input of the component.</summary>
        private bool inputChanged;
        /// <summary>True when the visualization must be initialized once the form handle has been created.</summary>
        private bool pendingVisualizationInitialization;
        private bool handleCreatedSubscribed;
        private TabPage trainingTab;
        private IReadOnlyList<Point3d> lastValidatedPoints;
        private (double Width, double Height)? lastWarnedCaptureDimensions;

        /// <summary>
        /// Constructs the editor wired to a single alignment component and its owning parent
        /// object. Initializes the property grids, visualization panels, and per-tool tab layout,
        /// and immediately seeds the UI with any inputs or exemplar images already captured on
        /// the component.
        /// </summary>
        /// <param name="acomponent">Component to configure. Must not be <c>null</c>.</param>
        /// <param name="ao">Owning alignment object.</param>
        /// <param name="parentForm">Owning parent editor; <c>null</c> when running standalone.</param>
        public AlignmentComponentEditorForm(AlignmentComponent acomponent, AlignmentObject ao, AlignmentObjectEditor parentForm)
        {
            ResourceLib.RegisterLocalizableForm(this);

            InitializeComponent();

            ResourceLib.UpdateCulture(AppCulture.UICulture, this);

            ConfigureLocalizableButtons();

            AlignmentComponent = acomponent;
            this.ParentForm = parentForm;

            InitializeVisualization();

            if (alignmentComponent.InputComponents.Count > 0)
            {
                LoadInputImages();
                LoadTrainingImage();
                LoadResultImage(true);
            }
            else if (alignmentComponent is SensorComponent)
            {
                LoadResultImage(true);
            }
        }

        private void ConfigureLocalizableButtons()
        {
            var localizedButtons = new[]
            {
                buttonExecuteCompleteProcess,
                buttonSaveVisualization
            };

            foreach (var button in localizedButtons)
            {
                if (button == null) continue;
                button.TextAlign = ContentAlignment.MiddleCenter;
                button.AutoEllipsis = true;
            }
        }
  
        /// <summary>
        /// Event handler for the ComponentStarted event of the AlignmentComponent.
        /// Initialize/Clear the visualization state whenever the component starts.
        /// </summary>
        private void AlignmentComponent_ComponentStarted(AlignmentComponent t)
        {
            if (!this.IsHandleCreated)
            {
                if (!handleCreatedSubscribed)
                {
                    this.HandleCreated += OnHandleCreatedForVisualization;
                    handleCreatedSubscribed = true;
                    pendingVisualizationInitialization = true;
                }
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => InitializeVisualization()));
                return;
            }

            InitializeVisualization();
        }

        private void OnHandleCreatedForVisualization(object sender, EventArgs e)
        {
            if (pendingVisualizationInitialization)
            {
                pendingVisualizationInitialization = false;
                InitializeVisualization();
                this.HandleCreated -= OnHandleCreatedForVisualization;
                handleCreatedSubscribed = false;
            }
        }

        private void AlignmentComponent_ComponentCompleted(AlignmentComponent t)
        {
            OnComponentCompleted();
        }

        private void AlignmentComponent_ComponentAddGraphics(GraphicsPath t, int u, Color v)
        {
            if (imageVisualizationsControl != null)
            {
                var item = GraphicsCollectionItem.Create(t, u, v);
                imageVisualizationsControl.AddGraphics(item);
            }
        }

        private void AlignmentComponent_ComponentClearGraphics()
        {
            if (imageVisualizationsControl != null)
            {
                imageVisualizationsControl.ClearGraphics();
            }
        }

        /// <summary>
        /// Sets up the UI components related to the AlignmentComponent.
        /// </summary>
        private void UpdateAlignmentObject()
        {
            propertyGridSetup.SelectedObject = new BasePropertiesWrapper(alignmentComponent);
            propertyGridSecondary.SelectedObject = new VariantPropertiesWrapper(alignmentComponent);
            propertyGridResults.SelectedObject = alignmentComponent.ComponentResults;

            propertyGridSetup.ExpandAllGridItems();
            propertyGridSecondary.ExpandAllGridItems();
            propertyGridResults.ExpandAllGridItems();

            this.Text = alignmentComponent.Name;

            alignmentComponent.ComponentCompleted += new GenericDelegate<AlignmentComponent>(AlignmentComponent_ComponentCompleted);
            alignmentComponent.ComponentStarted += new GenericDelegate<AlignmentComponent>(AlignmentComponent_ComponentStarted);
            alignmentComponent.ComponentAddGraphics += new GenericDelegate<GraphicsPath, int, Color>(AlignmentComponent_ComponentAddGraphics);
            alignmentComponent.ComponentClearGraphics += new GenericDelegate(AlignmentComponent_ComponentClearGraphics);

            if (alignmentComponent is IPatternMatcher patternMatcher)
            {
                patternMatcher.TrainingImageUpdated += PatternMatcher_TrainingImageUpdated;
            }
        }

        /// <summary>
        /// Event handler for the PatternMatcher TrainingImageUpdated event.
        /// Load the components training image.
        /// </summary>
        private void PatternMatcher_TrainingImageUpdated()
        {
            LoadTrainingImage();
        }

        internal void RunCompleteProcessAfterConfigurationEdit()
        {
            if (!IsHandleCreated)
            {
                return;
            }

            BeginInvoke(new MethodInvoker(async () =>
            {
                try
                {
                    await RunComponentAsync(forceFullRun: true);
                    tabControlVisualization.SelectedIndex = tabControlVisualization.TabPages.Count - 1;
                }
                catch (Exception)
                {
                }
            }));
        }

        /// <summary>
        /// Sets up all visualization tools.
        /// </summary>
        private void InitializeVisualization()
        {
            if (tabControlVisualization.IsHandleCreated)
            {
                tabControlVisualization.Invoke(new Action(() =>
                {
                    foreach (TabPage tabPage in tabControlVisualization.TabPages)
                    {
                        ClearAllBitmaps(tabPage);
                    }
                }));
            }

            if (imageVisualizationsControl == null)
            {
                imageVisualizationsControl = new ImageVisualizationsControl();
            }

            if (inputImageVisualizationsControl == null)
            {
                inputImageVisualizationsControl = new ImageVisualizationsControl();
            }

            if (tabControlVisualization.TabPages.Count == 0)
            {
                if (AlignmentComponent is OperatorComponent)
                {
                    var count = (AlignmentComponent is OperatorAdd || AlignmentComponent is OperatorSubtract) ? 2 : 1;

                    // add an input tab for each input
                    for (int i = 0; i < count; i++)
                    {
                        TabPage inputTab = new TabPage();
                        inputTab.Text = (count == 2) ? $"{Resources.Input}{i + 1}" : Resources.Input;
                        tabControlVisualization.TabPages.Add(inputTab);
                    }
                }

                AddTrainingTab();

                // add the final results tab
                tabControlVisualization.TabPages.Add(resultsTabPage);
            }

            // force redraw
            panelVisualization.Invalidate();
        }

        /// <summary>
        /// Adds a training tab for components using IPatternMatcher.
        /// </summary>
        private void AddTrainingTab()
        {
            if (alignmentComponent is IPatternMatcher)
            {
                trainingTab = new TabPage("Training Pattern");
                tabControlVisualization.TabPages.Add(trainingTab);
            }
        }

        /// <summary>
        /// Clears all visualization tabs and their controls' images.
        /// </summary>
        private void ClearTabs()
        {
            tabControlVisualization.TabPages.Clear();

            imageVisualizationsControl?.ClearImage();
            trainingImageVisualizationControl?.ClearImage();
        }

        /// <summary>
        /// Clears images from all ImageVisualizationsControl instances within a TabPage.
        /// </summary>
        private void ClearAllBitmaps(TabPage tabPage)
        {
            foreach (Control control in tabPage.Controls)
            {
                if (control is ImageVisualizationsControl vis)
                {
                    vis.ClearImage();
                }
            }
        }

        /// <summary>
        /// Handles the completion of the AlignmentComponent Execute process.
        /// Loads result/input/training images and refreshes result property grid.
        /// </summary>
        private void OnComponentCompleted()
        {
            alignmentComponent.ExecuteComponentOnly = false;

            switch (alignmentComponent.SensorCategory)
            {
                case SensorCategories.None:
                case SensorCategories.Image:
                    LoadInputImages();
                    LoadTrainingImage();
                    LoadResultImage();
                    break;
                case SensorCategories.LDDHeight:
                    break;
                case SensorCategories.ZSensor:
                    break;
            }

            propertyGridResults.SelectedObject = alignmentComponent.ComponentResults;
            propertyGridResults.ExpandAllGridItems();
        }

        /// <summary>
        /// Loads primary image and exemplars from input results onto the UI.
        /// </summary>
        private void LoadInputImages()
        {
            if (AlignmentComponent is OperatorComponent)
            {
                for (int i = 0; i < AlignmentComponent.InputComponents.Count; i++)
                {
                    AlignmentComponent inputComponent = AlignmentComponent.InputComponents[i];
                    TabPage tabPage = tabControlVisualization.TabPages[i];

                    if (inputComponent.ComponentResults is ProcessingComponentResults2D componentResults)
                    {
                        BitmapInfo bitmapInfo = componentResults.BitmapInfo;
                        if (bitmapInfo != null && bitmapInfo.IsValid)
                        {
                            inputImageVisualizationsControl = new ImageVisualizationsControl();
                            inputImageVisualizationsControl.Dock = DockStyle.Fill;

                            // Attach events to the new control
                            inputImageVisualizationsControl.ExpandVisualization += ImageVisualizationsControl_ExpandVisualization;
                            inputImageVisualizationsControl.PropertyChanged += ImageVisualizationsControl_PropertyChanged;

                            bool isAoiComponent = false;
                            bool isDrawNumbersEnabled = false;
                            bool rotationEnabled = false;
                            SpatialRegion2d aoi = null;

                            if (AlignmentComponent is IAoiComponent aoiComponent)
                            {
                                isAoiComponent = true;
                                isDrawNumbersEnabled = AlignmentComponent is DetectorComponent;
                                rotationEnabled = aoiComponent.Aoi.RotationAllowed;
                                aoi = aoiComponent.Aoi;
                            }

                            if (AlignmentComponent is DetectorCorrelation && i == 1)
                            {
                                isAoiComponent = false;
                            }

                            Bitmap bitmap = bitmapInfo.GetGrayscaleBitmap();
                            inputImageVisualizationsControl.LoadImage(bitmap, bitmapInfo.Transform,
                                isAoiComponent,
                                isDrawNumbersEnabled,
                                rotationEnabled,
                                aoi);

                            inputImageVisualizationsControl.Transform = bitmapInfo.Transform;

                            (tabPage.Tag as IDisposable)?.Dispose();
                            tabPage.Controls.Clear();
                            tabPage.Controls.Add(inputImageVisualizationsControl);
                            tabPage.Tag = inputImageVisualizationsControl;
                        }
                    }
                }
            }

            if (AlignmentComponent is IAoiComponent aoiComponent2)
            {
                BindToAoiComponent(aoiComponent2);
            }
        }

        /// <summary>
        /// Handles property changes in ImageVisualizationsControl.
        /// Updates Secondary Settings property grid and runs component properly if its AreaOfInterest has changed.
        /// </summary>
        private async void ImageVisualizationsControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            propertyGridSecondary.Refresh();

            var result = tabControlVisualization.TabPages[0].Controls
                .OfType<ImageVisualizationsControl>()
                .FirstOrDefault();

            if (alignmentComponent.ExecuteComponentOnly || (result != null && result.UpdateAOI))
            {
                try
                {
                    await RunComponentAsync(forceFullRun: false);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Binds the area of interest of the component to the visualization on the first tab,
        /// so user edits update the component and component changes update the visualization.
        /// </summary>
        private void BindToAoiComponent(IAoiComponent aoiComponent)
        {
            if (AlignmentComponent.InputComponents.Count > 0)
            {
                TabPage tabPage = tabControlVisualization.TabPages[0];

                ImageVisualizationsControl visualControl = tabPage.Controls
                    .OfType<ImageVisualizationsControl>()
                    .FirstOrDefault();

                if (visualControl != null)
                {
                    visualControl.CenterChanged += (_, __) =>
                    {
                        aoiComponent.Aoi.CenterLocation.Point.SetXY(visualControl.AOICenter.X,
                                visualControl.AOICenter.Y,
                                visualControl.OffsetX,
                                visualControl.OffsetY,
                                visualControl.Pix2WorkXform);
                    };

                    visualControl.SizeChanged += (_, __) =>
                    {
                        aoiComponent.Aoi.Size.SetSize(visualControl.AOIWidth, visualControl.AOIHeight, visualControl.Work2PixXform);
                    };

                    if (aoiComponent.Aoi.RotationAllowed)
                    {
                        visualControl.RotationChanged += (_, __) =>
                        {
                            aoiComponent.Aoi.AngleRz = visualControl.AOIRotation;
                        };
                    }

                    aoiComponent.Aoi.CenterLocation.Point.PointLocationChanged += (_, __) =>
                    {
                        visualControl.SetAOICenter(
                            new PointF((float)aoiComponent.Aoi.CenterLocation.Point.X, (float)aoiComponent.Aoi.CenterLocation.Point.Y),
                            false,
                            false);
                    };

                    aoiComponent.Aoi.Size.WidthChanged += (_, __) =>
                    {
                        visualControl.SetSize((float)aoiComponent.Aoi.Size.Width, (float)aoiComponent.Aoi.Size.Height);
                    };

                    aoiComponent.Aoi.Size.HeightChanged += (_, __) =>
                    {
                        visualControl.SetSize((float)aoiComponent.Aoi.Size.Width, (float)aoiComponent.Aoi.Size.Height);
                    };

                    if (aoiComponent.Aoi.RotationAllowed)
                    {
                        aoiComponent.Aoi.RotationChanged += (_, __) =>
                        {
                            visualControl.AOIRotation = (float)aoiComponent.Aoi.AngleRz;
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Loads result image onto the UI.
        /// </summary>
        private void LoadResultImage(bool fromInitalization = false)
        {
            if (imageVisualizationsControl == null)
            {
                imageVisualizationsControl = new ImageVisualizationsControl();
            }
            else if (alignmentComponent.ComponentResults == null)
            {
                imageVisualizationsControl.ClearImage();
            }

            imageVisualizationsControl.Dock = DockStyle.Fill;
            bool resetZoom = inputChanged || AlignmentComponent is ICameraSensor;
            bool successfulDisplayUpdate = false;

            if (resultsTabPage.Controls.Count == 0)
            {
                resultsTabPage.Controls.Add(imageVisualizationsControl);

                imageVisualizationsControl.ExpandVisualization += ImageVisualizationsControl_ExpandVisualization;
                imageVisualizationsControl.PropertyChanged += ImageVisualizationsControl_PropertyChanged;
            }

            if (!(AlignmentComponent is SensorComponent) && AlignmentComponent.InputComponents.Count == 0 && !alignmentComponent.ExecuteComponentOnly)
            {
                MessageBox.Show(Resources.InputIsNull);
                return;
            }

            if (alignmentComponent.ComponentResults is ProcessingComponentResults2D processingResults)
            {
                BitmapInfo bitmapInfo = processingResults.BitmapInfo;
                if (bitmapInfo != null && bitmapInfo.IsValid)
                {
                    Bitmap bitmap = bitmapInfo.GetGrayscaleBitmap();

                    imageVisualizationsControl.LoadImage(bitmap, bitmapInfo.Transform);

                    successfulDisplayUpdate = true;
                }
            }
            else if (alignmentComponent.ComponentResults is DetectorComponentResults2D detectorResults)
            {
                if (detectorResults.DrawingResults != null && detectorResults.DrawingResults.BitmapObject != null && detectorResults.DrawingResults.BitmapObject.IsValid)
                {
                    Bitmap bitmap = null;
                    bool isAoiComponent = false;
                    bool isDrawNumbersEnabled = false;
                    bool rotationEnabled = false;
                    SpatialRegion2d aoi = null;

                    if (AlignmentComponent is IAoiComponent aoiComponent)
                    {
                        isAoiComponent = true;
                        isDrawNumbersEnabled = AlignmentComponent is DetectorComponent;
                        rotationEnabled = aoiComponent.Aoi.RotationAllowed;
                        aoi = aoiComponent.Aoi;
                    }

                    ImageHelper.DrawDetectorResults(detectorResults.DrawingResults, ref bitmap);

                    imageVisualizationsControl.LoadImage(bitmap,
                        detectorResults.DrawingResults.BitmapObject.Transform,
                        isAoiComponent,
                        isDrawNumbersEnabled,
                        rotationEnabled,
                        aoi,
                        detectorResults.DrawingResults.Pass);

                    imageVisualizationsControl.Transform = detectorResults.DrawingResults.BitmapObject.Transform;

                    successfulDisplayUpdate = true;
                }
            }
            else if (alignmentComponent.ComponentResults is IDetectorCognexComponentResults pmAlignResults)
            {
                if (pmAlignResults.DetectorResults == DetectorResultEnum.Pass)
                {
                    Bitmap bitmap = pmAlignResults.GetResultsBitmap(this);
                    if (bitmap != null)
                    {
                        imageVisualizationsControl.LoadImage(bitmap, pmAlignResults.PxToMmXform);
                        successfulDisplayUpdate = true;
                    }
                }
                else
                {
                    // Search the parent results for the first successful result and display that to the user
                    foreach (var inputResult in pmAlignResults.ParentResults)
                    {
                        if (!inputResult.IsInFailureCondition && inputResult is ProcessingComponentResults2D results)
                        {
                            BitmapInfo bitmapInfo = results.BitmapInfo;
                            if (bitmapInfo != null && bitmapInfo.IsValid)
                            {
                                Bitmap bitmap = bitmapInfo.GetGrayscaleBitmap();

                                imageVisualizationsControl.LoadImage(bitmap, bitmapInfo.Transform);
                                imageVisualizationsControl.Transform = bitmapInfo.Transform;

                                successfulDisplayUpdate = true;

                                break;
                            }
                        }
                    }
                }
            }

            // Only update UI if we have a valid image
            if (successfulDisplayUpdate)
            {
                // Fit the image to the view
                if (resetZoom)
                {
                    imageVisualizationsControl.ZoomToFit();
                }

                // Force redraw
                imageVisualizationsControl.Invalidate();
            }
        }

        /// <summary>
        /// Loads training image (IPatternMatcher) onto the UI.
        /// </summary>
        private void LoadTrainingImage()
        {
            if (alignmentComponent is IPatternMatcher component)
            {
                if (trainingImageVisualizationControl == null)
                {
                    trainingImageVisualizationControl = new ImageVisualizationsControl();
                    trainingImageVisualizationControl.Dock = DockStyle.Fill;
                }

                if (!trainingTab.Controls.Contains(trainingImageVisualizationControl))
                {
                    trainingTab.Controls.Add(trainingImageVisualizationControl);
                    trainingImageVisualizationControl.ExpandVisualization += ImageVisualizationsControl_ExpandVisualization;
                    trainingImageVisualizationControl.PropertyChanged += ImageVisualizationsControl_PropertyChanged;
                }

                bool shouldClear = true;
                var displayImage = component.GetTrainingImage();

                if (displayImage != null)
                {
                    trainingImageVisualizationControl.LoadImage(displayImage.Bitmap, displayImage.Transform);
                    shouldClear = false;
                }

                if (shouldClear)
                {
                    trainingImageVisualizationControl.ClearImage();
                }
            }
        }

        /// <summary>
        /// Centralized logic to decide if a run can and should start automatically.
        /// Includes the camera readiness check for sensors.
        /// </summary>
        private async void TryAutoRunComponent(string reason)
        {
            if (AlignmentComponent is OperatorAdd || AlignmentComponent is OperatorSubtract)
            {
                if (AlignmentComponent.InputComponents.Count == 2)
                {
                    try
                    {
                        await RunComponentAsync(forceFullRun: false);
                    }
                    catch (Exception)
                    {
                    }
                }
                return;
            }

            if (AlignmentComponent is SensorComponent || AlignmentComponent.InputComponents.Count > 0)
            {
                bool isCameraTool = AlignmentComponent is ICameraSensor;
                bool isControllerReady = Singleton<DataCaptureController>.Instance.CameraInitialized;
                if (isCameraTool && !isControllerReady)
                {
                    try
                    {
                        Singleton<DataCaptureController>.Instance.Initialize();
                        isControllerReady = Singleton<DataCaptureController>.Instance.CameraInitialized;
                    }
                    catch (Exception)
                    {
                        isControllerReady = false;
                    }
                }

                if (!isCameraTool || isControllerReady)
                {
                    try
                    {
                        await RunComponentAsync(forceFullRun: false);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the property grids to reflect current component state.
        /// </summary>
        internal void RefreshPropertyGrids()
        {
            propertyGridSetup.Refresh();
            propertyGridSecondary.Refresh();
            propertyGridResults.Refresh();
        }

        /// <summary>
        /// Handles the FormClosing event.
        /// Unsubscribes from all events from the AlignmentComponent when form is visible.
        /// </summary>
        private void AlignmentComponentEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Visible)
            {
                alignmentComponent.ComponentCompleted -= new GenericDelegate<AlignmentComponent>(AlignmentComponent_ComponentCompleted);
                alignmentComponent.ComponentStarted -= new GenericDelegate<AlignmentComponent>(AlignmentComponent_ComponentStarted);
                alignmentComponent.ComponentAddGraphics -= new GenericDelegate<GraphicsPath, int, Color>(AlignmentComponent_ComponentAddGraphics);
                alignmentComponent.ComponentClearGraphics -= new GenericDelegate(AlignmentComponent_ComponentClearGraphics);

                if (alignmentComponent is IPatternMatcher patternMatcher)
                {
                    patternMatcher.TrainingImageUpdated -= PatternMatcher_TrainingImageUpdated;
                }

                imageVisualizationsControl?.ClearImage();
                imageVisualizationsControl?.Dispose();
            }
        }

        /// <summary>
        /// Event handler for the ExpandVisualization event of ImageVisualizationsControl.
        /// </summary>
        private void ImageVisualizationsControl_ExpandVisualization(bool t)
        {
            if (t)
            {
                fourWaySplitter1.MakeVisualizationPanelExpand();
            }
            else
            {
                fourWaySplitter1.MakePanelsEqualSize();
            }
        }

        /// <summary>
        /// Handles form Load event and sets up the UI.
        /// </summary>
        private void AlignmentComponentEditorForm_Load(object sender, EventArgs e)
        {
            UpdateAlignmentObject();

            if (pendingVisualizationInitialization)
            {
                InitializeVisualization();
                pendingVisualizationInitialization = false;
            }

            TryAutoRunComponent("FormLoad");

            tabControlVisualization.SelectedIndex = tabControlVisualization.TabPages.Count - 1;
        }

        /// <summary>
        /// Executes the component.
        /// </summary>
        private async void buttonExecuteCompleteProcess_Click(object sender, EventArgs e)
        {
            if (alignmentComponent is ICameraSensor && !Singleton<DataCaptureController>.Instance.IsCameraConnected())
            {
                MessageBox.Show(Resources.CameraIsNotInitialized);
                return;
            }

            if (!alignmentComponent.AreRequiredTransformsReady())
            {
                MessageBox.Show(Resources.TransformNotReady, Resources.TransformNotReadyTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (Singleton<DataCaptureController>.Instance.IsLive)
            {
                Singleton<DataCaptureController>.Instance.Stop();
            }

            try
            {
                await RunComponentAsync(forceFullRun: true);
            }
            catch (Exception)
            {
            }

            tabControlVisualization.SelectedIndex = tabControlVisualization.TabPages.Count - 1;
        }

        /// <summary>
        /// Saves the visualization image.
        /// </summary>
        private void buttonSaveVisualization_Click(object sender, EventArgs e)
        {
            imageVisualizationsControl.SaveImage();
        }

        private void propertyGridSetup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Intercept tool selection so we can transition to the requested routine immediately.
            if (e.ChangedItem.Label == Resources.ComponentToolDisplayName)
            {
                var newTool = (AlignmentComponentTools)e.ChangedItem.Value;
                var oldTool = (AlignmentComponentTools)e.OldValue;

                if (newTool != oldTool)
                {
                    // Block Cognex tools when no valid license is attached, snapping back
                    // to the previous tool so the property grid stays consistent.
                    if (AlignmentComponentToolsHelper.IsCognexTool(newTool) && !CognexLicenseHelper.ShowMessageBoxIfNotLicensed())
                    {
                        ((AlignmentComponent)((BasePropertiesWrapper)propertyGridSetup.SelectedObject).WrappedObject).Tool = oldTool;
                        return;
                    }

                    // Fire the replacement synchronously so the new component is fully wired
                    // before any downstream run triggers from the property-grid change.
                    ReplaceAlignmentComponent(newTool);
                }
            }
            else if (e.ChangedItem.Label == Resources.ComponentOperatorCategoryDisplayName)
            {
                var newToolCategory = (OperatorCategories)e.ChangedItem.Value;
                var oldToolCategory = (OperatorCategories)e.OldValue;

                if (newToolCategory != oldToolCategory)
                {
                    var tool = HelperMethods.GetSimilarComponentToolsForOperatorCategory(newToolCategory)[0];
                    ReplaceAlignmentComponent(tool);
                }
            }
            else if (e.ChangedItem.Label == Resources.ComponentNameDisplayName)
            {
                this.Text = alignmentComponent.Name;
            }
        }

        /// <summary>
        /// Handles property value changes in the Secondary Settings property grid.
        /// Tracks input changes, executes component, and refreshes the grid.
        /// </summary>
        /// <remarks>
        /// Input changes referenced in the property grid are checked and passed along since
        /// this is how we can recognize when the input has changed vs if some other property
        /// has changed.
        /// </remarks>
        private async void PropertyGridSecondary_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.Label == Resources.Input ||
                e.ChangedItem.Label == Resources.Input1 ||
                e.ChangedItem.Label == Resources.Input2)
            {
                inputChanged = true;
            }
            else
            {
                inputChanged = false;
            }

            try
            {
                await RunComponentAsync(forceFullRun: false);
            }
            catch (Exception)
            {
            }
            
            propertyGridSecondary.Refresh();

            if (alignmentComponent is SensorComponent sensor)
            {
                WarnIfComponentExceedsCanvas(sensor);
            }
        }

        /// <summary>
        /// Queues component processing so the forms thread is never swamped.
        /// </summary>
        private async Task RunComponentAsync(bool forceFullRun)
        {
            if (!alignmentComponent.AreRequiredTransformsReady())
            {
                return;
            }

            if (_isExecuting)
            {
                _hasPendingRun = true;
                _pendingForceFullRun |= forceFullRun;
                alignmentComponent?.CancelExecution();
                return;
            }

            _isExecuting = true;
            buttonExecuteCompleteProcess.Enabled = false;

            try
            {
                do
                {
                    _hasPendingRun = false;
                    await ExecuteSinglePassAsync(forceFullRun);

                    if (_hasPendingRun)
                    {
                        forceFullRun = _pendingForceFullRun;
                        _pendingForceFullRun = false;
                    }
                }
                while (_hasPendingRun);
            }
            finally
            {
                _isExecuting = false;
                buttonExecuteCompleteProcess.Enabled = true;
            }
        }

        /// <summary>
        /// Single pass that checks the camera state, resets the component execution and runs it through its parent.
        /// </summary>
        private async Task ExecuteSinglePassAsync(bool forceFullRun)
        {
            if (alignmentComponent is ICameraSensor && !Singleton<DataCaptureController>.Instance.IsCameraConnected())
            {
                MessageBox.Show(Resources.CameraIsNotInitialized);
                return;
            }

            bool runFullAggregate = forceFullRun || inputChanged || alignmentComponent.Parent.OverrideWithMasterImages;
            alignmentComponent.ExecuteComponentOnly = !runFullAggregate;

            try
            {
                if (alignmentComponent.ExecuteComponentOnly)
                {
                    alignmentComponent.ResetComponentPrimaryExecution(true);
                }
                else
                {
                    alignmentComponent.RecursiveResetComponentPrimaryExecution(true);
                }

                await alignmentComponent.Parent.ExecuteComponentPrimaryAsync(alignmentComponent);
            }
            finally
            {
                alignmentComponent.ExecuteComponentOnly = false;
            }
        }

        /// <summary>
        /// Replaces the current AlignmentComponent with a new instance while preserving Name/Parent.
        /// Detaches old events/refers, constructs new instance via Factory, and refreshes UI.
        /// </summary>
        private void ReplaceAlignmentComponent(AlignmentComponentTools newToolType)
        {
            // Unsubscribe from the old component events before we replace it.
            alignmentComponent.ComponentCompleted -= new GenericDelegate<AlignmentComponent>(AlignmentComponent_ComponentCompleted);
            alignmentComponent.ComponentStarted -= new GenericDelegate<AlignmentComponent>(AlignmentComponent_ComponentStarted);
            alignmentComponent.ComponentAddGraphics -= new GenericDelegate<GraphicsPath, int, Color>(AlignmentComponent_ComponentAddGraphics);
            alignmentComponent.ComponentClearGraphics -= new GenericDelegate(AlignmentComponent_ComponentClearGraphics);

            if (alignmentComponent is IPatternMatcher patternMatcher)
            {
                patternMatcher.TrainingImageUpdated -= PatternMatcher_TrainingImageUpdated;
            }

            // Preserve name/parent/job availability before the old component is removed.
            AlignmentComponent oldComponent = alignmentComponent;
            AlignmentObject parent = alignmentComponent.Parent;
            bool availableInJob = oldComponent.AvailableInJob;

            if (availableInJob)
            {
                AvailableToJobCollection.RemoveComponent(parent.ParentJobGuid, oldComponent);
            }

            // Create and wire the new component into the aggregate.
            alignmentComponent = (AlignmentComponent)Factory.Construct(newToolType, oldComponent.Name);
            alignmentComponent.Parent = parent;
            alignmentComponent.AvailableInJob = availableInJob;

            // Replace the old aggregate entry with the replacement component.
            parent.ReplaceComponent(oldComponent, alignmentComponent);

            if (availableInJob)
            {
                parent.UpdateComponentAvailableToJob(alignmentComponent);
            }

            // Clear any validation history tied to the old component instance.
            lastValidatedPoints = null;
            lastWarnedCaptureDimensions = null;

            oldComponent.DeleteComponent();
            oldComponent.Dispose();

            // Reset the UI so the new component starts from a clean state.
            ClearTabs();

            UpdateAlignmentObject();
            InitializeVisualization();

            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() =>
                    {
                        TryAutoRunComponent("ReplaceAlignmentComponent");
                        tabControlVisualization.SelectedIndex = tabControlVisualization.TabPages.Count - 1;
                    }));
            }
            else
            {
                TryAutoRunComponent("ReplaceAlignmentComponent");
            }
        }

        /// <summary>
        /// Warns about sensor placement, detaches the parent editor and closes the form.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (alignmentComponent is SensorComponent sensor)
            {
                WarnIfComponentExceedsCanvas(sensor);
            }

            ParentForm = null;
            Close();
        }

        /// <summary>
        /// Warns the operator when the loaded sensor's capture points fall outside the configured canvas bounds.
        /// </summary>
        private void WarnIfComponentExceedsCanvas(SensorComponent sensor)
        {
            // Cameras whose capture dimensions exceed the canvas are warned about their capture area.
            if (sensor is SensorCamera multiCamera && CaptureAreaExceedsCanvas(multiCamera))
            {
                WarnIfCaptureAreaExceedsCanvas(multiCamera);
                return;
            }

            // All other cases get a world-coordinate bounds check.
            WarnIfSensorOutOfBounds(sensor);
        }

        private static bool CaptureAreaExceedsCanvas(SensorCamera multiCamera)
        {
            if (multiCamera == null) return false;

            var canvas = Singleton<DataInterface.DataInterface>.Instance?.Configuration?.ScannerProperties?.CanvasBounds;
            if (canvas == null) return false;

            return CanvasBounds3d.ExceedsSpan(multiCamera.Width, canvas.XSpan)
                || CanvasBounds3d.ExceedsSpan(multiCamera.Height, canvas.YSpan);
        }

        private void WarnIfSensorOutOfBounds(SensorComponent sensor)
        {
            if (sensor == null) { return; }

            CanvasBounds3d bounds = Singleton<DataInterface.DataInterface>.Instance?.Configuration?.ScannerProperties?.CanvasBounds;
            if (bounds == null)
            {
                lastValidatedPoints = null;
                return;
            }

            CanvasBoundsCheckRequest request = sensor.BuildBoundsCheckRequest();
            IReadOnlyList<Point3d> currentPoints = request.Points;

            if (PointsEqual(lastValidatedPoints, currentPoints))
            {
                return;
            }

            if (!bounds.ContainsAll(currentPoints, request.IncludeZ))
            {
                MessageBox.Show(this,
                    Resources.SensorLocationOutOfBounds,
                    Resources.SensorLocationOutOfBoundsTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            lastValidatedPoints = currentPoints;
        }

        private void WarnIfCaptureAreaExceedsCanvas(SensorCamera multiCamera)
        {
            if (multiCamera == null) { return; }

            CanvasBounds3d bounds = Singleton<DataInterface.DataInterface>.Instance?.Configuration?.ScannerProperties?.CanvasBounds;
            if (bounds == null)
            {
                lastWarnedCaptureDimensions = null;
                return;
            }

            (double Width, double Height) currentSize = (multiCamera.Width, multiCamera.Height);
            if (lastWarnedCaptureDimensions.HasValue && lastWarnedCaptureDimensions.Value.Width == currentSize.Width && lastWarnedCaptureDimensions.Value.Height == currentSize.Height)
            {
                return;
            }

            bool exceeds =
                CanvasBounds3d.ExceedsSpan(multiCamera.Width, bounds.XSpan)
                || CanvasBounds3d.ExceedsSpan(multiCamera.Height, bounds.YSpan);

            if (exceeds)
            {
                MessageBox.Show(this,
                    Resources.CaptureDimensionExceedsCanvasBounds,
                    Resources.CaptureDimensionExceedsCanvasBoundsTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            lastWarnedCaptureDimensions = currentSize;
        }

        private static bool PointsEqual(IReadOnlyList<Point3d> previous, IReadOnlyList<Point3d> current)
        {
            if (previous == null) { return false; }
            if (current == null) { return previous.Count == 0; }
            if (ReferenceEquals(previous, current)) { return true; }
            if (previous.Count != current.Count) { return false; }

            for (int i = 0; i < previous.Count; i++)
            {
                Point3d lhs = previous[i];
                Point3d rhs = current[i];

                if (lhs == null || rhs == null)
                {
                    if (!ReferenceEquals(lhs, rhs)) { return false; }
                    continue;
                }

                if (lhs.X != rhs.X || lhs.Y != rhs.Y || lhs.Z != rhs.Z) { return false; }
            }

            return true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                imageVisualizationsControl?.SetExpanded(false);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
