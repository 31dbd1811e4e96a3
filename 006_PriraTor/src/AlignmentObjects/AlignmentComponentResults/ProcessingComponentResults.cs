/*
 * Common base for processing-component results; it adds no data of its own and only makes the
 * constructor validate the parameters object after the shared base has consumed it.
 */
#region Using Directives

using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public abstract class ProcessingComponentResults : AlignmentComponentResultsBase
    {
        #region Constructor

        internal ProcessingComponentResults(ProcessingComponentResultsParameters processingComponentResultsParameters) :
            base(processingComponentResultsParameters)
        {
            processingComponentResultsParameters.CheckAllParametersSet();
        }

        #endregion Constructor
    }
}
