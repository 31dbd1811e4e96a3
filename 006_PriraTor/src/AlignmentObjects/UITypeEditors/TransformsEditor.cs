/*
 * Lets a property grid pick a transform by index: a drop-down list shows the names of the
 * configured transforms, and the chosen position is stored as an int. A selection change closes
 * the drop-down, so one click picks an entry.
 */
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PriraTor.AlignmentObjects.UITypeEditors
{
    public class TransformsEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so the selection handler can close the drop-down opened by EditValue.
        /// </summary>
        private IWindowsFormsEditorService _editorService;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {

            if (context == null || context.Instance == null)
            {
                // With no context or instance the base default is used; read-only properties get
                // no editor at all.
                return base.GetEditStyle(context);
            }
            else if (context.PropertyDescriptor.IsReadOnly == false)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            return UITypeEditorEditStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            ListBox listBox = new ListBox();
            listBox.SelectionMode = SelectionMode.One;
            listBox.SelectedValueChanged += OnListBoxSelectedValueChanged;

            if (Singleton<DataInterface.DataInterface>.Instance.Initialized)
            {
                BindableTransform[] transforms = Singleton<DataInterface.DataInterface>.Instance.Configuration.Transforms;

                // The stored value must be a boxed int here; it is the index of the current
                // transform, so 2 preselects the third name, while an index outside the array
                // selects nothing.
                int refTransformIndex = (int)value;

                for (int i = 0; i < transforms.Length; i++)
                {
                    listBox.Items.Add(transforms[i].Name);

                    if (refTransformIndex == i)
                    {
                        listBox.SelectedIndex = refTransformIndex;//check the value they passed in and if it is valid, select the appropriate index
                    }
                }
            }

            _editorService.DropDownControl(listBox);

            // Detached so later changes to the list no longer reach the editor service.
            listBox.SelectedValueChanged -= OnListBoxSelectedValueChanged;

            bool noSelection = listBox.SelectedItem == null;
            int selectedIndex = listBox.SelectedIndex;
            listBox.Dispose();

            // Also covers an uninitialized data interface, where the list stays empty and the
            // original value is returned.
            if (noSelection) // no selection, return the passed-in value as is 
            {
                return value;
            }

            return selectedIndex;
        }

        private void OnListBoxSelectedValueChanged(Object sender, EventArgs e)
        {
            // when the selection changes, close the drop down.
            _editorService.CloseDropDown();
        }
    }
}
