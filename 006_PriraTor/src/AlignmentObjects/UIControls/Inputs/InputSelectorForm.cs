/*
 * Lists the enabled components that the owning alignment object offers as inputs for one
 * component, shows the selected one's processed image as a thumbnail, and rewires the component's
 * inputs before closing. The constructor stores the component, its parent, the input already at
 * the edited field and that field's ordinal. The Load handler fills the list and preselects the
 * existing input by name, and every selection change updates SelectedComponent and the thumbnail.
 * OK registers or replaces the input at the field, and Clear swaps the existing input for a
 * disabled copy. Each button's DialogResult (OK, Cancel or Abort) tells InputSelectorEditor what
 * to store.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.UIControls.Visualizations;
using PriraTor.EVRARIACommon.Localization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.UIControls.Inputs
{
    /// <summary>
    /// Form for displaying a visual listbox of potential input components
    /// </summary>
    public partial class InputSelectorForm : Form
    {
        public InputSelectorForm(AlignmentComponent component, AlignmentComponent existingInputComponent, int existingInputComponentFieldIndex)
        {
            ResourceLib.RegisterLocalizableForm(this);

            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();
            // Runs after InitializeComponent, so the designer-created controls exist when the
            // current UI culture is applied to them.
            ResourceLib.UpdateCulture(AppCulture.UICulture, this);

            AlignmentComponent = component;
            // Parent may be null. Load then reads through a null-conditional and shows an empty
            // list.
            AlignmentObject = component.Parent;
            ExistingInputComponent = existingInputComponent;
            ExistingInputComponentFieldIndex = existingInputComponentFieldIndex;

            // Register event handlers
            listBox.SelectedIndexChanged += (s, e) =>
            {
                // Every item is an InputItem, so this is null only when the selection is cleared.
                SelectedComponent = (listBox.SelectedItem as InputItem)?.AlignmentComponent;
                LoadImage();
            };
            listBox.MouseDoubleClick += (s, e) =>
            {
                if (listBox.SelectedItem != null)
                {
                    // Setting DialogResult ends the modal loop with OK. A double-click raises no
                    // button Click, so buttonOK_Click is called directly to apply the same input
                    // change the OK button would.
                    DialogResult = DialogResult.OK;
                    buttonOK_Click(null, null);
                }
            };
        }

        /// <summary>
        /// Load a thumbnail image, showing the operation performed by the currently selected component
        /// </summary>
        private void LoadImage()
        {
            if(SelectedComponent != null)
            {
                // Only ProcessingComponentResults2D carries a bitmap. No selection or any other
                // result type reaches ClearImage.
                if (SelectedComponent.ComponentResults is ProcessingComponentResults2D results)
                {
                    // When a valid image is available, show it
                    var info = results.BitmapInfo;
                    // A missing or invalid BitmapInfo skips loading, but the method still returns
                    // below.
                    if (info != null && info.IsValid)
                    {
                        // Obtain the new bitmap
                        Bitmap bitmap = info.GetTransformedGrayscaleBitmap();
                        imageVisualizationsControl.LoadImage(bitmap, info.Transform, false, false, false, null, true);
                        // ZoomToFit scales the whole bitmap into the control, and Invalidate
                        // repaints it at that zoom.
                        imageVisualizationsControl.ZoomToFit();
                        imageVisualizationsControl.Invalidate();
                    }
                    // Returns even when no bitmap was loaded, so in that case ClearImage is not
                    // called and the earlier thumbnail stays on screen.
                    return;
                }
            }

            // Otherwise, the selected tool doesn't have a relevant image, so clear the image
            imageVisualizationsControl.ClearImage();   
        }

        /// <summary>
        /// The collection of alignment components in the system
        /// </summary>
        private IEnumerable<AlignmentComponent> alignmentComponents = new List<AlignmentComponent>();

        /// <summary>
        /// A list of labels prepended with an index for display in the list box
        /// </summary>
        private List<InputItem> inputs = new List<InputItem>();

        /// <summary>
        /// Alignment object owning the edited component
        /// </summary>
        private AlignmentObject AlignmentObject { get; set; }

        /// <summary>
        /// Alignment component references
        /// </summary>
        private AlignmentComponent AlignmentComponent { get; set; }

        /// <summary>
        /// The alignment component the user has selected
        /// </summary>
        internal AlignmentComponent SelectedComponent { get; set; }

        /// <summary>
        /// The currently connected input component, if it exists
        /// </summary>
        private AlignmentComponent ExistingInputComponent { get; set; }

        /// <summary>
        /// The ordinal position of the field being edited
        /// </summary>
        private int ExistingInputComponentFieldIndex { get; set; }
     
        /// <summary>
        /// Event handler for data and controls initialization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputSelectorForm_Load(object sender, EventArgs e)
        {
            // Ensure connection to the alignment system exists, then proceed
            if (AlignmentComponent != null)
            {
                // Retrieve a list of available components to choose from
                this.alignmentComponents = this.AlignmentObject?.GetAvailableInputComponents(AlignmentComponent, false).Where(x => x.IsEffectivelyEnabled);


                // Prepare and display the list box using the list of components as a data source
                if (alignmentComponents != null)
                {
                    // Enumerating here runs the deferred Where filter, so IsEffectivelyEnabled is
                    // read at the time the form loads.
                    foreach (var component in alignmentComponents)
                    {
                        inputs.Add(new InputItem(component));
                    }
                }

                // The list box has no DisplayMember, so each row shows InputItem.ToString.
                listBox.Items.AddRange(inputs.ToArray());

                // Set the initial selection (if an input already exists) to the list
                if (ExistingInputComponent != null)
                {
                    // Matches by name, ignoring case, rather than by reference. If several items
                    // share a name, the first one wins.
                    var index = inputs
                                .Select((comp, i) => new { comp, i })
                                .FirstOrDefault(x => String.Equals(x.comp?.Name, ExistingInputComponent.Name, StringComparison.OrdinalIgnoreCase))?.i ?? -1;
                    if (index >= 0)
                    {
                        // Setting SelectedIndex raises SelectedIndexChanged, so SelectedComponent
                        // and the thumbnail start out as the existing input. If the user presses
                        // OK without changing the selection, that component is already in
                        // InputComponents, and nothing is changed.
                        listBox.SelectedIndex = index; // If it exists, set the selected index
                    }
                }
            }
        }

        /// <summary>
        /// Event handler of the OK button.  If a component is selected, then add it to the input list of the current component
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Set newly selected component as inputs
            if (this.SelectedComponent != null && !this.AlignmentComponent.InputComponents.Contains(this.SelectedComponent))
            {
				// Add an input component
				if (ExistingInputComponent == null)
				{
					// Insert placeholder components as needed
					AlignmentComponent.AddPlaceholdersAsNeededForNewComponent(this.ExistingInputComponentFieldIndex);

					// Set the input at the appropriate index
					AlignmentComponent.RegisterInputComponent(this.SelectedComponent);
				}

				// Un-register the existing and register with a new component.  It has to occur at the same
				// index, or there will be unforseen consequences.
				else
				{
					// Taken when the field already holds an input. When the field is empty, the
					// branch above first adds placeholders up to ExistingInputComponentFieldIndex
					// and then registers the selection. No selection, or a selection already wired
					// to any input of this component, skips both branches.
					AlignmentComponent.ReplaceComponent(ExistingInputComponent, SelectedComponent);
				}
            }

            // Close runs on every path. What EditValue sees is the OK set by the button's
            // DialogResult or by the double-click handler.
            this.Close();
        }

        /// <summary>
        /// Event handler called from the Cancel button.  Closes form and does not change the input collection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCalcel_Click(object sender, EventArgs e)
        {
            // The input list is not touched. The button's DialogResult of Cancel makes EditValue
            // return the old value.
            this.Close();
        }

        /// <summary>
        /// Event handler called from the Clear button.  Replaces the existing input with a disabled placeholder and closes the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Returning early skips Close, but the button's DialogResult of Abort still ends the
            // dialog, so the editor stores an empty string either way.
            if (ExistingInputComponent == null)
                return; // exit if null

            // Only an input that is enabled and still wired to this component is swapped out.
            // Otherwise the form just closes.
            if (ExistingInputComponent.IsEffectivelyEnabled && AlignmentComponent.InputComponents.Contains(ExistingInputComponent))
            {
                // The placeholder is a clone of the existing input that is disabled, has its
                // output users cleared, and has SetGuid applied.
                var placeHolderComponent = ExistingInputComponent.Clone() as AlignmentComponent;
                placeHolderComponent.SetEnabled(false);
                placeHolderComponent.ClearOutputUsers();
                placeHolderComponent.SetGuid();

                this.AlignmentComponent.SwapInputComponentsAndAddPlaceholdersAsNeeded(placeHolderComponent, ExistingInputComponent); // put disabled component in place, register output with it (move any outputs as needed)

                // Runs after the swap, which has already put the placeholder at the field's
                // position. The true argument is passed as it stands.
                AlignmentComponent.DeregisterInputComponent(ExistingInputComponent, true);
            }

            this.Close();
        }
    }

    /// <summary>
    /// Associates a numeric index with an alignment component for display in the list box
    /// </summary>
    public class InputItem
    {
        /// <summary>
        /// The name of the component
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The type of tool
        /// </summary>
        public AlignmentComponentTools Tool { get; }

        /// <summary>
        /// Additional information for the display
        /// </summary>
        public string ComponentType { get; }

        /// <summary>
        /// The actual alignment component, which isn't displayed
        /// </summary>
        internal AlignmentComponent AlignmentComponent { get; set; }

        /// <summary>
        /// Alignment Component
        /// </summary>
        /// <param name="component">The incoming alignment component</param>
        public InputItem(AlignmentComponent component)
        {
            // Name, type and tool are copied once here, so renaming the component later does not
            // change the list text.
            Name = component.Name;

            AlignmentComponent = component;
            ComponentType = component.ComponentType.ToString();
            Tool = component.Tool;
        }

        /// <summary>
        /// Builds a new converter on each call. A component named Fid1 shows as "Fid1 ( " followed
        /// by the tool's short description and then " ) ", with those spaces kept.
        /// </summary>
        public override string ToString()
        {
            // The short version of the enumeration description will display
            DataConverters.EnumDataConverter converter = new EnumDataConverter(typeof(AlignmentComponentTools));
            string toolType = converter.ConvertTo(Tool, typeof(string)) as string;

            return Name + " ( " + toolType + " ) ";
        }
    }
}
