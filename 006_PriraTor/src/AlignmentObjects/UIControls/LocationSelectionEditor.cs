/*
 * Opens a location picker for a Location3d property edited in a property grid that sits in an
 * AlignmentComponentEditorForm. EditValue chooses a selection host among the open forms, builds a
 * LocationSelectionForm around the location's Point, places it next to the host and shows it
 * without waiting. Since Show does not block, the call returns at once with the same Point3d
 * object that the form then edits in place. In any other context the incoming value is returned
 * unchanged.
 */
using PriraTor.AlignmentObjects.HelperClasses.Location;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PriraTor.AlignmentObjects.UIControls
{
    public class LocationSelectionEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service;

        // Sets the editing style of the locationSelectionEditor, which is Modal (pop-up window).
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only Location3d instances are edited; for any other instance, including null, the
            // value goes back untouched.
            if ((context.Instance is not HelperClasses.Location.Location3d location3d))
            {
                return value;
            }

            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (editorService == null)
            {
                return value;
            }

            // Only proceed when the active editor belongs to an AlignmentComponentEditorForm.
            if (((Control)editorService).TopLevelControl is not AlignmentComponentEditorForm acEditor)
            {
                return value;
            }

            // Take the first open form as the main form and collect all open selection hosts.
            Form mainForm = Application.OpenForms.OfType<Form>().FirstOrDefault();
            // With exactly one ILocationSelectionHost form it is used; with several, the one that
            // is the first open form's active MDI child wins; with none, host stays null and the
            // form skips every host call.
            List<Form> hostChildren = Application.OpenForms.OfType<Form>()
                .Where(f => f is ILocationSelectionHost).ToList();
            ILocationSelectionHost host = null;
            if (hostChildren.Count == 1)
            {
                host = (ILocationSelectionHost)hostChildren.First();
            }
            else if (hostChildren.Count > 1)
            {
                Form activeChild = mainForm?.ActiveMdiChild;
                host = hostChildren.FirstOrDefault(h => h == activeChild) as ILocationSelectionHost;
            }

            LocationSelectionForm selectionForm = new(location3d.Point, host, acEditor)
            {
                StartPosition = FormStartPosition.Manual
            };

            // For an MDI child host the parent form is the anchor, otherwise the host form itself.
            Form hostForm = (host as Form)?.ParentForm ?? host as Form;
            if (hostForm != null)
            {
                // Position at 2/3 of host width and 1/3 of host height, keeping the form on screen.
                int newX = hostForm.Location.X + (2 * hostForm.Width / 3);
                int newY = hostForm.Location.Y + hostForm.Height / 3;
                Rectangle workArea = Screen.FromControl(hostForm).WorkingArea;
                Size formSize = selectionForm.Size;
                // Example: a host at (100, 50) sized 1200×900 gives (900, 350); on a work area
                // 1920 wide a 400-wide form can start at most at x 1520, so 900 stays, while a
                // larger value would be pulled back to 1520.
                newX = Math.Max(workArea.Left, Math.Min(newX, workArea.Right - formSize.Width));
                newY = Math.Max(workArea.Top, Math.Min(newY, workArea.Bottom - formSize.Height));
                selectionForm.Location = new System.Drawing.Point(newX, newY);
                // Show with an owner keeps the picker above that form and returns immediately.
                selectionForm.Show(hostForm);
            }
            else
            {
                selectionForm.StartPosition = FormStartPosition.CenterScreen;
                selectionForm.Show(mainForm);
            }

            selectionForm.BringToFront();

            // The form only changes X and Y of this object and never replaces it, so the grid sees
            // live edits and the rollback on cancel through this shared instance.
            return selectionForm.LocationPoint;
        }
    }
}
