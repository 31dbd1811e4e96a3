/*
 * Holds the outcome shared by every alignment component result: which component produced it, the
 * results it derives from, its type, two execution timings, and an error code with its message.
 * All values arrive in one parameter object, which is checked and then copied in the constructor.
 * The timings stay writable inside the assembly, while the other values are fixed after
 * construction. Display names come from localized resources, and the raw microsecond timings are
 * hidden in favour of millisecond strings.
 */
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.Components;
using System;
using System.Collections.Generic;
using System.Resources;

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public abstract class AlignmentComponentResultsBase
    {
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.SourceComponent))]
        public AlignmentComponent SourceComponent { get; private set; }
        [System.ComponentModel.Browsable(false)]
        public IReadOnlyList<AlignmentComponentResultsBase> ParentResults { get; private set; }
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.AlignmentComponentType))]
        public AlignmentComponentTypes AlignmentComponentType { get; private set; }
        [System.ComponentModel.Browsable(false)]
        public long ComponentExecutionTimeUs { get; internal set; }
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.ComponentExecutionTimeMs))]
        public string ComponentExecutionTimeMs
        {
            get
            {
                // Converts microseconds to milliseconds with at most three decimals and no
                // trailing zeros: 1234567 becomes "1234.567" and 1500 becomes "1.5".
                // Int64.MinValue is not converted; it is shown as "-0.001".
                return ComponentExecutionTimeUs != Int64.MinValue ? (ComponentExecutionTimeUs / 1000d).ToString("0.###") : "-0.001";
            }
        }
        [System.ComponentModel.Browsable(false)]
        public long ProcessExecutionTimeUs { get; internal set; }
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.ProcessExecutionTimeMs))]
        public string ProcessExecutionTimeMs
        {
            get
            {
                // Same conversion as ComponentExecutionTimeMs, applied to the process timing, with
                // the same Int64.MinValue case.
                return ProcessExecutionTimeUs != Int64.MinValue ? (ProcessExecutionTimeUs / 1000d).ToString("0.###") : "-0.001";
            }
        }
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.Errorcode))]
        public VISION_ECR Errorcode { get; private set; }
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.IsInFailureCondition))]
        public virtual bool IsInFailureCondition { get { return Errorcode != VISION_ECR.VISION_OK; } }
        [DisplayNameLocalizedML(typeof(Properties.Resources), nameof(Properties.Resources.ErrorMessage))]
        public string ErrorMessage { get; private set; }

        internal AlignmentComponentResultsBase(AlignmentComponentResultsBaseParameters alignmentComponentResultsBaseParameters)
        {
            // The parameter object checks itself before anything is copied, so the assignments
            // below only run once that check returns.
            alignmentComponentResultsBaseParameters.CheckAllParametersSet();

            SourceComponent = alignmentComponentResultsBaseParameters.SourceComponent;
            ParentResults = alignmentComponentResultsBaseParameters.ParentResults;
            AlignmentComponentType = alignmentComponentResultsBaseParameters.AlignmentComponentType;
            ComponentExecutionTimeUs = alignmentComponentResultsBaseParameters.ComponentExecutionTimeUs;
            ProcessExecutionTimeUs = alignmentComponentResultsBaseParameters.ProcessExecutionTimeUs;
            Errorcode = alignmentComponentResultsBaseParameters.Errorcode;
            ErrorMessage = alignmentComponentResultsBaseParameters.ErrorMessage;
        }
    }
}
