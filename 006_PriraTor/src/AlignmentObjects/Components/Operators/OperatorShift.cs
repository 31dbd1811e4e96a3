/*
 * Shifts one grayscale image horizontally and vertically through the native op_shift routine. A
 * flag selects circular shifting, and a gray fill value is passed along. The HorizontalShift and
 * VerticalShift settings are converted against the input bitmap by HelperMethods.WorldToPixANumber
 * and cut down to whole pixels before the call. The output is a new buffer of the input's size,
 * wrapped with the input's transform. With anything but exactly one input, or with an invalid
 * input bitmap, the result has no bitmap and the code -1.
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
using static PriraTor.AlignmentObjects.HelperClasses.ColorHelper;
using System.Threading;

namespace PriraTor.AlignmentObjects.Components.Operators
{
    [Serializable]
    public class OperatorShift : OperatorComponent
    {
        #region Fields

        private System.Drawing.Bitmap inputImage;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Its Value is handed to the native shift call.
        /// </summary>
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.FillValue))]
        [VariantProperty]
        public GrayScaleColor FillValue { get; set; } = new GrayScaleColor();

        #endregion Properties

        #region Constructors

        public OperatorShift() { Initialize(); }
        public OperatorShift(string name) : base(name) { Initialize(); }
        public OperatorShift(string name, Guid guid) : base(name, guid) { Initialize(); }

        private void Initialize()
        {
            Tool = AlignmentComponentTools.OperatorShift;
            SensorCategory = SensorCategories.Image;
            OperatorCategory = OperatorCategories.Manipulators;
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
            get
            {
                // The count check is null-safe: with no list, or with an empty list, the property
                // shows an empty string instead of throwing.
                if ((InputComponents?.Count ?? 0) > 0)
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
        /// Given in the units that WorldToPixANumber accepts, converted on each run, and truncated
        /// toward zero to whole pixels.
        /// </summary>
        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.HorizontalShift))]
        public float HorizontalShift { get; set; } = 0.0f;

        /// <summary>
        /// Converted the same way as HorizontalShift and passed as the vertical pixel offset.
        /// </summary>
        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.VerticalShift))]
        public float VerticalShift { get; set; } = 0.0f;

        /// <summary>
        /// Passed straight to the native call as its circular-shift flag.
        /// </summary>
        [VariantProperty]
        [DisplayNameLocalizedML(typeof(Resources), nameof(Resources.ShiftIsCircular))]
        public bool ShiftIsCircular { get; set; } = false;

        #endregion Parameters


        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            BitmapInfo resultBitmapInfo = null;
            int ecrValue = -1;

            if ((InputComponents?.Count ?? 0) == 1)
            {
                ProcessingComponentResults2D inputResult = InputComponents[0].ComponentResults as ProcessingComponentResults2D;
                BitmapInfo inputBInfo = inputResult.BitmapInfo;
                if (inputBInfo.IsValid)
                {
                    byte[] inputBitmapByteArray = inputBInfo.BitmapByteArray;
                    int width = inputBInfo.Width;
                    int height = inputBInfo.Height;

                    // Holds one byte per pixel, so a 100×50 input gives a 5000-byte buffer for the
                    // native call to fill.
                    byte[] outputBitmap = new byte[width * height];

                    resultBitmapInfo = new BitmapInfo(outputBitmap, width, height, BindableTransform.IDENTITY_TRANSFORM);
                    resultBitmapInfo.SetCameraTransform(width, height, new HelperClasses.Point.Point3d(0f, 0f, 0f));

                    // The (int) cast truncates toward zero, so a converted value of 2.7 becomes 2
                    // pixels and -2.7 becomes -2.
                    int horzShift = (int)HelperMethods.WorldToPixANumber(inputBInfo, HorizontalShift);
                    int vertShift = (int)HelperMethods.WorldToPixANumber(inputBInfo, VerticalShift);

                    // The returned code is reported as it is in the result, and the output buffer
                    // is wrapped whatever that code is.
                    ecrValue = VisionDLLImports.op_shift(width, height, inputBitmapByteArray, horzShift, vertShift, ShiftIsCircular, FillValue.Value, outputBitmap);

                    if (outputBitmap != null)
                        resultBitmapInfo = new BitmapInfo(outputBitmap, width, height, inputBInfo.Transform);
                }
            }

            // Created on every path; an empty Pose, the list of input results and a null last
            // argument go along with the bitmap.
            ProcessingComponentResults2DParameters processingResultParameters =
              new ProcessingComponentResults2DParameters(this, inputResults.ToList(), new Pose(), resultBitmapInfo, (VISION_ECR)ecrValue, null);

            ComponentResults = new ProcessingComponentResults2D(processingResultParameters);
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.OperatorShift;
        }

        #endregion Methods
    }
}
