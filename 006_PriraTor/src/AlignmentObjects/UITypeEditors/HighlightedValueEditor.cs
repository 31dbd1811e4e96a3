using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace PriraTor.AlignmentObjects.UITypeEditors
{
    /// <summary>
    /// Custom property editor that highlights the property grid values by result.
    /// </summary>
    public class HighlightedValueEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Paints the background of the expected pass value in the alignment configuration grid.
        /// </summary>
        /// <param name="e"></param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            Color color;

            var value = e.Value;
            if (value is DetectorResultEnum)
            {
                switch ((DetectorResultEnum)value)
                {
                    case DetectorResultEnum.Pass:
                        color = Color.Green;
                        break;
                    case DetectorResultEnum.Fail:
                        color = Color.Red;
                        break;
                    case DetectorResultEnum.None:
                    default:
                        color = Color.Gray;
                        break;
                }
            }
            else
            {
                color = Color.Gray;
            }

            using (var brush = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }
    }
}
