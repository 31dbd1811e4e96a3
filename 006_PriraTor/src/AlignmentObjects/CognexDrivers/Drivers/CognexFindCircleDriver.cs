/*
 * Wraps a VisionPro circle-finding tool so the alignment pipeline can give it a greyscale image,
 * run it, and read back the fitted circle's centre as a position transform, together with an
 * average caliper score. Every member works through one private tool field. That field is filled
 * by one of three paths: the parameterless constructor, the byte-array constructor or
 * TryDeserializeTool. UpdateCogTool can replace it, and Dispose releases it. A run goes
 * SetInputImage, then Run, then GetBestResult, and that result is passed to GetResultLocation,
 * GetScore and UpdateScoringFromResult. A circle carries no orientation, so the transform built
 * from a fitted or expected arc always has rotation 0.
 */
using System;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.CognexDrivers.Drivers
{
    /// <summary>
    /// Driver class used to find circles in an image using a Cognex CogFindCircle tool.
    /// </summary>
    public class CognexFindCircleDriver : CognexVisionProDetectorDriver<CogFindCircleResults>, ICognexSerializable, ICognexDeserializable
    {
        /// <summary>
        /// Null after a failed deserialization or ClearTool; the members that dereference it
        /// directly need a tool set again first.
        /// </summary>
        private CogFindCircleTool _findCircleTool;

        internal CogFindCircleTool FindCircleTool
        {
            get
            {
                ThrowIfDisposed();
                return _findCircleTool;
            }
        }

        internal CogFindCircleResults FindCircleResults
        {
            get
            {
                ThrowIfDisposed();
                return _findCircleTool?.Results;
            }
        }

        /// <summary>
        /// Goes through the disposal-checking property, so base-class access to the tool after
        /// Dispose hits ThrowIfDisposed.
        /// </summary>
        internal override CogToolBase CogTool => FindCircleTool;

        internal CognexFindCircleDriver()
        {
            _findCircleTool = new CogFindCircleTool();
        }

        /// <summary>
        /// A bad byte array does not throw here: the failure is recorded through
        /// SetDeserializationError and the tool stays null, so the caller must check the
        /// deserialization status before use.
        /// </summary>
        internal CognexFindCircleDriver(byte[] serializedObject)
        {
            TryCreateToolFromSerialization(serializedObject);
        }

        internal static CognexFindCircleDriver Create()
        {
            return new CognexFindCircleDriver();
        }

        private bool TryCreateToolFromSerialization(byte[] bytes)
        {
            ThrowIfDisposed();
            // The out argument writes straight into the field; on failure, whatever the helper
            // left there is discarded below.
            bool result = CognexSerializationHelper.TryDeserialize(bytes, out _findCircleTool, out string errorMessage);
            if (result)
            {
                SetDeserializationSuccess();
                return result;
            }
            SetDeserializationError(errorMessage);
            _findCircleTool = null;
            return result;
        }

        internal override void SetInputImage(CognexImageInput input)
        {
            // The base method supplies a CogImage8Grey to this callback, which only stores it as
            // the tool's input.
            SetGreyscaleInputImage(input, delegate (CogImage8Grey grey)
            {
                _findCircleTool.InputImage = grey;
            });
        }

        internal override void ClearInputImage()
        {
            ThrowIfDisposed();
            _findCircleTool.InputImage = null;
        }

        internal override bool Run()
        {
            ThrowIfDisposed();
            _findCircleTool.Run();
            // A null Results makes the lifted comparison false, so an empty run reports failure
            // instead of throwing.
            return _findCircleTool.Results?.Count > 0;
        }

        public override CogFindCircleResults GetBestResult()
        {
            // The "best" result is the whole results collection; it is rejected when the fit used
            // zero points or produced no arc, so callers must null-check before calling
            // GetResultLocation.
            if (FindCircleResults == null || FindCircleResults.NumPointsUsed == 0 || FindCircleResults.GetCircularArc() == null)
            {
                return null;
            }
            return FindCircleResults;
        }

        public override CogTransform2DLinear GetResultLocation(CogFindCircleResults bestResult)
        {
            // bestResult is not null-checked here; it must come from a non-null GetBestResult.
            CogCircularArc arc = bestResult.GetCircularArc();
            return ArcPositionAsTransform(arc);
        }

        private CogTransform2DLinear ArcPositionAsTransform(CogCircularArc arc)
        {
            // Example: an arc centred at (120.5, 80) yields translation (120.5, 80) and rotation
            // 0.
            return new CogTransform2DLinear
            {
                TranslationX = arc.CenterX,
                TranslationY = arc.CenterY,
                Rotation = 0.0
            };
        }

        public override ICogImage GetInputImage()
        {
            ThrowIfDisposed();
            return FindCircleTool?.InputImage;
        }

        public override double GetScore(CogFindCircleResults result)
        {
            ThrowIfDisposed();
            // Averages caliper scores over the sub-results flagged Found; unfound calipers do not
            // lower the average.
            return CognexScoreHelper.GetAverageCaliperScore(result, (CogFindCircleResult r) => r.Found, (CogFindCircleResult r) => r.CaliperResults);
        }

        internal override void UpdateCogTool<TTool>(TTool updatedTool)
        {
            ThrowIfDisposed();
            CogFindCircleTool obj = updatedTool as CogFindCircleTool;
            if (obj == null)
            {
                throw new InvalidCastException($"Expected CogTool of type {_findCircleTool.GetType().Name}");
            }
            _findCircleTool = obj;
        }

        public override Point2d GetUnitVector(Xform_3d_type inputLocation)
        {
            ThrowIfDisposed();
            CogTransform2DLinear expectedLocation = GetExpectedLocation(inputLocation);
            // Direction comes only from the expected location's rotation: 0 gives (1, 0), and π/2
            // gives (0, 1).
            return new Point2d(Math.Cos(expectedLocation.Rotation), Math.Sin(expectedLocation.Rotation));
        }

        public override void UpdateScoringFromResult(CogFindCircleResults result)
        {
            ThrowIfDisposed();
            if (result != null && _findCircleTool?.RunParams?.CaliperRunParams != null)
            {
                // Only calipers that were both found and used in the fit feed the contrast scorer,
                // which receives the tool's own caliper run parameters, so later runs and
                // serializations see the update.
                UpdateContrastScorerFromSubResults(result, (CogFindCircleResult r) => r.Found && r.Used, (CogFindCircleResult r) => r.CaliperResults, _findCircleTool.RunParams.CaliperRunParams);
            }
        }

        public override CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation)
        {
            ThrowIfDisposed();
            // With no expected arc configured, the search region is centred on the input X and Y
            // with rotation 0; Z is ignored.
            if (FindCircleTool?.RunParams?.ExpectedCircularArc == null)
            {
                return new CogTransform2DLinear
                {
                    TranslationX = (double)inputLocation.X,
                    TranslationY = (double)inputLocation.Y,
                    Rotation = 0.0
                };
            }
            CogCircularArc expectedCircularArc = FindCircleTool.RunParams.ExpectedCircularArc;
            return ArcPositionAsTransform(expectedCircularArc);
        }

        protected override void Dispose(bool disposing)
        {
            // The first delegate releases and nulls the tool; the second chains to the base
            // disposal.
            PerformDispose(disposing, delegate
            {
                DisposeAndNull(ref _findCircleTool);
            }, delegate
            {
                base.Dispose(disposing);
            });
        }

        public byte[] GetSerialization()
        {
            ThrowIfDisposed();
            // Captures the tool's current state, including caliper parameters changed by
            // UpdateScoringFromResult.
            return CognexSerializationHelper.Serialize(_findCircleTool);
        }

        public bool TryDeserializeTool(byte[] bytes, out string errorMessage)
        {
            // The old tool is released first. Unlike the constructor path, this neither checks
            // disposal nor records success or error status; failure is reported only through the
            // return value and errorMessage.
            DisposeAndNull(ref _findCircleTool);
            return CognexSerializationHelper.TryDeserialize(bytes, out _findCircleTool, out errorMessage);
        }

        public void ClearTool()
        {
            // Clears the reference without disposing the tool object.
            _findCircleTool = null;
        }
    }
}
