/*
 * Provides a drop-down property editor for a ColorHelper.GrayScaleColor, made of a 0 to 255 track
 * bar, a label showing the number and a strip previewing the matching gray. EditValue builds these
 * controls, shows them through the editor service and, after the drop-down closes, returns a new
 * GrayScaleColor built from the track bar's position.
 */
using PriraTor.AlignmentObjects.HelperClasses;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PriraTor.AlignmentObjects.UIControls
{
    using Point = System.Drawing.Point;

    public class GrayScaleColorEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _editorService;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service no drop-down can be shown, so the incoming value is
            // returned unchanged.
            if (_editorService != null)
            {
                // A null value, or one that is not a GrayScaleColor, starts the editor from a
                // newly constructed GrayScaleColor.
                var grayScale = value as ColorHelper.GrayScaleColor ?? new ColorHelper.GrayScaleColor();
                var panel = new Panel { Size = new Size(260, 80) };
                var trackBar = new TrackBar
                {
                    Minimum = 0,
                    Maximum = 255,
                    Value = grayScale.Value,
                    TickFrequency = 32,
                    Dock = DockStyle.Top
                };

                var colorLabel = new Label { Text = $"({trackBar.Value})", Location = new Point(3, 45), Width = 200 }; // Allow wider text

                var previewPanel = new Panel
                {
                    Height = 20,
                    Dock = DockStyle.Bottom,
                    BackColor = grayScale.Color
                };

                trackBar.Scroll += (s, e) =>
                {
                    colorLabel.Text = $"({trackBar.Value})";
                    // Equal red, green and blue give the gray: a value of 128 previews as (128,
                    // 128, 128).
                    previewPanel.BackColor = Color.FromArgb(trackBar.Value, trackBar.Value, trackBar.Value);
                };

                panel.Controls.Add(previewPanel);
                panel.Controls.Add(colorLabel);
                panel.Controls.Add(trackBar);

                // DropDownControl returns only when the drop-down closes, so the track bar value
                // read next is the user's final choice.
                _editorService.DropDownControl(panel);
                var result = new ColorHelper.GrayScaleColor { Value = (byte)trackBar.Value };
                panel.Dispose();
                return result;
            }
            return value;
        }
    }
}
