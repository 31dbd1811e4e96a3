/*
 * Combines two grayscale images of equal size through the native op_sub routine, with the first
 * input passed as the first image and the second input as the second. It needs exactly two
 * connected inputs, and both must hold valid bitmaps. Different dimensions throw
 * InvalidOperationException. Otherwise the output buffer is sized from the first input and wrapped
 * with the first input's transform. In any other case the result carries no bitmap and the code
 * -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.UIControls.Inputs;
using PriraTor.EVRARIACommon.DLLImports;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.Properties;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

namespace PriraTor.AlignmentObjects.Components.Operators
{
    [Serializable]
    public class OperatorSubtract : OperatorComponent
    {
        #region Fields

        private System.Drawing.Bitmap inputImage1;
        private System.Drawing.Bitmap inputImage2;

        #endregion Fields

        #region Constructors

        public OperatorSubtract() { Initialize(); }
        public OperatorSubtract(string name) : base(name) { Initialize(); }
        public OperatorSubtract(string name, Guid guid) : base(name, guid) { Initialize(); }

        private void Initialize()
        {
            Tool = AlignmentComponentTools.OperatorSubtract;
            SensorCategory = SensorCategories.Image;
            OperatorCategory = OperatorCategories.Manipulators;
        }

        #endregion Constructors

        #region Methods

        #region Inputs

        [VariantProperty]
        [Editor(typeof(InputSelectorEditor), typeof(UITypeEditor))]
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.Input1))]
        [CategoryLocalizedML(typeof(Resources), nameof(Resources.Inputs))]
        public string Input1
        {
            // Input1 names InputComponents[0] and Input2 names InputComponents[1], so the order of
            // the connections decides which image goes first to the native call.
            get
            {
                if (InputComponents.Count > 0)
                    return InputComponents[0].Name;

                return "";
            }
            set
            {
                // This intentionally left blank. The set is required for the editor to work
            }
        }

        [VariantProperty]
        [Editor(typeof(InputSelectorEditor), typeof(UITypeEditor))]
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.Input2))]
        [CategoryLocalizedML(typeof(Resources), nameof(Resources.Inputs))]
        public string Input2
        {
            get
            {
                // Needs a second entry (Count > 1); with only one input this shows an empty
                // string.
                if (InputComponents.Count > 1)
                    return InputComponents[1].Name;

                return "";
            }
            set
            {
                // This intentionally left blank. The set is required for the editor to work
            }
        }

        #endregion Inputs

        #region Parameters

        #endregion Parameters


        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            BitmapInfo resultBitmapInfo = null;
            int ecrValue = -1;

            // Exactly two inputs are required; one input or three inputs leave the defaults and
            // give a result with no bitmap and the code -1.
            if ((InputComponents?.Count ?? 0) == 2)
            {
                ProcessingComponentResults2D input1Result = InputComponents[0].ComponentResults as ProcessingComponentResults2D;
                ProcessingComponentResults2D input2Result = InputComponents[1].ComponentResults as ProcessingComponentResults2D;

                BitmapInfo input1BInfo = input1Result.BitmapInfo;
                BitmapInfo input2BInfo = input2Result.BitmapInfo;

                // Both bitmaps must be valid; if either is not, the operator falls through to an
                // empty result instead of throwing.
                if (input1BInfo.IsValid && input2BInfo.IsValid)
                {
                    byte[] input1BitmapByteArray = input1BInfo.BitmapByteArray;
                    byte[] input2BitmapByteArray = input2BInfo.BitmapByteArray;

                    int width = input1BInfo.Width;
                    int height = input1BInfo.Height;

                    // Dimensions must match exactly, so 640×480 against 640×479 throws, because
                    // the output buffer and the native call use the first input's width and height
                    // for both images.
                    if (width != input2BInfo.Width || height != input2BInfo.Height)
                        throw new InvalidOperationException();

                    byte[] outputBitmap = new byte[width * height];

                    ecrValue = VisionDLLImports.op_sub(width, height, input1BitmapByteArray, input2BitmapByteArray, outputBitmap);

                    if (outputBitmap != null)
                        resultBitmapInfo = new BitmapInfo(outputBitmap, width, height, input1BInfo.Transform);
                }
            }

            // Reached on every path that does not throw, replacing ComponentResults with the
            // bitmap, the code and an empty Pose.
            ProcessingComponentResults2DParameters processingResultParameters =
             new ProcessingComponentResults2DParameters(this, inputResults.ToList(), new Pose(), resultBitmapInfo, (VISION_ECR)ecrValue, null);

            ComponentResults = new ProcessingComponentResults2D(processingResultParameters);
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.OperatorSubtract;
        }

        #endregion Methods
    }
}
