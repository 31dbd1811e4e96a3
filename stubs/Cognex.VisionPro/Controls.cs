/*
 * Stand-in for the VisionPro edit controls (Cognex.VisionPro and the .PMAlign/.Caliper/.Blob
 * .Controls namespaces): a tool edit control shows its tool (Subject) in a property grid where its
 * settings are edited; the named child controls the suite looks up are there. Written from what the
 * suite calls.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Cognex.VisionPro.Implementation;

namespace Cognex.VisionPro
{
    /// <summary>Base of the tool edit controls: the tool's settings in a property grid.</summary>
    public abstract class CogToolEditControlBaseV2 : UserControl, ISupportInitialize
    {
        protected readonly PropertyGrid Grid = new PropertyGrid { Name = "propertyGrid", Dock = DockStyle.Fill };

        static CogToolEditControlBaseV2()
        {
            // Run parameters, shapes and patterns open up in the grid.
            TypeDescriptor.AddAttributes(typeof(CogObjectBase), new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
        }

        protected CogToolEditControlBaseV2()
        {
            Controls.Add(Grid);
            // An edit re-runs the tool unless runs are suspended.
            Grid.PropertyValueChanged += (s, e) => { if (!SuspendElectricRuns) (Grid.SelectedObject as CogToolBase)?.Run(); };
        }

        public bool SuspendElectricRuns { get; set; } = true;

        /// <summary>Whether the control makes a tool of its own when none is given by EndInit.</summary>
        public bool AutoCreateTool { get; set; } = true;

        public void BeginInit() { }

        public void EndInit()
        {
            if (AutoCreateTool && Grid.SelectedObject == null)
                CreateTool();
        }

        protected abstract void CreateTool();
    }

    /// <summary>A tool edit control for tools of type <typeparamref name="TTool"/>.</summary>
    public abstract class CogToolEditV2<TTool> : CogToolEditControlBaseV2 where TTool : CogToolBase, new()
    {
        private TTool _subject;

        public TTool Subject
        {
            get => _subject;
            set { _subject = value; Grid.SelectedObject = value; OnSubjectChanged(); }
        }

        protected virtual void OnSubjectChanged() { }

        protected override void CreateTool() => Subject = new TTool();
    }

    /// <summary>A number box (child "txtValue") with spinners stepping it by one.</summary>
    public class CogNumericUpDown : UserControl
    {
        private readonly TextBox _txtValue = new TextBox { Name = "txtValue", Dock = DockStyle.Fill };
        private readonly VScrollBar _spinners = new VScrollBar { Dock = DockStyle.Right, Width = 16, Minimum = -1, Maximum = 1, LargeChange = 1 };
        private double _value;

        public CogNumericUpDown()
        {
            Height = _txtValue.Height;
            Controls.Add(_txtValue);
            Controls.Add(_spinners);
            _txtValue.Validated += (s, e) => Value = double.TryParse(_txtValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var v) ? v : _value;
            _spinners.Scroll += (s, e) => { if (!ReadOnly && e.NewValue != 0) Value -= e.NewValue; _spinners.Value = 0; };
        }

        public double Value
        {
            get => _value;
            set { _value = value; _txtValue.Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        public bool ReadOnly
        {
            get => _txtValue.ReadOnly;
            set => _txtValue.ReadOnly = value;
        }

        public bool HideSpinnersAlways
        {
            get => !_spinners.Visible;
            set => _spinners.Visible = !value;
        }
    }

    /// <summary>The unit label of an angle box: a click switches it between "deg" and "rad".</summary>
    public class CogDegRadButton : Button
    {
        public CogDegRadButton() => Text = "deg";

        protected override void OnClick(EventArgs e)
        {
            Text = Text == "deg" ? "rad" : "deg";
            base.OnClick(e);
        }
    }

    /// <summary>Edits an elliptical arc (Subject) in a property grid.</summary>
    public class CogEllipticalArcEditV2 : UserControl
    {
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, HelpVisible = false, ToolbarVisible = false };

        public CogEllipticalArcEditV2() => Controls.Add(_grid);

        public CogEllipticalArc Subject
        {
            get => (CogEllipticalArc)_grid.SelectedObject;
            set => _grid.SelectedObject = value;
        }
    }
}

namespace Cognex.VisionPro.PMAlign.Controls
{
    /// <summary>Edits a pattern-match tool; the accept threshold stands beside the grid.</summary>
    public class CogPMAlignEditV2 : CogToolEditV2<CogPMAlignTool>
    {
        private readonly CogNumericUpDown _numAcceptThreshold = new CogNumericUpDown { Name = "numAcceptThreshold" };

        public CogPMAlignEditV2()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            panel.Controls.Add(new Label { Name = "lblLeftAcceptThreshold", Text = "Accept Threshold:", AutoSize = true });
            panel.Controls.Add(_numAcceptThreshold);
            Controls.Add(panel);
        }

        protected override void OnSubjectChanged()
        {
            if (Subject != null)
                _numAcceptThreshold.Value = Subject.RunParams.AcceptThreshold;
        }
    }
}

namespace Cognex.VisionPro.Caliper.Controls
{
    public class CogCaliperEditV2 : CogToolEditV2<CogCaliperTool> { }

    public class CogFindLineEditV2 : CogToolEditV2<CogFindLineTool> { }

    public class CogFindCircleEditV2 : CogToolEditV2<CogFindCircleTool> { }

    /// <summary>Edits a find-ellipse tool; the expected arc and its orientation stand beside the grid.</summary>
    public class CogFindEllipseEditV2 : CogToolEditV2<CogFindEllipseTool>
    {
        private readonly CogEllipticalArcEditV2 _arcEdit = new CogEllipticalArcEditV2 { Name = "ctrlExpectedEllipticalArc", Height = 150 };

        public CogFindEllipseEditV2()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            panel.Controls.Add(new Label { Text = "Expected Orientation:", AutoSize = true });
            panel.Controls.Add(new CogNumericUpDown { Name = "numExpectedOrientation" });
            panel.Controls.Add(new CogDegRadButton { Name = "btnDegree" });
            panel.Controls.Add(_arcEdit);
            Controls.Add(panel);
        }

        protected override void OnSubjectChanged() => _arcEdit.Subject = Subject?.RunParams.ExpectedEllipticalArc;
    }
}

namespace Cognex.VisionPro.Blob.Controls
{
    public class CogBlobEditV2 : CogToolEditV2<CogBlobTool> { }
}
