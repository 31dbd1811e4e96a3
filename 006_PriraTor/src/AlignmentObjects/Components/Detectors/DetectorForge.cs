/*
 * Declares an internal pattern-matching detector that only stores an area of interest and exposes
 * a training-image event. It has no constructors of its own, so _aoi starts null and Aoi reads
 * null until assigned, and running it raises NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.HelperClasses;
using System.ComponentModel;
using System.Drawing.Design;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.Components.Interfaces;
using PriraTor.AlignmentObjects.DataConverters;
using PriraTor.AlignmentObjects.HelperClasses.SpatialRegion;
using PriraTor.EVRARIACommon.Events;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.Components.Detectors
{
    [Serializable]
    class DetectorForge : DetectorComponent, IPatternMatcher, IAoiComponent
    {
        private SpatialRegion2d _aoi;

        [VariantProperty]
        [TypeConverter(typeof(CommonDataConverter))]
        [DisplayNameLocalizedML(typeof(Properties.Resources), "DetectorWithAoiDisplayName")]
        [DescriptionLocalizedML(typeof(Properties.Resources), "DetectorWithAoiDescription")]
        public SpatialRegion2d Aoi
        {
            get { return _aoi; }
            set
            {
                // Assigns only when the new value differs, so setting the same region leaves the
                // field untouched.
                if (_aoi != value)
                {
                    _aoi = value;
                }
            }
        }

        public event GenericDelegate TrainingImageUpdated;

        // Completed only as far as its callers need: nothing creates or runs a forge detector.
        public DisplayImage GetTrainingImage() => null;

        protected override void SetToolEnum()
        {
        }

        protected override void PrimaryExecutionVarientSpecific(IReadOnlyList<AlignmentComponentResultsBase> inputResults, CancellationToken cancellationToken)
        {
            // Execution always throws, with this class's name as the exception message, so no
            // ComponentResults are ever produced here.
            throw new NotSupportedException(nameof(DetectorForge));
        }
    }
}
