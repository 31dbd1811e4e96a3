/*
 * Base for detector drivers that locate a feature in an image and report it as a 2D pose in world
 * coordinates. It can hold an expected location: GetExpectedLocation returns the stored transform,
 * or, when none is stored, asks the subclass's GetSearchRegionCenter for one built from the
 * translation of the 3D input location. Subclasses supply the best result, its pose and its score.
 * The static helpers let a subclass retune the first contrast scorer of caliper run parameters
 * from the edges it actually found.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Implementation;
using System.Diagnostics.CodeAnalysis;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.Properties;
using ScanPackHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.CognexDrivers.Base
{
    /// <summary>
    /// Single-responsibility: locate features in images (Blob, PatMax, Caliper).
    /// </summary>
    [SuppressMessage ("ReSharper", "Unity.PerformanceCriticalCodeInvocation")]
    public abstract class CognexVisionProDetectorDriver<TResult> : CognexVisionProDriver, ICognexDetectorDriver<TResult>
                                                                   where TResult : CogObjectBase
    {
        #region Private Fields

        internal const double ContrastScorerX0Factor = 0.95;
        /// <summary>
        /// Null means no expected location is stored, so GetExpectedLocation computes the search
        /// region center on every call.
        /// </summary>
        protected CogTransform2DLinear _expectedLocationInWorld;

        #endregion

        #region Constructors
        public CognexVisionProDetectorDriver()
        {
            _expectedLocationInWorld = null;
        }

        #endregion Constructors

        #region ICognexAlignmentDriver Interface

        public abstract TResult GetBestResult();

        public virtual CogTransform2DLinear GetExpectedLocation(Xform_3d_type inputLocation)
        {
            ThrowIfDisposed();
            if (_expectedLocationInWorld == null)
            {
                // Only the translation Dx, Dy, Dz is carried over; the rest of the input location
                // is not used here.
                var point = new Point3d (inputLocation.Dx, inputLocation.Dy, inputLocation.Dz);
                return GetSearchRegionCenter (point);
            }
            else
            {
                return _expectedLocationInWorld;
            }
        }

        public virtual void SetExpectedLocation(CogTransform2DLinear expectedLocation, bool showPopupError)
        {
            ThrowIfDisposed();
            if (expectedLocation == null)
            {
                _expectedLocationInWorld = null; //Set to null so it will be recalculated next time its needed.
                // The stored value is cleared whether or not the popup is shown.
                if (showPopupError)
                {
                    MessageBox.Show (Resources.ExpectedLocationInvalid, Resources.ExpectedLocationInvalid,
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                _expectedLocationInWorld = expectedLocation;
            }
        }

        public abstract ICogImage GetInputImage();

        //Gets the calibrated result location in world coordinates
        public abstract CogTransform2DLinear GetResultLocation(TResult bestResult);

        //Gets the score of the result
        public abstract double GetScore(TResult result);

        /// <summary>
        /// Does nothing by default; a detector that retunes its scoring from a result overrides it.
        /// </summary>
        public virtual void UpdateScoringFromResult(TResult result)
        {
        }

        /// <summary>
        /// Averages the absolute Edge0 contrast of the best caliper result from each usable
        /// sub-result and passes the average to UpdateContrastScorerX0. A sub-result is left out of
        /// the average when it is null, when isUsable rejects it, or when no best result with an
        /// Edge0 comes back.
        /// </summary>
        protected static void UpdateContrastScorerFromSubResults<TSubResult>(
            IEnumerable subResults,
            Func<TSubResult, bool> isUsable,
            Func<TSubResult, CogCaliperResults> getCaliperResults,
            CogCaliper caliperRunParams)
        {
            if (caliperRunParams == null)
            {
                return;
            }
            double sum = 0;
            int count = 0;

            foreach (TSubResult g in subResults)
            {
                if (g == null)
                {
                    continue;
                }
                if (!isUsable (g))
                {
                    continue;
                }
                var calipers = getCaliperResults (g);
                var best = CognexScoreHelper.SortCaliperResultsByScore (calipers);
                if (best?.Edge0 != null)
                {
                    sum += Math.Abs (best.Edge0.Contrast);
                    count++;
                }
            }

            if (count > 0)
            {
                // Example: contrasts 40 and -60 give a sum of 100 over 2, so 50, and x0 becomes
                // 47.5. If no edge was counted, the scorer is left unchanged.
                var avgContrast = sum / count;
                UpdateContrastScorerX0 (caliperRunParams, avgContrast);
            }
        }

        /// <summary>
        /// Sets x0 of the first contrast scorer to 0.95 times the given contrast and keeps its
        /// other four parameters. A contrast of zero or less changes nothing.
        /// </summary>
        protected static void UpdateContrastScorerX0(CogCaliper caliperRunParams, double contrast)
        {
            if (caliperRunParams == null || contrast <= 0)
            {
                return;
            }

            var scorers = caliperRunParams.SingleEdgeScorers;
            if (scorers == null)
            {
                return;
            }

            for (int i = 0; i < scorers.Count; i++)
            {
                if (!(scorers[i] is CogCaliperScorerContrast contScorer))
                {
                    continue;
                }

                contScorer.GetXYParameters (out double x0, out double y0, out double x1, out double y1, out double sigma);
                x0 = contrast * ContrastScorerX0Factor;
                contScorer.SetXYParameters (x0, y0, x1, y1, sigma);
                // Stops after the first contrast scorer, so any later contrast scorers keep their
                // values.
                break;
            }
        }
        #endregion

        #region 3D->2D Projection

        /// <summary>
        /// Returns a 2D unit vector by rotating (1,0) by the rotation angle of input location
        /// </summary>
        public abstract Point2d GetUnitVector(Xform_3d_type inputLocation);

        /// <summary>
        /// Maps a 3D input location to the 2D transform that GetExpectedLocation falls back on when
        /// no expected location is stored.
        /// </summary>
        public abstract CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation);

        #endregion 3D->2D Projection
    }
}
