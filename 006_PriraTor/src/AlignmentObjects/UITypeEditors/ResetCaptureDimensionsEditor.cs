using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace PriraTor.AlignmentObjects.UITypeEditors
{
    /// <summary>
    /// Button editor of the camera sensor's "reset capture dimensions" cell: pressing it writes the
    /// property, whose setter puts the capture width and height back to their defaults.
    /// </summary>
    public class ResetCaptureDimensionsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context?.Instance != null && context.PropertyDescriptor != null)
            {
                context.PropertyDescriptor.SetValue(context.Instance, value);
            }

            return value;
        }
    }
}
