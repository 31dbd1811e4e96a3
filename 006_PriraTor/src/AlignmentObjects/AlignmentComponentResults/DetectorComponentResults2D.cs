/*
 * Extends the detector result with the 2D area-of-interest location and size and the drawing data
 * used to render the detection. All three come from the parameters object, after the base
 * constructor has already decided pass or fail.
 */
#region Using Directives

using System.ComponentModel;
using System.Drawing;
using PriraTor.AlignmentObjects.AlignmentComponentResults.ResultsParameters;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;

#endregion Using Directives

namespace PriraTor.AlignmentObjects.AlignmentComponentResults
{

    public class DetectorComponentResults2D : DetectorComponentResults
    {
        #region Properties

        #region Results

        [Browsable(false)]
        public Point2d DetectorAoiLocation
        {
            get;
            private set;
        }

        [Browsable(false)]
        public DetectorComponentDrawingResults DrawingResults
        {
            get;
            // Unlike the other properties, this one has an internal setter, so code in the same
            // assembly can replace the drawing data after construction.
            internal set;
        }

        [Browsable(false)]
        public SizeF DetectorAoiSize
        {
            get;
            private set;
        }
        #endregion Results

        #endregion Properties

        #region Constructor

        internal DetectorComponentResults2D(
            DetectorComponentResults2DParameters detectorComponentResults2DParameters, Xform_3d_type transform) :
            base(detectorComponentResults2DParameters)
        {
            // Revalidates the parameters before the area-of-interest values and drawing data are
            // copied from them.
            detectorComponentResults2DParameters.CheckAllParametersSet();
            this.DetectorAoiLocation = detectorComponentResults2DParameters.DetectorAoiLocation;
            this.DetectorAoiSize = detectorComponentResults2DParameters.DetectorAoiSize;
            this.DrawingResults = detectorComponentResults2DParameters.DrawingResults;
        }

        #endregion Constructor
    }
}
