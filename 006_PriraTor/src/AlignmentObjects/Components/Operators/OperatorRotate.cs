/*
 * Rotates one grayscale image by a set angle through the native op_rotate routine and passes the
 * FillValue gray level along with it. At execution it reads the bitmap from the single upstream
 * component's 2D processing result. It hands those bytes to the native call together with a new
 * output buffer of the same size. It then wraps the output, with the input's transform, in a new
 * 2D processing result. If the input count is not exactly one or the bitmap is invalid, the result
 * carries no bitmap and the code -1.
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
using static PriraTor.AlignmentObjects.HelperClasses.ColorHelper;
using System.Threading;

namespace PriraTor.AlignmentObjects.Components.Operators
{
    [Serializable]
    public class OperatorRotate : OperatorComponent
    {
        #region Fields

        private System.Drawing.Bitmap inputImage;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Its Value goes to the native rotate call alongside the angle.
        /// </summary>
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.FillValue))]
        [VariantProperty]
        public GrayScaleColor FillValue { get; set; } = new GrayScaleColor();

        #endregion Properties

        #region Constructors

        public OperatorRotate() { Initialize(); }
        public OperatorRotate(string name) : base(name) { Initialize(); }
        public OperatorRotate(string name, Guid guid) : base(name, guid) { Initialize(); }

        private void Initialize()
        {
            Tool = AlignmentComponentTools.OperatorRotate;
            SensorCategory = SensorCategories.Image;
            OperatorCategory = OperatorCategories.Editors;
        }

        #endregion Constructors

        #region Methods

        #region Inputs

        [VariantProperty]
        [Editor(typeof(InputSelectorEditor), typeof(UITypeEditor))]
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.Input))]
        [CategoryLocalizedML(typeof(Resources), nameof(Resources.Inputs))]
        public string Input
        {
            // Reports the first connected component's name for the property grid, or an empty
            // string when there are no inputs.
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

        #endregion Inputs

        #region Parameters

        /// <summary>
        /// Handed to the native routine as given, with no conversion; the default is 0.
        /// </summary>
        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.Angle))]
        public float Angle { get; set; } = 0;

        #endregion Parameters


        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            // These defaults are what the result carries when no rotation runs: no bitmap and the
            // code -1 cast to VISION_ECR.
            BitmapInfo resultBitmapInfo = null;
            int ecrValue = -1;

            if ((InputComponents?.Count ?? 0) == 1)
            {
                ProcessingComponentResults2D result = InputComponents[0].ComponentResults as ProcessingComponentResults2D;
                BitmapInfo inputBInfo = result.BitmapInfo;
                if (inputBInfo.IsValid)
                {
                    byte[] inputBitmapByteArray = inputBInfo.BitmapByteArray;
                    int width = inputBInfo.Width;
                    int height = inputBInfo.Height;

                    // The output buffer holds one byte per pixel, width × height, so 640×480 gives
                    // 307200 bytes; the native call writes into it.
                    byte[] outputBitmap = new byte[width * height];

                    // The returned code replaces -1 and is reported in the result whatever it is;
                    // the output image is wrapped either way.
                    ecrValue = VisionDLLImports.op_rotate(width, height, inputBitmapByteArray, Angle, FillValue.Value, outputBitmap);

                    if (outputBitmap != null)
                        resultBitmapInfo = new BitmapInfo(outputBitmap, width, height, inputBInfo.Transform);
                }
            }

            // Built on every path, so ComponentResults is replaced on each run, carrying the list
            // of input results, an empty Pose and a null final argument.
            ProcessingComponentResults2DParameters processingResultParameters =
              new ProcessingComponentResults2DParameters(this, inputResults.ToList(), new Pose(), resultBitmapInfo, (VISION_ECR)ecrValue, null);

            ComponentResults = new ProcessingComponentResults2D(processingResultParameters);
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.OperatorRotate;
        }


        #endregion Methods
    }
}
