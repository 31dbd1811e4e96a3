/*
 * Replaces a property grid value with a path chosen in an open-file dialog limited to jpg, jpeg,
 * png, bmp and gif files. EditValue returns the chosen FileName on OK. It returns the original
 * value when the dialog is cancelled or no provider or editor service is available.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cognex.VisionPro;
using Cognex.VisionPro.ImageProcessing;
using PriraTor.AlignmentObjects.Components.Sensors;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Imaging;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.UITypeEditors
{
    /// <summary>
    /// Custom property editor used to select an image file name.
    /// </summary>
    internal class ImageFileNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
            {
                return value;
            }

            // Without an IWindowsFormsEditorService from the provider, no dialog opens and the
            // value stays as it is.
            if (!(provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService editorService))
            {
                return value;
            }

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // The filter joins the localized description and the extension patterns with '|',
                // the description-then-pattern pair format OpenFileDialog expects.
                openFileDialog.Filter = Resources.ImageFiles + "|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
                openFileDialog.Title = Resources.SelectAnImageFile;
                // Cancelling or closing the dialog falls through to return the existing value.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    return openFileDialog.FileName;
                }
            }

            return value;
        }
    }
}
