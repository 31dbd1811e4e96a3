/*
 * Records how many rows and columns of images a camera acquisition produced, on top of the
 * processing result's bitmap and pose. It reports the capture count as the product of the two.
 */
#region Using Directives

using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{
    public class SensorCameraResults : ProcessingComponentResults2D
    {
        #region Properties

        #region Results

        [DescriptionLocalizedML(typeof(Properties.Resources), "AcquisitionRowsDescription")]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "AcquisitionRows")]
        public int AcquisitionRows
        {
            get;
            private set;
        }

        [DescriptionLocalizedML(typeof(Properties.Resources), "AcquisitionColumnsDescription")]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "AcquisitionColumns")]
        public int AcquisitionColumns
        {
            get;
            private set;
        }

        [DescriptionLocalizedML(typeof(Properties.Resources), "AcquisitionCapturesDescription")]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "AcquisitionCaptures")]
        public int AcquisitionCaptures
        {
            // Computed on every read rather than stored, e.g. 3 rows and 4 columns give 12
            // captures; a zero in either gives 0.
            get
            {
                return this.AcquisitionRows * this.AcquisitionColumns;
            }
        }

        #endregion Results

        #endregion Properties

        #region Constructor

        internal SensorCameraResults(
            ProcessingComponentResults2DParameters processingComponentResults2DParameters,
            int acquisitionRows,
            int acquisitionColumns) :
            base(processingComponentResults2DParameters)
        {
            // The base constructors have already validated the parameters; rows and columns are
            // stored as given, without any range check.
            this.AcquisitionRows = acquisitionRows;
            this.AcquisitionColumns = acquisitionColumns;
        }

        #endregion Constructor
    }
}
