/*
 * Wraps a VisionPro ellipse-finding tool behind the same detector-driver contract used for circles
 * and lines. A greyscale image goes in, Run fits an ellipse, and the fitted ellipse becomes a
 * transform whose translation is its centre and whose rotation is its own rotation. The caliper
 * scores of found sub-results give a quality value. All members share one private tool field. That
 * field is created new, rebuilt from serialized bytes, swapped through UpdateCogTool, or released
 * on Dispose. The expected elliptical arc in the run parameters sets the search-region centre and
 * orientation when it is present.
 */
using System;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using ScanPackHelper;

namespace PriraTor.AlignmentObjects.CognexDrivers.Drivers
{
    /// <summary>
    /// Driver class used to find ellipses in an image using a Cognex CogFindEllipse tool.
    /// </summary>
    public class CognexFindEllipseDriver : CognexVisionProDetectorDriver<CogFindEllipseResults>, ICognexSerializable, ICognexDeserializable
    {
        /// <summary>
        /// Null after a failed deserialization or ClearTool; SetInputImage's callback,
        /// ClearInputImage and Run dereference it directly.
        /// </summary>
        private CogFindEllipseTool _findEllipseTool;

        /// <summary>
        /// Private here, unlike the other drivers, but it carries the same disposal check before
        /// returning the field.
        /// </summary>
        private CogFindEllipseTool FindEllipseTool
        {
            get
            {
                ThrowIfDisposed();
                return _findEllipseTool;
            }
        }

        internal CogFindEllipseResults FindEllipseResults
        {
            get
            {
                ThrowIfDisposed();
                return _findEllipseTool?.Results;
            }
        }

        internal override CogToolBase CogTool => FindEllipseTool;

        internal CognexFindEllipseDriver()
        {
            _findEllipseTool = new CogFindEllipseTool();
        }

        /// <summary>
        /// Construction from bytes never throws on bad data: the error goes to
        /// SetDeserializationError and the tool is left null.
        /// </summary>
        internal CognexFindEllipseDriver(byte[] serializedObject)
        {
            TryCreateToolFromSerialization(serializedObject);
        }

        internal static CognexFindEllipseDriver Create()
        {
            return new CognexFindEllipseDriver();
        }

        private bool TryCreateToolFromSerialization(byte[] bytes)
        {
            ThrowIfDisposed();
            // The field receives the helper's out value directly and is reset to null below on
            // failure.
            bool result = CognexSerializationHelper.TryDeserialize(bytes, out _findEllipseTool, out string errorMessage);
            if (result)
            {
                SetDeserializationSuccess();
                return result;
            }
            SetDeserializationError(errorMessage);
            _findEllipseTool = null;
            return result;
        }

        internal override void SetInputImage(CognexImageInput input)
        {
            // Only the storing of the greyscale image the base method hands over is done here.
            SetGreyscaleInputImage(input, delegate (CogImage8Grey grey)
            {
                _findEllipseTool.InputImage = grey;
            });
        }

        internal override void ClearInputImage()
        {
            ThrowIfDisposed();
            _findEllipseTool.InputImage = null;
        }

        internal override bool Run()
        {
            ThrowIfDisposed();
            _findEllipseTool.Run();
            // True only when at least one sub-result exists; a null Results compares as false.
            return _findEllipseTool.Results?.Count > 0;
        }

        public override CogFindEllipseResults GetBestResult()
        {
            // Returns the whole collection as the best result, or null when no points were used or
            // no ellipse was fitted; GetResultLocation relies on this check because it does not
            // null-check.
            if (FindEllipseResults == null || FindEllipseResults.NumPointsUsed == 0 || FindEllipseResults.GetEllipse() == null)
            {
                return null;
            }
            return FindEllipseResults;
        }

        public override CogTransform2DLinear GetResultLocation(CogFindEllipseResults bestResult)
        {
            // Throws if bestResult is null; obtain it from GetBestResult first.
            CogEllipse ellipse = bestResult.GetEllipse();
            return EllipsePositionAsTransform(ellipse);
        }

        private CogTransform2DLinear EllipsePositionAsTransform(CogEllipse ellipse)
        {
            // Unlike a circle, an ellipse has an orientation, so the result keeps it: centre (50,
            // 40) with rotation 0.3 rad gives translation (50, 40) and rotation 0.3.
            return new CogTransform2DLinear
            {
                TranslationX = ellipse.CenterX,
                TranslationY = ellipse.CenterY,
                Rotation = ellipse.Rotation
            };
        }

        public override ICogImage GetInputImage()
        {
            ThrowIfDisposed();
            return FindEllipseTool?.InputImage;
        }

        public override double GetScore(CogFindEllipseResults result)
        {
            ThrowIfDisposed();
            // Mean caliper score over sub-results marked Found.
            return CognexScoreHelper.GetAverageCaliperScore(result, (CogFindEllipseResult r) => r.Found, (CogFindEllipseResult r) => r.CaliperResults);
        }

        internal override void UpdateCogTool<TTool>(TTool updatedTool)
        {
            ThrowIfDisposed();
            CogFindEllipseTool obj = updatedTool as CogFindEllipseTool;
            if (obj == null)
            {
                throw new InvalidCastException($"Expected CogTool of type {_findEllipseTool.GetType().Name}");
            }
            _findEllipseTool = obj;
        }

        public override Point2d GetUnitVector(Xform_3d_type inputLocation)
        {
            ThrowIfDisposed();
            CogTransform2DLinear expectedLocation = GetExpectedLocation(inputLocation);
            // Turns the expected rotation into a direction: 0.3 rad gives about (0.955, 0.296).
            return new Point2d(Math.Cos(expectedLocation.Rotation), Math.Sin(expectedLocation.Rotation));
        }

        public override void UpdateScoringFromResult(CogFindEllipseResults result)
        {
            ThrowIfDisposed();
            if (result != null && _findEllipseTool?.RunParams?.CaliperRunParams != null)
            {
                // Restricted to sub-results both found and used in the final fit, so outliers the
                // fit rejected do not shift contrast scoring.
                UpdateContrastScorerFromSubResults(result, (CogFindEllipseResult r) => r.Found && r.Used, (CogFindEllipseResult r) => r.CaliperResults, _findEllipseTool.RunParams.CaliperRunParams);
            }
        }

        public override CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation)
        {
            ThrowIfDisposed();
            // Falls back to the input point's X and Y with zero rotation when no expected arc is
            // configured.
            if (FindEllipseTool?.RunParams?.ExpectedEllipticalArc == null)
            {
                return new CogTransform2DLinear
                {
                    TranslationX = (double)inputLocation.X,
                    TranslationY = (double)inputLocation.Y,
                    Rotation = 0.0
                };
            }
            CogEllipticalArc expectedEllipticalArc = FindEllipseTool.RunParams.ExpectedEllipticalArc;
            // Centre and rotation come from the configured expected arc, so the search region
            // follows its orientation.
            return new CogTransform2DLinear
            {
                TranslationX = expectedEllipticalArc.CenterX,
                TranslationY = expectedEllipticalArc.CenterY,
                Rotation = expectedEllipticalArc.Rotation
            };
        }

        protected override void Dispose(bool disposing)
        {
            // Tool disposal runs in the first delegate, and the base class cleanup runs in the
            // second.
            PerformDispose(disposing, delegate
            {
                DisposeAndNull(ref _findEllipseTool);
            }, delegate
            {
                base.Dispose(disposing);
            });
        }

        public byte[] GetSerialization()
        {
            ThrowIfDisposed();
            // The result reflects any scorer changes made to the caliper run parameters.
            return CognexSerializationHelper.Serialize(_findEllipseTool);
        }

        public bool TryDeserializeTool(byte[] bytes, out string errorMessage)
        {
            DisposeAndNull(ref _findEllipseTool);
            // Releases the current tool before loading; no ThrowIfDisposed call and no success or
            // error status update, unlike the constructor.
            return CognexSerializationHelper.TryDeserialize(bytes, out _findEllipseTool, out errorMessage);
        }

        public void ClearTool()
        {
            // Drops the reference only; the tool is not disposed.
            _findEllipseTool = null;
        }
    }
}
