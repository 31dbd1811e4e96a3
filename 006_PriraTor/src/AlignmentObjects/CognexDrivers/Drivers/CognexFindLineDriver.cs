/*
 * Wraps a VisionPro line-finding tool so the pipeline can locate an edge line in a greyscale
 * image. It reports the line as a transform at the segment midpoint carrying the segment's
 * rotation, plus an average caliper score. One private tool field is shared by all members. It is
 * created, deserialized, replaced or disposed through the same paths as the circle and ellipse
 * drivers. Unlike those drivers, GetUnitVector returns the direction perpendicular to the line. It
 * prefers the fitted segment from the last run over the expected location, and it falls back to
 * (1, 0) when there is no expected location.
 */
using System;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.CognexDrivers.Drivers
{
    /// <summary>
    /// Driver class used to find lines in an image using a Cognex CogFindLine tool.
    /// </summary>
    public class CognexFindLineDriver : CognexVisionProDetectorDriver<CogFindLineResults>, ICognexSerializable, ICognexDeserializable
    {
        /// <summary>
        /// Null after failed deserialization or ClearTool; SetInputImage's callback,
        /// ClearInputImage and Run use it without a null check.
        /// </summary>
        private CogFindLineTool _findLineTool;

        internal CogFindLineTool FindLineTool
        {
            get
            {
                ThrowIfDisposed();
                return _findLineTool;
            }
        }

        internal CogFindLineResults FindLineResults
        {
            get
            {
                ThrowIfDisposed();
                return _findLineTool?.Results;
            }
        }

        internal override CogToolBase CogTool => FindLineTool;

        internal CognexFindLineDriver()
        {
            _findLineTool = new CogFindLineTool();
        }

        /// <summary>
        /// Bad bytes leave the tool null and record the error via SetDeserializationError instead
        /// of throwing.
        /// </summary>
        internal CognexFindLineDriver(byte[] serializedObject)
        {
            TryCreateToolFromSerialization(serializedObject);
        }

        internal static CognexFindLineDriver Create()
        {
            return new CognexFindLineDriver();
        }

        private bool TryCreateToolFromSerialization(byte[] bytes)
        {
            ThrowIfDisposed();
            // The out argument targets the field itself; on failure it is explicitly nulled again
            // below.
            bool result = CognexSerializationHelper.TryDeserialize(bytes, out _findLineTool, out string errorMessage);
            if (result)
            {
                SetDeserializationSuccess();
                return result;
            }
            SetDeserializationError(errorMessage);
            _findLineTool = null;
            return result;
        }

        internal override void SetInputImage(CognexImageInput input)
        {
            // The greyscale image comes from the base method; this callback only assigns it to the
            // tool.
            SetGreyscaleInputImage(input, delegate (CogImage8Grey grey)
            {
                _findLineTool.InputImage = grey;
            });
        }

        internal override void ClearInputImage()
        {
            ThrowIfDisposed();
            _findLineTool.InputImage = null;
        }

        internal override bool Run()
        {
            ThrowIfDisposed();
            _findLineTool.Run();
            // Reports success when at least one sub-result exists; null Results yields false.
            return _findLineTool.Results?.Count > 0;
        }

        public override CogFindLineResults GetBestResult()
        {
            // Gives the whole results collection, or null when the fit used no points or produced
            // no segment.
            if (FindLineResults == null || FindLineResults.NumPointsUsed == 0 || FindLineResults.GetLineSegment() == null)
            {
                return null;
            }
            return FindLineResults;
        }

        public override double GetScore(CogFindLineResults results)
        {
            ThrowIfDisposed();
            // Average caliper score across sub-results flagged Found.
            return CognexScoreHelper.GetAverageCaliperScore(results, (CogFindLineResult r) => r.Found, (CogFindLineResult r) => r.CaliperResults);
        }

        public override CogTransform2DLinear GetResultLocation(CogFindLineResults bestResult)
        {
            ThrowIfDisposed();
            CogLineSegment lineSegment = bestResult.GetLineSegment();
            // Unlike the circle and ellipse drivers, a result without a segment yields null
            // instead of throwing, though a null bestResult still throws.
            if (lineSegment == null)
            {
                return null;
            }
            // Example: a segment from (0, 0) to (100, 0) gives translation (50, 0) and rotation 0.
            return new CogTransform2DLinear
            {
                TranslationX = lineSegment.MidpointX,
                TranslationY = lineSegment.MidpointY,
                Rotation = lineSegment.Rotation
            };
        }

        public override ICogImage GetInputImage()
        {
            ThrowIfDisposed();
            return _findLineTool?.InputImage;
        }

        internal override void UpdateCogTool<TTool>(TTool updatedTool)
        {
            ThrowIfDisposed();
            CogFindLineTool obj = updatedTool as CogFindLineTool;
            if (obj == null)
            {
                throw new InvalidCastException($"Expected CogTool of type {_findLineTool.GetType().Name}");
            }
            _findLineTool = obj;
        }

        public override Point2d GetUnitVector(Xform_3d_type inputLocation)
        {
            ThrowIfDisposed();
            CogTransform2DLinear expectedLocation = GetExpectedLocation(inputLocation);
            // With no expected location there is no orientation to use, so a fixed +X direction is
            // returned.
            if (expectedLocation == null)
            {
                return new Point2d(1.0, 0.0);
            }
            // The last run's fitted segment, when present, overrides the expected rotation, so the
            // result depends on whether Run has produced a line.
            CogLineSegment lineSegment = FindLineResults?.GetLineSegment();
            // Adding π/2 gives the line's normal: a horizontal segment at rotation 0 yields angle
            // π/2 and vector (0, 1).
            double num = ((lineSegment != null) ? lineSegment.Rotation : expectedLocation.Rotation) + Math.PI / 2.0;
            return new Point2d(Math.Cos(num), Math.Sin(num));
        }

        public override void UpdateScoringFromResult(CogFindLineResults result)
        {
            ThrowIfDisposed();
            if (result != null && _findLineTool?.RunParams?.CaliperRunParams != null)
            {
                // Only calipers found and used in the fit update the contrast scorer, which
                // receives this tool's caliper run parameters.
                UpdateContrastScorerFromSubResults(result, (CogFindLineResult r) => r.Found && r.Used, (CogFindLineResult r) => r.CaliperResults, _findLineTool.RunParams.CaliperRunParams);
            }
        }

        public override CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation)
        {
            ThrowIfDisposed();
            // Read through the field, so a null tool falls back to the input location instead of
            // throwing.
            CogLineSegment expectedLineSegment = _findLineTool?.RunParams?.ExpectedLineSegment;
            if (expectedLineSegment == null)
            {
                return new CogTransform2DLinear
                {
                    TranslationX = (double)inputLocation.X,
                    TranslationY = (double)inputLocation.Y,
                    Rotation = 0.0
                };
            }
            // The search region is centred on the expected segment's midpoint and keeps its
            // rotation.
            return new CogTransform2DLinear
            {
                TranslationX = expectedLineSegment.MidpointX,
                TranslationY = expectedLineSegment.MidpointY,
                Rotation = expectedLineSegment.Rotation
            };
        }

        protected override void Dispose(bool disposing)
        {
            // The first delegate releases and nulls the tool; the second calls base disposal.
            PerformDispose(disposing, delegate
            {
                DisposeAndNull(ref _findLineTool);
            }, delegate
            {
                base.Dispose(disposing);
            });
        }

        public byte[] GetSerialization()
        {
            ThrowIfDisposed();
            // Serializes the tool as currently configured, including scorer updates.
            return CognexSerializationHelper.Serialize(_findLineTool);
        }

        public bool TryDeserializeTool(byte[] bytes, out string errorMessage)
        {
            DisposeAndNull(ref _findLineTool);
            // Disposes the old tool before loading. Status is reported only through the return
            // value and errorMessage, with no disposal check.
            return CognexSerializationHelper.TryDeserialize(bytes, out _findLineTool, out errorMessage);
        }

        public void ClearTool()
        {
            // Only nulls the reference; the tool is not disposed.
            _findLineTool = null;
        }
    }
}
