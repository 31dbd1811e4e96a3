/*
 * Runs as an image-editor operator that forwards its input's bitmap without changing it. It reads
 * the 2D processing result of the first input component, and if that bitmap is valid, it reuses
 * the same BitmapInfo object as its own output. No native call is made, so the reported code is
 * always -1, and an invalid bitmap gives a result with no bitmap. The Input property only reports
 * which component feeds the operator.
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
using System.Threading;

namespace PriraTor.AlignmentObjects.Components.Operators
{
    [Serializable]
    public class OperatorScale : OperatorComponent
    {
        #region Fields

        private System.Drawing.Bitmap InputImage1;

        #endregion Fields

        #region Constructors

        public OperatorScale() { Initialize(); }
        public OperatorScale(string name) : base(name) { Initialize(); }
        public OperatorScale(string name, Guid guid) : base(name, guid) { Initialize(); }

        private void Initialize()
        {
            Tool = AlignmentComponentTools.OperatorScale;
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
            get
            {
                // Gives the first input's name for display, or an empty string when there are no
                // inputs.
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

        #endregion Parameters


        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            BitmapInfo resultBitmapInfo = null;
            int ecrValue = -1;

            // Reads InputComponents[0] without checking the count, so at least one input must be
            // connected before execution; any further inputs are ignored.
            BitmapInfo bitmapInfo = (InputComponents[0].ComponentResults as ProcessingComponentResults2D).BitmapInfo;
            if (bitmapInfo.IsValid)
            {
                // The same BitmapInfo instance is reused rather than rebuilt, so the output shares
                // its pixel array and transform with the upstream result.
                resultBitmapInfo = bitmapInfo;
            }

            // Built on every path with the code -1 and an empty Pose, replacing ComponentResults
            // on each run.
            ProcessingComponentResults2DParameters processingResultParameters =
             new ProcessingComponentResults2DParameters(this, inputResults.ToList(), new Pose(), resultBitmapInfo, (VISION_ECR)ecrValue, null);

            ComponentResults = new ProcessingComponentResults2D(processingResultParameters);
        }

        protected override void SetToolEnum()
        {
            Tool = AlignmentComponentTools.OperatorScale;
        }


        #endregion Methods
    }
}
