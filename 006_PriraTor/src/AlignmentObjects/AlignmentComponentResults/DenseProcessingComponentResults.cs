/*
 * Holds the pose produced by a dense processing component, on top of the shared processing result
 * checks. The constructor validates the parameters object and then copies its pose, which stays
 * fixed afterwards because the setter is private.
 */
#region Using Directives

using System.ComponentModel;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.HelperClasses;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public abstract class DenseProcessingComponentResults : ProcessingComponentResults
    {
        #region Properties

        #region Results

        [TypeConverter(typeof(PoseDataConverter))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "ResultsPose")]
        public Pose ResultsPose
        {
            get;
            private set;
        }

        #endregion Results

        #endregion Properties

        #region Constructor

        internal DenseProcessingComponentResults(DenseProcessingComponentResultsParameters denseProcessingComponentResultsParameters) :
            base(denseProcessingComponentResultsParameters)
        {
            // This virtual call reaches the parameters' override, which throws ArgumentException
            // when ResultsPose is null, so a constructed instance never holds a null pose.
            denseProcessingComponentResultsParameters.CheckAllParametersSet();
            this.ResultsPose = denseProcessingComponentResultsParameters.ResultsPose;
        }

        #endregion Constructor
    }
}
