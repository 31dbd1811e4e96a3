/*
 * Opens the Cognex design editor, through the IPC client, for the Cognex tool held in a detector's
 * property and writes the edited tool back. EditValue first checks the license.
 * TryPrepareAndGetTool then checks that the property value is a CognexToolsetWrapper and the grid
 * instance is a DetectorComponent implementing ICognexDetector, prepares the detector with its
 * input 0 bitmap and syncs the pass threshold. The tool's concrete type selects which TryEdit call
 * runs. On success UpdateCogTool stores the result in the toolset and the detector's AfterUiEdit
 * runs; PatMax detectors also record whether the training image changed and rerun the editor
 * form's processing.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Implementation;
using Cognex.VisionPro.PMAlign;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using PriraTor.AlignmentObjects.Components;
using PriraTor.AlignmentObjects.Components.Detectors;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Imaging;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Ipc;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.UIControls;
using PriraTor.Properties;

namespace PriraTor.AlignmentObjects.UITypeEditors
{
    /// <summary>
    /// Custom property editor used to launch the Cognex Design GUI
    /// </summary>
    internal class CognexToolTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Modal style makes the property grid show an ellipsis button that opens EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // for a soft message box if not licensed
            if (!CognexLicenseHelper.ShowMessageBoxIfNotLicensed())
            {
                // A failed license check leaves the property untouched and opens no editor.
                return value;
            }

            // get the tool and prepare for editing
            if (!TryPrepareAndGetTool(value, ((VariantPropertiesWrapper)context.Instance).WrappedObject, out var cogToolBase, out var cognexDetector, out var errorMessage))
            {
                // Preparation failures reported through errorMessage are shown and leave the value
                // unchanged, whereas wrong value or instance types throw from TryPrepareAndGetTool
                // instead.
                MessageBox.Show(errorMessage, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return value;
            }

            // run the cognex gui
            var parentForm = GetParentForm(context);
            // editorError stays null unless a TryEdit call sets it, and a null or empty string
            // counts as success further down.
            CogToolBase editedTool = null;
            string editorError = null;
            var trainingWasUpdated = false;
            switch (cogToolBase)
            {
                case CogPMAlignTool cogPMAlignTool:
                {
                    // The pattern is captured before editing so its train image can be compared
                    // with the edited tool's afterwards; trainingWasUpdated becomes true only when
                    // the two images differ and the edit reported no error.
                    var originalPattern = cogPMAlignTool.Pattern;
                    CognexDesignIpcClient.TryEditPM(cogPMAlignTool, parentForm, out var editedPM, out editorError);
                    editedTool = editedPM;
                    if (string.IsNullOrEmpty(editorError))
                    {
                        var updatedPattern = editedPM.Pattern;
                        trainingWasUpdated = !CognexImageHelper.ICogImagesEqual(originalPattern.TrainImage, updatedPattern.TrainImage);
                    }

                    break;
                }
                case CogCaliperTool cogCaliperTool:
                    CognexDesignIpcClient.TryEditCaliper(cogCaliperTool, parentForm, out var editedCaliper, out editorError);
                    editedTool = editedCaliper;
                    break;
                case CogBlobTool cogBlobTool:
                    CognexDesignIpcClient.TryEditBlob(cogBlobTool, parentForm, out var editedBlob, out editorError);
                    editedTool = editedBlob;
                    break;
                case CogFindLineTool cogFindLineTool:
                    CognexDesignIpcClient.TryEditFindLine(cogFindLineTool, parentForm, out var editedLineTool, out editorError);
                    editedTool = editedLineTool;
                    break;
                case CogFindCircleTool cogFindCircleTool:
                    CognexDesignIpcClient.TryEditFindCircle(cogFindCircleTool, parentForm, out var editedCircleTool, out editorError);
                    editedTool = editedCircleTool;
                    break;
                case CogFindEllipseTool cogFindEllipseTool:
                    CognexDesignIpcClient.TryEditFindEllipse(cogFindEllipseTool, parentForm, out var editedEllipseTool, out editorError);
                    editedTool = editedEllipseTool;
                    break;
                default:
                    // Any other tool type throws instead of being passed through unchanged.
                    throw new ArgumentException("cogTool of type " + cogToolBase.GetType().Name + " is not supported.");
            }

            // check for error and update
            if (!string.IsNullOrEmpty(editorError))
            {
                // On an editor error the edited tool is discarded and the toolset keeps its
                // previous tool.
                MessageBox.Show(editorError, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return value;
            }

            // The edited tool is written into the toolset first; the PatMax training flag is set
            // next, and both happen ahead of AfterUiEdit.
            UpdateCogTool(value, editedTool);
            if (cognexDetector is DetectorCognexPatMax patMax)
            {
                patMax.TrainingWasUpdated = trainingWasUpdated;
            }

            // Only ArgumentNullException and LibraryException raised by AfterUiEdit or the rerun
            // are caught and shown as a serialization error; any other exception propagates out of
            // EditValue.
            try
            {
                cognexDetector.AfterUiEdit();
                if (cognexDetector is DetectorCognexPatMax)
                {
                    if (parentForm is AlignmentComponentEditorForm componentEditorForm)
                    {
                        // The full rerun happens only for PatMax detectors edited from an
                        // AlignmentComponentEditorForm, so a null or different parent form skips
                        // it.
                        componentEditorForm.RunCompleteProcessAfterConfigurationEdit();
                    }
                }
            }
            catch (Exception e) when (e is ArgumentNullException || e is LibraryException)
            {
                var toDisplay = e;
                // When an inner exception exists, its message is shown in place of the outer one.
                if (e.InnerException != null)
                {
                    toDisplay = e.InnerException;
                }

                MessageBox.Show(toDisplay.Message, "Serialization Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The same wrapper object is returned because the edit was applied inside it, not by
            // replacing the property value.
            return value;
        }

        /// <summary>
        /// Receives the descriptor context, which is itself an IServiceProvider. It returns the
        /// form that contains the editor service when that service is a Control; it returns null
        /// for a null provider or a non-Control service.
        /// </summary>
        private Form GetParentForm(IServiceProvider provider)
        {
            if (provider != null)
            {
                if (provider.GetService(typeof(IWindowsFormsEditorService)) is Control control)
                {
                    return control.FindForm();
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false only when TryPrepareForEditing fails, with its message in errorMessage; a
        /// wrong value type, missing toolset or wrong instance type throws InvalidCastException
        /// instead. The outputs are reset first so they hold defined values on every exit.
        /// </summary>
        private static bool TryPrepareAndGetTool(object value, object instance, out CogToolBase cogToolBase, out ICognexDetector cognexDetector, out string errorMessage)
        {
            cogToolBase = null;
            cognexDetector = null;
            errorMessage = null;

            // validate value object type
            if (!(value is CognexToolsetWrapper cognexToolsetContainer))
            {
                throw new InvalidCastException("Expected CognexToolsetWrapper");
            }

            // get toolset
            var cognexFixturedToolset = cognexToolsetContainer.CognexToolset;
            if (cognexFixturedToolset == null)
            {
                throw new InvalidCastException("Expected CognexFixturedToolset");
            }

            // validate instance object type
            if (!(instance is DetectorComponent detectorComponent))
            {
                throw new InvalidCastException("Expected instance of type DetectorComponent");
            }

            // The instance must be both a DetectorComponent and an ICognexDetector, and lacking
            // either one throws.
            if (instance is ICognexDetector cogDetector)
            {
                cognexDetector = cogDetector;
            }
            else
            {
                throw new InvalidCastException("Expected instance of type ICognexDetector");
            }

            // prepare for UI editing
            var inputBitmapInfo = detectorComponent.GetInputBitmapInfo(0);
            // With no bitmap for input 0, preparation is skipped and editing goes ahead on the
            // tool as it stands.
            if (inputBitmapInfo != null)
            {
                if (!cogDetector.TryPrepareForEditing(inputBitmapInfo, out errorMessage))
                {
                    return false;
                }
            }

            // get cogtool
            cogToolBase = cognexFixturedToolset.CognexDriver.CogTool;

            // sync pass threshold (do this last after others are done preparing)
            if (instance is ICognexPassThresholdSync passThresholdTool)
            {
                // Only instances implementing ICognexPassThresholdSync are synced, and all others
                // skip this step.
                passThresholdTool.SyncPassThresholdToCognex();
            }

            // success
            return true;
        }

        /// <summary>
        /// Repeats the wrapper and toolset checks, throwing InvalidCastException when either fails.
        /// It then hands the tool to the toolset's own UpdateCogTool.
        /// </summary>
        public static void UpdateCogTool(object value, CogToolBase updatedTool)
        {
            if (!(value is CognexToolsetWrapper cognexToolsetContainer))
            {
                throw new InvalidCastException("Expected CognexToolsetWrapper");
            }

            var cognexFixturedToolset = cognexToolsetContainer.CognexToolset;
            if (cognexFixturedToolset == null)
            {
                throw new InvalidCastException("Expected CognexFixturedToolset");
            }

            cognexFixturedToolset.UpdateCogTool(updatedTool);
        }
    }
}
