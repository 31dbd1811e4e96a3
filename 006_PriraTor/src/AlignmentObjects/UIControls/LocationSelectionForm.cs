/*
 * Runs a non-modal picker in which a location's X and Y, and for camera sensors the capture width
 * and height, are typed in or delivered by a selection host's click callback. On load it stores
 * the original values, starts selection on the host, hides the object editor, makes the component
 * editor transparent and disables parts of the main window while sparing the viewport. Every text
 * change reruns ValidateAndApplyInputs, which writes valid values straight into the shared point
 * and sensor and shows an error or warning row. On close, unaccepted edits are rolled back, the
 * host's selection ends and hidden forms and disabled controls are restored.
 */
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.AlignmentObjects.HelperClasses.Location;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon.Events;
using PriraTor.EVRARIACommon.Localization;
using PriraTor.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UIControls
{
    using Point = System.Drawing.Point;

    public partial class LocationSelectionForm : Form
    {
        /// <summary>
        /// Null when no selection host was found; every call on it is null-conditional.
        /// </summary>
        private readonly ILocationSelectionHost _host = null;

        private AlignmentObjectEditor _aoEditor;

        private AlignmentComponentEditorForm _acEditor;

        private SensorCamera _cameraSensor;

        private SensorComponent _sensorComponent;

        /// <summary>
        /// Main window whose active MDI child is the host; found on load, used to re-enable its
        /// controls on close, then cleared.
        /// </summary>
        private Form _hostForm;

        // Status display controls (dynamically created)
        private PictureBox _statusIcon;
        private Label _statusLabel;

        // Original values for cancel
        private float _originalX;
        /// <summary>
        /// Captured on load before any validation writes through; RestoreOriginalValues copies them
        /// back.
        /// </summary>
        private float _originalY;
        private double _originalWidth;
        private double _originalHeight;
        /// <summary>
        /// Set only by the accept button after a passing validation; closing by cancel, Escape or
        /// the window frame leaves it false and triggers the rollback.
        /// </summary>
        private bool _accepted;

        /// <summary>
        /// Win32 EnableWindow switches a whole window's input on or off, apart from the WinForms
        /// Enabled state of its controls.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        /// <summary>
        /// Static, so listeners need no form instance; fired with true at the end of setup on load
        /// and with false on close.
        /// </summary>
        public static event GenericDelegate<bool> LocationSelectionDisplayed;

        // Constructor
        public LocationSelectionForm(Point3d location, ILocationSelectionHost host, AlignmentComponentEditorForm acEditor)
        {
            ResourceLib.RegisterLocalizableForm(this);
            InitializeComponent();
            ResourceLib.UpdateCulture(EVRARIACommon.Localization.AppCulture.UICulture, this);
            // LocationPoint holds the caller's Point3d itself, so the X and Y writes below reach
            // the caller.
            LocationPoint = location;
            _host = host;
            _acEditor = acEditor;
            // This parent editor is hidden during selection and shown again by ReloadHiddenForms.
            _aoEditor = acEditor.ParentForm;
        }

        internal Point3d LocationPoint { get; set; }

        public static bool IsOpen { get; private set; }

        private void LocationSelectorForm_Load(object sender, EventArgs e)
        {
            IsOpen = true;

            // Add status row UI below the buttons (grows the form by 26px).
            BuildStatusRow();

            // Escape clicks cancel and Enter clicks accept, so both go through the same close
            // paths as the buttons.
            AcceptButton = aceptButton;
            CancelButton = cancelButton;

            // Store original values for cancel functionality
            _originalX = LocationPoint.X;
            _originalY = LocationPoint.Y;

            // Store sensor component reference for bounds validation
            _sensorComponent = _acEditor?.AlignmentComponent as SensorComponent;

            // X and Y handlers are attached only at the end of load, so these assignments don't
            // validate yet.
            xTextbox.Text = LocationPoint.X.ToString();
            yTextBox.Text = LocationPoint.Y.ToString();

            if (_acEditor?.AlignmentComponent as SensorCamera is { } cameraSensor)
            {
                _cameraSensor = cameraSensor;
                _originalWidth = cameraSensor.Width;
                _originalHeight = cameraSensor.Height;

                // These assignments fire OnDimensionChanged through the designer wiring, so
                // validation already runs here; that is why the status row, _cameraSensor and the
                // original size must be set first.
                widthTextBox.Text = cameraSensor.Width.ToString("F2");
                heightTextBox.Text = cameraSensor.Height.ToString("F2");

                // Show width/height fields for camera sensors
                widthLabel.Visible = true;
                widthTextBox.Visible = true;
                heightLabel.Visible = true;
                heightTextBox.Visible = true;

                // The host receives the click callback and, for cameras, the capture size as
                // floats.
                _host?.BeginLocationSelection(OnLocationSelected, (float)cameraSensor.Width, (float)cameraSensor.Height);
            }
            else
            {
                // Hide width/height fields for non-camera sensors
                widthLabel.Visible = false;
                widthTextBox.Visible = false;
                heightLabel.Visible = false;
                heightTextBox.Visible = false;

                _host?.BeginLocationSelection(OnLocationSelected);
            }

            // Programmatically move forms. AO editor is hidden.
            _aoEditor?.Hide();

            if (_acEditor != null)
            {
                // Hide behind the selection form instead of Hide() — the form
                // still receives mouse-over for viewport ghost movement
                _acEditor.Opacity = 0;

                // Disable the main form except the MDI container. Enable main form for mouse over.
                _hostForm = Application.OpenForms
                    .OfType<Form>()
                    .Where(f => f.ActiveMdiChild == _host)
                    .FirstOrDefault();

                if (_hostForm != null)
                {
                    // Input to the main window is turned back on at window level so the viewport
                    // gets the mouse, then the call below disables its child forms and tool strips
                    // selectively.
                    EnableWindow(_hostForm.Handle, true);
                    SetMainFormControlsEnabled(_hostForm, _host as Form, false);
                }
            }

            EventHelper.SyncFire(LocationSelectionDisplayed, true);

            // Subscribe to textbox changes to trigger re-validation.
            xTextbox.TextChanged += OnDimensionChanged;
            yTextBox.TextChanged += OnDimensionChanged;

            // One pass with all inputs wired, so the status row reflects the starting values.
            ValidateAndApplyInputs();
        }

        private void LocationSelectonForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            IsOpen = false;

            // Restore original values if form was not accepted
            if (!_accepted)
            {
                RestoreOriginalValues();
            }

            EventHelper.SyncFire(LocationSelectionDisplayed, false);

            // Selection on the host ends before controls come back and the editors reappear.
            _host?.EndLocationSelection();

            // Enable main form controls.
            if (_hostForm != null && !_hostForm.IsDisposed)
            {
                SetMainFormControlsEnabled(_hostForm, _host as Form, true);
            }
            _hostForm = null;

            ReloadHiddenForms();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void acceptButton_Click(object sender, EventArgs e)
        {
            // An input error keeps the form open; a canvas warning still returns true, so
            // accepting with a warning is allowed.
            if (!ValidateAndApplyInputs())
            {
                return;
            }

            _accepted = true;

            Close();
        }

        private void BuildStatusRow()
        {
            // Push buttons down 26px
            aceptButton.Top += 26;
            cancelButton.Top += 26;
            // Example: a 300×100 client area becomes 300×126, and the label below is 254 wide, 34
            // px left offset plus a 12 px right margin.
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + 26);

            _statusIcon = new PictureBox
            {
                Name = "statusIcon",
                Location = new Point(12, 72),
                Size = new Size(16, 16),
                SizeMode = PictureBoxSizeMode.StretchImage,
                TabStop = false,
                Visible = false
            };

            _statusLabel = new Label
            {
                Name = "statusLabel",
                AutoSize = false,
                Location = new Point(34, 72),
                Size = new Size(ClientSize.Width - 46, 32),
                TextAlign = ContentAlignment.TopLeft,
                Visible = false
            };

            Controls.Add(_statusIcon);
            Controls.Add(_statusLabel);
        }

        // Validates the inputs in order: numbers, positive capture size, sensor minimum, capture size vs. canvas,
        // sensor location vs. canvas. Errors return false; canvas warnings still return true.
        private bool ValidateAndApplyInputs()
        {
            // float.TryParse and the ToString calls that fill the boxes both use the current
            // culture, so filled values parse back.
            bool xParsed = float.TryParse(xTextbox.Text, out float x);
            bool yParsed = float.TryParse(yTextBox.Text, out float y);

            // Parse width/height only if camera sensor.
            bool isCameraSensor = _cameraSensor != null;
            // Non-camera sensors keep width and height at 0 with parse flags true, so only X and Y
            // can fail.
            float width = 0;
            float height = 0;
            bool widthParsed = true;
            bool heightParsed = true;

            if (isCameraSensor)
            {
                widthParsed = float.TryParse(widthTextBox.Text, out width);
                heightParsed = float.TryParse(heightTextBox.Text, out height);
            }

            // InvalidInput
            if (!xParsed || !yParsed || !widthParsed || !heightParsed)
            {
                SetStatus(true, Resources.EnterValidFloatingPointNumber);
                return false;
            }

            // NegativeInput
            if (isCameraSensor)
            {
                if (width <= 0 || height <= 0)
                {
                    SetStatus(true, Resources.CaptureDimensionMustBePositive);
                    return false;
                }
            }

            // Validate minimum capture dimensions
            if (isCameraSensor)
            {
                if (width < _cameraSensor.MinimumCaptureWidthMm ||
                    height < _cameraSensor.MinimumCaptureHeightMm)
                {
                    // Example: width 2 with minimums 5 and 3 fails here and the message shows 3,
                    // the smaller minimum; a width of 0 has already failed the positive check.
                    double min = Math.Min(_cameraSensor.MinimumCaptureWidthMm, _cameraSensor.MinimumCaptureHeightMm);
                    SetStatus(true, string.Format(Resources.CaptureDimensionBelowMinimum, min));
                    return false;
                }
            }

            // Apply values
            LocationPoint.X = x;
            LocationPoint.Y = y;

            // Reaching here means every error check passed and X and Y are written; the camera
            // size goes to the sensor and to the host's preview the same way, while the canvas
            // checks below only warn.
            if (isCameraSensor)
            {
                _cameraSensor.Width = width;
                _cameraSensor.Height = height;
                _host?.UpdateLocationSelectionDimensions(width, height);
            }

            // Pre-fetch canvas bounds for checks.
            CanvasBounds3d bounds = Singleton<DataInterface.DataInterface>.Instance?.Configuration?.ScannerProperties?.CanvasBounds;

            // Check Capture dimension vs. Canvas.
            if (isCameraSensor &&
                bounds != null &&
                (CanvasBounds3d.ExceedsSpan(width, bounds.XSpan) ||
                 CanvasBounds3d.ExceedsSpan(height, bounds.YSpan)))
            {
                // Returns before the location check, so at most one warning shows at a time and
                // accept stays enabled.
                SetStatus(false, Resources.CaptureDimensionExceedsCanvasBounds);
                return true;
            }

            // Check sensor location vs. Canvas.
            if (bounds != null && _sensorComponent != null)
            {
                // The sensor supplies the points to test; all must lie inside the canvas, with Z
                // tested only when the request asks for it.
                CanvasBoundsCheckRequest request = _sensorComponent.BuildBoundsCheckRequest();
                bool inBounds = bounds.ContainsAll(request.Points, request.IncludeZ);
                if (!inBounds)
                {
                    SetStatus(false, Resources.SensorLocationOutOfBounds);
                    return true;
                }
            }

            // Reached only with no error and no warning, which re-enables accept after an earlier
            // error.
            ClearStatus();

            return true;
        }

        private void SetStatus(bool error, string message)
        {
            // ToBitmap makes a new bitmap on each call, so the previous one is disposed after the
            // swap.
            Image oldImage = _statusIcon.Image;
            _statusIcon.Image = (error ? SystemIcons.Error : SystemIcons.Warning).ToBitmap();
            oldImage?.Dispose();
            _statusIcon.Visible = true;
            _statusLabel.Text = message;
            _statusLabel.Visible = true;

            // Disable accept on error; keep on warning (accept-with-warning semantics).
            aceptButton.Enabled = !error;
        }

        private void ClearStatus()
        {
            _statusIcon.Visible = false;
            _statusLabel.Visible = false;
            _statusLabel.Text = string.Empty;
            aceptButton.Enabled = true;
        }

        private void RestoreOriginalValues()
        {
            LocationPoint.X = _originalX;
            LocationPoint.Y = _originalY;

            if (_cameraSensor != null)
            {
                _cameraSensor.Width = _originalWidth;
                _cameraSensor.Height = _originalHeight;
            }
        }

        /// <summary>
        /// Writing the texts fires the TextChanged handlers, so each click is validated like typed
        /// input: first with the new X and the old Y, then with both.
        /// </summary>
        private void OnLocationSelected(double x, double y)
        {
            xTextbox.Text = x.ToString("F4");
            yTextBox.Text = y.ToString("F4");
        }

        private void OnDimensionChanged(object sender, EventArgs e)
        {
            ValidateAndApplyInputs();
        }

        /// <summary>
        /// The object editor comes back but stays disabled at window level while the component
        /// editor exists, so input goes to the component editor, which turns opaque and refreshes
        /// its grids to show the applied values.
        /// </summary>
        private void ReloadHiddenForms()
        {
            // AOEditor is visible again.
            if (_aoEditor is { IsDisposed: false })
            {
                _aoEditor.Show();
                _aoEditor.BringToFront();

                if (_acEditor is { IsDisposed: false })
                {
                    EnableWindow(_aoEditor.Handle, false);
                }
            }

            // ACEditor is visible again.
            if (_acEditor is not { IsDisposed: false })
            {
                return;
            }

            _acEditor.Opacity = 1;
            _acEditor.BringToFront();
            _acEditor.RefreshPropertyGrids();
        }

        /// <summary>
        /// First toggles the main window's own tree, then, inside the job window, everything except
        /// the viewport control named "viewportLayout1" and the containers leading down to it.
        /// </summary>
        private static void SetMainFormControlsEnabled(Form hostForm, Form jobWindow, bool enabled)
        {
            if (hostForm == null)
            {
                return;
            }

            SetControlsEnabledRecursive(hostForm, jobWindow, enabled);

            // JobWindow isn't a child of MainWindow. Toggle all controls in the JobWindow, but leave the
            // viewport layout untouched so that it remains interactive.
            if (jobWindow == null || jobWindow.IsDisposed)
            {
                return;
            }

            Control canvas = jobWindow.Controls.Find("viewportLayout1", true).FirstOrDefault();
            if (canvas == null)
            {
                return;
            }

            // Example: with jobWindow > split > panel2 > viewportLayout1 the set holds split and
            // panel2, so the other children of split and of panel2 are toggled while the canvas
            // keeps its state.
            HashSet<Control> ancestors = new();
            for (Control p = canvas.Parent; p != null && p != jobWindow; p = p.Parent)
            {
                ancestors.Add(p);
            }

            ToggleJobWindowDescendants(jobWindow, canvas, ancestors, enabled);
        }

        // For every child of a node in the ancestor chain, either recurse (if the child is in the
        // chain) or set it to the requested enabled state (plus everything it contains).
        // The canvas itself is left untouched so it stays interactive.
        private static void ToggleJobWindowDescendants(Control parent, Control canvas, HashSet<Control> ancestors, bool enabled)
        {
            foreach (Control child in parent.Controls)
            {
                if (child == canvas)
                {
                    continue;
                }

                if (ancestors.Contains(child))
                {
                    ToggleJobWindowDescendants(child, canvas, ancestors, enabled);
                    continue;
                }

                // A disabled container also blocks its children, so deeper recursion isn't needed
                // here.
                child.Enabled = enabled;
            }
        }

        /// <summary>
        /// Only child forms other than the job window and menu or tool strips change state; status
        /// strips are skipped and every other control is just descended into.
        /// </summary>
        private static void SetControlsEnabledRecursive(Control parent, Form jobWindow, bool enabled)
        {
            if (parent == null)
            {
                return;
            }

            foreach (Control control in parent.Controls)
            {
                if (control is StatusStrip)
                {
                    // Status bar must stay enabled for action center messages.
                    continue;
                }

                if (control is Form childForm)
                {
                    // Enable form that contains AOEditor and ACEditor.
                    // Skip JobWindow (disposed on close).
                    if (childForm != jobWindow && !childForm.IsDisposed)
                    {
                        childForm.Enabled = enabled;
                    }

                    continue;
                }

                // Don't recurse into toolbars to avoid removing hover effects.
                if (control is MenuStrip ||
                    (control is ToolStrip && control is not System.Windows.Forms.ContextMenuStrip))
                {
                    control.Enabled = enabled;
                    continue;
                }

                SetControlsEnabledRecursive(control, jobWindow, enabled);
            }
        }
    }
}
