/*
 * Lets a PropertyGrid user pick, in a modal dialog, which component feeds one numbered input field
 * of an alignment component. EditValue reads the field's ordinal from the property name through
 * TeaseOutTheIndexFromTheFieldName and FindNumericSubstring, looks up the input already wired at
 * that position, and hands both to InputSelectorForm. The form itself changes the component's
 * input list. The editor only turns the dialog result into the value the grid stores: the chosen
 * name on OK, an empty string on Abort, and the incoming value in every other case.
 */
using PriraTor.AlignmentObjects.Components;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PriraTor.AlignmentObjects.UIControls.Inputs
{
    /// <summary>
    /// A custom UI type editor for selecting an input alignment component in a 3D alignment system from the PropertyGrid
    /// </summary>
    public class InputSelectorEditor : UITypeEditor
    {
        /// <summary>
        /// Fetched from the provider on each EditValue call and only read within that call.
        /// </summary>
        private IWindowsFormsEditorService service;

        /// <summary>
        /// Identifies the editing method to use using the ITypeDescriptorContext provided. 
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show an ellipsis button that opens EditValue's dialog, rather
            // than a drop-down.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Finds the next substring representing a numerical value in the input string.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string FindNumericSubstring(string str)
        {
            // Both indexes start at -1 to mean not found. The digit run ends at the first
            // non-digit after it, or at the end of the string if no non-digit follows.
            int numStartIndex = -1;
            int numEndIndex = -1;

            // Find the index of the first digit
            for (int i = 0; i < str.Length; i++)
            {
                // Char.IsDigit accepts any Unicode decimal digit, not only 0-9. A run of other
                // digits is found here but is then rejected by int.TryParse in the caller.
                if (Char.IsDigit(str[i]))
                {
                    numStartIndex = i;
                    break;
                }
            }


            if (numStartIndex == -1)
            {
                // No numeric part found
                return string.Empty;
            }

            // Find the index of the first non-digit after the digits
            for (int i = numStartIndex + 1; i < str.Length; i++)
            {
                if (!Char.IsDigit(str[i]))
                {
                    numEndIndex = i;
                    break;
                }
            }

            // Example: in "Input #12 x" the run starts at 7 and ends at 9, so Substring(7, 2)
            // gives "12". For "Input #3" no non-digit follows, so Substring(7) gives "3".
            if (numEndIndex == -1)
            {
                // The rest of the string is numeric
                return str.Substring(numStartIndex);
            }
            else
            {
                return str.Substring(numStartIndex, numEndIndex - numStartIndex);
            }
        }

        /// <summary>
        /// Parses the field name string for the index of the field being edited
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private int TeaseOutTheIndexFromTheFieldName(string fieldName)
        {
            // by convention, the fieldName will be something similar to "Input #1", where #1 represents
            // that we are editing the first "Input" field of the component. For now, we are only concerned about
            // Input fields
            int returnVal = -1;

            fieldName = fieldName.Trim();

            // search for the next consecutive digits in the field name for an arbitrary length value showing the field ordinal position
            var index = FindNumericSubstring(fieldName);

            // If index is empty, return the first position as there is no numeric part found
            if (string.IsNullOrEmpty(index))
            {
                // A name with no digits, such as "Input", is treated as the first field.
                return 0;
            }

            // TryParse fails on a run too long for an int, which leaves -1.
            if (int.TryParse(index, out int fieldOrdinalPosition))
            {
                // "Input #1" gives 0 and "Input #3" gives 2. "Input #0" gives -1, which EditValue
                // treats as a field with no existing input.
                returnVal = fieldOrdinalPosition - 1; // return the zero-based index (if it is a well-formed .NET Framework index, it includes zero in the numbering scheme)
            }

            // return the index
            return returnVal;
        }

        /// <summary>
        /// Shows a modal dialog for choosing the input component of the edited field
        /// </summary>
        /// <param name="context">Information about the object being edited, whose member value is being passed in.</param>
        /// <param name="provider">A service provider for retrieving the editor service that hosts the dialog.</param>
        /// <param name="value">The incoming value of the object on which the editor is being invoked</param>
        /// <returns>The name of the selected component, an empty string when cleared, or the incoming value otherwise</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any other instance falls through, and the incoming value is returned unchanged.
            if (context.Instance is Components.VariantPropertiesWrapper variantPropertiesWrapper) // Needed since we are pointing at input components at design time (a propertygrid where all member fields are being considered could be touched)
            {
                var fieldName = context.PropertyDescriptor.Name;

                int fieldOrdinalPosition = TeaseOutTheIndexFromTheFieldName(fieldName);

                var component = (AlignmentComponent)variantPropertiesWrapper.WrappedObject;

                // The input component currently connected at this position, if one exists
                AlignmentComponent excludedComponent = (fieldOrdinalPosition >= 0) && fieldOrdinalPosition < component.InputComponents.Count ?
                    component.InputComponents[fieldOrdinalPosition] as AlignmentComponent : null;

                // A negative or out-of-range ordinal leaves excludedComponent null, so the form
                // adds a new input instead of replacing one.
                using (InputSelectorForm form = new InputSelectorForm(component, excludedComponent, fieldOrdinalPosition))
                {
  
                // use an IWindowsFormsEditorService to show the selector form as a modal dialog.
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // Without the editor service no dialog is shown, and the value is returned as is.
                if (service != null)
                {
                    // Shows the InputSelectorForm as a modal dialog
                    DialogResult result = service.ShowDialog(form);
                    // By the time ShowDialog returns, the form's OK or Clear handler has already
                    // changed the component's inputs; this only reports the result. OK with no
                    // selection yields null. Cancel reaches the final return and keeps the old
                    // value.
                    if (result == DialogResult.OK)
                        return form.SelectedComponent?.Name;
                    else if (result == DialogResult.Abort) // Abort was sent from the clear button, which should clear the input
                        return string.Empty;
                }
                }
            }

            return value;
        }
    }
}
