/*
 * Wraps a VisionPro PatMax alignment tool as a detector driver that can be serialized,
 * deserialized, run on an image and queried for its best match. The driver owns its tool: one
 * constructor creates a new tool and the other rebuilds it from bytes through TryDeserialize.
 * UpdateCogTool swaps the tool and Dispose releases it. After Run, GetBestResult picks the
 * highest-scoring match and GetResultLocation returns its pose. The trained pattern supplies a
 * preview bitmap of its coarse and fine features, and SetExpectedLocation stores the pattern
 * origin as the expected location.
 */
using System.Diagnostics.CodeAnalysis;
using Cognex.VisionPro;
using Cognex.VisionPro.Implementation;
using Cognex.VisionPro.PMAlign;
using ScanPackHelper;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.UI;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using PriraTor.EVRARIACommon;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PriraTor.AlignmentObjects.CognexDrivers.Drivers
{
    [SuppressMessage ("ReSharper", "Unity.PerformanceCriticalCodeInvocation")]
    public class CognexPatMaxDriver : CognexVisionProDetectorDriver<CogPMAlignResult>, ICognexSerializable, ICognexDeserializable
    {
        #region Private Fields

        /// <summary>
        /// The single tool this driver owns. It is null after a failed deserialization, after
        /// ClearTool, or after disposal.
        /// </summary>
        private CogPMAlignTool _pmTool;

        #endregion Private Fields

        #region Internal Properties

        internal CogPMAlignResults PMResults
        {
            get
            {
                ThrowIfDisposed();
                return _pmTool?.Results;
            }
        }

        internal CogPMAlignTool PMTool
        {
            get
            {
                ThrowIfDisposed();
                return _pmTool;
            }
        }

        internal bool IsTrained
        {
            get
            {
                ThrowIfDisposed();
                // False when the tool or its pattern is missing, and not only when the pattern is
                // untrained.
                return _pmTool?.Pattern?.Trained ?? false;
            }
        }

        internal override CogToolBase CogTool => _pmTool;

        #endregion Internal Properties

        #region Constructors

        internal CognexPatMaxDriver () { _pmTool = new CogPMAlignTool (); }
        /// <summary>
        /// Does not create a tool first. On success TryDeserialize fills _pmTool through the out
        /// parameter; on failure it leaves the driver invalid, so callers check IsValid afterwards.
        /// </summary>
        internal CognexPatMaxDriver (byte[] serializedPatMaxObject) { TryDeserialize (serializedPatMaxObject); }

        #endregion Constructors

        #region Factory Methods

        internal static CognexPatMaxDriver Create () { return new CognexPatMaxDriver (); }

        #endregion Factory Methods

        #region Fail-Silent Methods

        /// <summary>
        /// Returns a serialized copy of the current PatMax tool.
        /// </summary>
        public byte[] GetSerialization()
        {
            ThrowIfDisposed();
            return CognexSerializationHelper.Serialize(_pmTool);
        }

        #endregion Fail-Silent Methods

        #region Method Overrides

        internal override void SetInputImage(CognexImageInput input)
        {
            base.SetInputImage(input);
            // The base call has already rejected a null input or image, so the tool gets the image
            // in whatever format it has.
            _pmTool.InputImage = input.CogImage;
        }

        internal override void ClearInputImage()
        {
            ThrowIfDisposed();
            _pmTool.InputImage = null;
        }

        internal override bool Run()
        {
            ThrowIfDisposed();
            _pmTool.Run();
            // True only when the run produced at least one match.
            return _pmTool?.Results?.Count > 0;
        }

        #endregion Method Overrides

        #region ICognexDetectorDriver<CogPMAlignResult> Methods

        public override CogPMAlignResult GetBestResult()
        {
            ThrowIfDisposed();
            if (PMResults == null)
            {
                return null;
            }
            // EnumerateResults copies the PatMax results into a typed list, and the base
            // GetBestResult keeps the one with the highest Score.
            return GetBestResult(EnumerateResults<CogPMAlignResult>(PMResults), GetScore);
        }

        internal Bitmap GetTrainingBitmap(Form parentForm)
        {
            ThrowIfDisposed();
            if (!IsTrained)
            {
                return null;
            }

            // On failure the error is shown in a message box, and the bitmap the renderer returned
            // through its out value is still returned.
            if (!CognexDisplayRenderer.TryPatMaxGetTrainingBitmap(GetTrainingGraphics(), _pmTool.Pattern.TrainImage, parentForm, out var trainBmp, out var error))
            {
                MessageBox.Show(error, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return trainBmp;
        }

        CogGraphicCollection GetTrainingGraphics()
        {
            ThrowIfDisposed();
            // Merges the coarse features, drawn in dark green, and the fine features, drawn in
            // yellow, into one collection for the training preview.
            var results = _pmTool.Pattern.CreateGraphicsCoarse(CogColorConstants.DarkGreen);
            foreach (ICogGraphic r in _pmTool.Pattern.CreateGraphicsFine(CogColorConstants.Yellow))
            {
                results.Add(r);
            }

            return results;
        }

        CogTransform2DLinear GetPatternTransformation()
        {
            ThrowIfDisposed();
            if (_pmTool.Pattern == null)
            {
                return null;
            }
            return _pmTool.Pattern.Origin;
        }

        public override void SetExpectedLocation(CogTransform2DLinear expectedLocation, bool showPopupError)
        {
            // Both arguments are ignored. The stored expected location becomes the pattern's
            // origin, or null when there is no pattern, and null makes GetExpectedLocation fall
            // back to the search region center.
            _expectedLocationInWorld = GetPatternTransformation();
        }

        public override ICogImage GetInputImage()
        {
            ThrowIfDisposed();
            return _pmTool.InputImage;
        }

        internal override void UpdateCogTool<TTool>(TTool updatedTool)
        {
            ThrowIfDisposed();
            // A tool of another type is rejected with InvalidCastException and the current tool is
            // kept. The replaced tool is not disposed here.
            var typedTool = updatedTool as CogPMAlignTool;
            if (typedTool == null)
            {
                throw new InvalidCastException (@"Expected CogTool of type " + _pmTool.GetType().Name);
            }
            _pmTool = typedTool;
        }

        public override CogTransform2DLinear GetResultLocation(CogPMAlignResult bestResult) => bestResult?.GetPose();

        /// <summary>
        /// GetBestResult never passes null here, because the base helper skips null items before
        /// scoring.
        /// </summary>
        public override double GetScore(CogPMAlignResult result) => result.Score;

        public override Point2d GetUnitVector(Xform_3d_type inputLocation)
        {
            ThrowIfDisposed();
            CogTransform2DLinear cogExpected = GetExpectedLocation(inputLocation);
            // The unit vector comes from the expected location's rotation in radians; for example,
            // a rotation of pi/2 gives (0, 1).
            return new Point2d(Math.Cos(cogExpected.Rotation), Math.Sin(cogExpected.Rotation));
        }

        public override CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation)
        {
            ThrowIfDisposed();
            // Without a search region, the center is the input X and Y with zero rotation, and Z
            // is dropped.
            if (_pmTool?.SearchRegion == null)
            {
                return new CogTransform2DLinear
                {
                    TranslationX = inputLocation.X,
                    TranslationY = inputLocation.Y,
                    Rotation = 0
                };
            }
            else
            {
                return CognexMathConverter.CogRegionToTransform (_pmTool.SearchRegion);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The first action disposes the tool and nulls the field; base disposal is passed to
            // PerformDispose as a separate action.
            PerformDispose(disposing, () =>
            {
                DisposeAndNull(ref _pmTool);
            }, () => base.Dispose(disposing), null);
        }

        public bool TryDeserializeTool(byte[] bytes, out string errorMessage)
        {
            // The current tool is disposed before deserializing, so a failed attempt does not
            // leave the old tool in place.
            DisposeAndNull(ref _pmTool);
            return CognexSerializationHelper.TryDeserialize(bytes, out _pmTool, out errorMessage);
        }

        public void ClearTool()
        {
            // Only drops the reference. TryDeserializeTool has already disposed the previous tool
            // before a failed attempt reaches this call.
            _pmTool = null;
        }
        #endregion
    }
}
