using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.UIControls.Inputs;
using PriraTor.AlignmentObjects.UITypeEditors;
using Xunit;

namespace Tests.PriraTorTests
{
    public class AlignmentEditorsTests
    {
        /// <summary>
        /// The property grid's side of an edit: the context and the editor service, which picks an item
        /// of a drop-down list and answers a dialog with a set result
        /// </summary>
        class Grid : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public int Pick = -1;
            public DialogResult Answer = DialogResult.Cancel;
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public object GetService(Type t) => t == typeof(IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { if (Pick >= 0) ((ListBox)control).SelectedIndex = Pick; }
            public DialogResult ShowDialog(Form form) => Answer;
        }

        class Holder
        {
            public int Transform { get; set; }
            [ReadOnly(true)] public int Fixed { get; set; }
        }

        [Fact]
        public void TransformsEditorDropsDownTheConfiguredTransforms()
        {
            var holder = new Holder();
            var props = TypeDescriptor.GetProperties(holder);
            var editor = new TransformsEditor();
            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(new Grid { Instance = holder, PropertyDescriptor = props["Transform"] }));
            Assert.Equal(UITypeEditorEditStyle.None, editor.GetEditStyle(new Grid { Instance = holder, PropertyDescriptor = props["Fixed"] }));

            DataInterface.Instance.Initialize(new AOConfiguration { Transforms = new[] { new BindableTransform { Name = "A" }, new BindableTransform { Name = "B" } } });
            Assert.Equal(1, editor.EditValue(null, new Grid { Pick = 1 }, 0));
            // nothing picked and an index outside the table: the value stays
            Assert.Equal(7, editor.EditValue(null, new Grid(), 7));
        }

        // an object whose results go to no transform (a negative index) opens with an empty results row
        [Fact]
        public void TheEditorOpensAnObjectWithoutADestinationTransform()
        {
            DataInterface.Instance.Initialize(new AOConfiguration { Transforms = new[] { new BindableTransform { Name = "A" } } });
            using (var ao = new AlignmentObject("Unplaced") { DestinationTransform = -1 })
            using (var editor = new PriraTor.AlignmentObjects.UIControls.AlignmentObjectEditor(ao))
            {
                editor.Show();
                Assert.StartsWith("Unplaced", editor.Controls.Find("evrariaGroupBox1", true)[0].Text);
            }
        }

        [Fact]
        public void InputSelectorEditorStoresWhatTheDialogAnswers()
        {
            var detector = new DetectorCorrelation("Correlation", Guid.NewGuid());
            var wrapper = new VariantPropertiesWrapper(detector);
            var training = TypeDescriptor.GetProperties(wrapper)["TrainingImage"];
            var editor = new InputSelectorEditor();
            Grid Answering(DialogResult r) => new Grid { Instance = wrapper, PropertyDescriptor = training, Answer = r };

            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
            Assert.Equal(string.Empty, editor.EditValue(Answering(DialogResult.Abort), Answering(DialogResult.Abort), "Sensor"));
            Assert.Equal("Sensor", editor.EditValue(Answering(DialogResult.Cancel), Answering(DialogResult.Cancel), "Sensor"));
            Assert.Null(editor.EditValue(Answering(DialogResult.OK), Answering(DialogResult.OK), "Sensor"));
            // not a component's property: no dialog, the value stays
            Assert.Equal("Sensor", editor.EditValue(new Grid { Instance = new Holder(), Answer = DialogResult.Abort }, new Grid(), "Sensor"));
        }

        [Fact]
        public void HighlightedValueEditorPaintsTheDetectorResult()
        {
            var editor = new HighlightedValueEditor();
            Assert.True(editor.GetPaintValueSupported(null));
            using (var bitmap = new Bitmap(4, 4))
            using (var g = Graphics.FromImage(bitmap))
            {
                int Paint(object value)
                {
                    editor.PaintValue(new PaintValueEventArgs(null, value, g, new Rectangle(0, 0, 4, 4)));
                    return bitmap.GetPixel(1, 1).ToArgb();
                }

                Assert.Equal(Color.Green.ToArgb(), Paint(DetectorResultEnum.Pass));
                Assert.Equal(Color.Red.ToArgb(), Paint(DetectorResultEnum.Fail));
                Assert.Equal(Color.Gray.ToArgb(), Paint(DetectorResultEnum.None));
                Assert.Equal(Color.Gray.ToArgb(), Paint("not a result"));
            }
        }
    }
}
