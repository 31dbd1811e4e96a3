/*
 * Lets a property grid edit a Point_3d_type by showing a Point3DControl in the editor service's
 * drop-down and returning the control's point after it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.UITypeEditors
{
    class Point3DUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            if (value == null)
            {
                // With a null value and a multi-object selection, reads the property from the last
                // selected object, then builds a new default instance of that value's type to
                // edit.
                object[] validContext = context.Instance as object[];
                if (validContext != null)
                {
                    value = validContext[validContext.Length - 1].GetType().GetProperty(context.PropertyDescriptor.Name).GetValue((validContext[validContext.Length - 1]), null);
                    value = Activator.CreateInstance(value.GetType());
                }
            }

            // Any type other than exactly Point_3d_type, including a subclass, throws here.
            if (value.GetType() != typeof(Point_3d_type) && value.GetType() != typeof(Point_3d_type))
            {
                throw new Exception("Invalid value! \r\n The value must be a Point3D or Vector3D");
            }

            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(
                typeof(IWindowsFormsEditorService));

            if (edSvc != null)
            {
                using (Point3DControl change = new Point3DControl())
                {
                change.Point3D = (Point_3d_type)value; //Show the value and allow modification

                edSvc.DropDownControl(change);
                    
                    // Notifies the designer that the component changed once the drop-down has
                    // closed.
                    context.OnComponentChanged();

                return change.Point3D;
                }
            }

            // Without an editor service, the value comes back unchanged.
            return value;
        }
    }
}
