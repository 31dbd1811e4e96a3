/*
 * Wraps a VisionPro caliper tool as a detector driver, built empty or from serialized bytes, and
 * turns its edge results into a best result, a location, a score and a direction. Scores come from
 * each caliper result's own Score. The tool's region supplies the rotation used for both result
 * locations and unit vectors. After a result is chosen, UpdateScoringFromResult can feed the first
 * edge's contrast back into the tool's run parameters.
 */
using System;

using Cognex.VisionPro;
using Cognex.VisionPro.Caliper;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using Math = System.Math;
using Xform_3d_type = ScanPackHelper.Xform_3d_type;

namespace PriraTor.AlignmentObjects.CognexDrivers.Drivers
{
	public class CognexCaliperDriver : CognexVisionProDetectorDriver<CogCaliperResult>, ICognexSerializable, ICognexDeserializable
	{
		#region Fields

		private CogCaliperTool? _caliperTool;

		#endregion

		#region Public Properties
		internal CogCaliperTool CaliperTool
		{
			get
			{
				ThrowIfDisposed();
				return _caliperTool;
			}
		}

		internal CogCaliperResults? CaliperResults
		{
			get
			{
				ThrowIfDisposed();
				return _caliperTool?.Results;
			}
		}

		internal override CogToolBase CogTool => CaliperTool;

		#endregion

		#region Constructors
		internal CognexCaliperDriver()
		{
			_caliperTool = new CogCaliperTool();
		}

		internal CognexCaliperDriver(byte[] serializedObject)
		{
			TryCreateToolFromSerialization(serializedObject);
		}

		internal static CognexCaliperDriver Create() => new();
		#endregion

		#region Private Methods

		/// <summary>
		/// On failure the error is recorded and the field is set to null; the constructor ignores
		/// the return value and relies on this recorded state.
		/// </summary>
		private bool TryCreateToolFromSerialization(byte[] bytes)
		{
			ThrowIfDisposed();
			var success = CognexSerializationHelper.TryDeserialize(bytes, out CogCaliperTool? caliperTool, out var error);
			if (success)
			{
				_caliperTool = caliperTool;
				SetDeserializationSuccess();
				return success;
			}

			SetDeserializationError(error);
			_caliperTool = null;
			return success;
		}

		#endregion

		#region Wrappers

		internal override void SetInputImage(CognexImageInput input)
		{
			ThrowIfDisposed();
			base.SetInputImage(input);
			_caliperTool.InputImage = input.CogImage;
		}

		internal override void ClearInputImage()
		{
			ThrowIfDisposed();
			_caliperTool.InputImage = null;
		}

		internal override bool Run()
		{
			ThrowIfDisposed();
			_caliperTool.Run();
			// The comparison is lifted, so a null Results makes it false rather than throwing.
			var returnBool = _caliperTool.Results?.Count > 0;
			return returnBool;
		}
		#endregion

		#region Score
		public override CogCaliperResult? GetBestResult()
		{
			ThrowIfDisposed();
			if (CaliperResults is null)
			{
				return null;
			}

			var resultsArray = EnumerateResults<CogCaliperResult>(CaliperResults);
			var highestScoreResult = GetBestResult(resultsArray, GetScore);
			return highestScoreResult;
		}

		/// <summary>
		/// bestResult is dereferenced directly, so it must not be null. Position comes from the
		/// result and rotation from the tool's region; with no region, rotation keeps its default.
		/// </summary>
		public override CogTransform2DLinear GetResultLocation(CogCaliperResult bestResult)
		{
			var result = new CogTransform2DLinear();
			result.TranslationX = bestResult.PositionX;
			result.TranslationY = bestResult.PositionY;
			var transform = GetRotatedAnchorPoint();
			if (transform != null)
			{
				result.Rotation = transform.Rotation;
			}

			return result;
		}

		/// <summary>
		/// Returns null when there is no tool or no region, and callers then fall back to a default
		/// rotation or direction.
		/// </summary>
		private CogTransform2DLinear? GetRotatedAnchorPoint()
		{
			ThrowIfDisposed();
			if (CaliperTool?.Region == null)
			{
				return null;
			}
			return CognexMathConverter.CogRegionToTransform(CaliperTool.Region);
		}

		public override ICogImage? GetInputImage()
		{
			ThrowIfDisposed();
			return CaliperTool?.InputImage;
		}

		/// <summary>
		/// Passes through the caliper result's own score; result must not be null.
		/// </summary>
		public override double GetScore(CogCaliperResult result)
		{
			return result.Score;
		}
		#endregion
		/// <summary>
		/// Replaces the tool reference when given a CogCaliperTool; any other type throws
		/// InvalidCastException.
		/// </summary>
		internal override void UpdateCogTool<TTool>(TTool updatedTool)
		{
			ThrowIfDisposed();
			if (updatedTool is not CogCaliperTool newTool)
			{
				throw new InvalidCastException($"Expected CogTool of type {_caliperTool.GetType().Name}");
			}
			_caliperTool = newTool;
		}

		/// <summary>
		/// inputLocation is not used. The direction follows the region's rotation in radians, so a
		/// rotation of π gives (-1, 0); with no region it defaults to the x axis, (1, 0).
		/// </summary>
		public override Point2d GetUnitVector(Xform_3d_type inputLocation)
        {
            ThrowIfDisposed();
            var transformResult = GetRotatedAnchorPoint();
            return transformResult is null 
	            ? new Point2d(1d, 0d) 
	            : new Point2d(Math.Cos(transformResult.Rotation), Math.Sin(transformResult.Rotation));
        }

		/// <summary>
		/// Does nothing when there is no result, no run parameters or no first edge.
		/// </summary>
		public override void UpdateScoringFromResult(CogCaliperResult? result)
		{
			ThrowIfDisposed();

			if (result is null || _caliperTool?.RunParams is null)
			{
				return;
			}

			if (result.Edge0 is null)
			{
				return;
			}

			// Only the magnitude is passed on, so a contrast of -42.5 becomes 42.5.
			var contrast = Math.Abs(result.Edge0.Contrast);
			UpdateContrastScorerX0(_caliperTool.RunParams, contrast);
		}

		/// <summary>
		/// Without a region, the input's X and Y are used with zero rotation and Z is dropped.
		/// </summary>
		public override CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation)
		{
			ThrowIfDisposed();
			if (CaliperTool?.Region == null)
			{
				return new CogTransform2DLinear
				{
					TranslationX = inputLocation.X,
					TranslationY = inputLocation.Y,
					Rotation = 0
				};
			}
			return CognexMathConverter.CogRegionToTransform(CaliperTool.Region);
		}

		protected override void Dispose(bool disposing)
			{
				PerformDispose(disposing,
					actManaged: () => this.DisposeAndNull(ref _caliperTool),
					actCallBase: () => base.Dispose(disposing));
			}

			public byte[] GetSerialization()
			{
				ThrowIfDisposed();
				return CognexSerializationHelper.Serialize(_caliperTool);
			}

			/// <summary>
			/// Disposes and clears the current tool before deserializing into the field, so the old
			/// tool is not kept if deserialization fails.
			/// </summary>
			public bool TryDeserializeTool(byte[] bytes, out string? errorMessage)
			{
				this.DisposeAndNull(ref _caliperTool);
				return CognexSerializationHelper.TryDeserialize(bytes, out _caliperTool!,
					out errorMessage);
			}

			/// <summary>
			/// Only clears the field; the tool is not disposed.
			/// </summary>
			public void ClearTool() => _caliperTool = null;
		}
	}
