/*
 * Wraps a VisionPro blob tool as a detector driver. The tool is created empty or rebuilt from
 * serialized bytes, then receives an input image and runs, and its blobs are turned into a best
 * result, a location and a score. Every found blob scores the same fixed value, so the score only
 * tells found from not found. The tool is held in one nullable field that construction,
 * deserialization, UpdateCogTool and ClearTool replace, and nearly every member checks disposal
 * before touching it.
 */
using System;
using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Math;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using PriraTor.AlignmentObjects.HelperClasses.Point;
using Xform_3d_type = ScanPackHelper.Xform_3d_type;

namespace PriraTor.AlignmentObjects.CognexDrivers.Drivers
{
	public class CognexBlobDriver : CognexVisionProDetectorDriver<CogBlobResult>, ICognexSerializable, ICognexDeserializable
	{
		#region Fields

		/// <summary>
		/// Score given to any non-null blob. Because all found blobs get it, the score cannot rank
		/// one blob above another.
		/// </summary>
		private const double ScoreBlobFound = 1.0;
		private CogBlobTool? _blobTool;
		#endregion

		#region Public Properties
		internal CogBlobTool BlobTool
		{
			get
			{
				ThrowIfDisposed();
				return _blobTool;
			}
		}
		internal CogBlobResults? BlobResults
		{
			get
			{
				ThrowIfDisposed();
				return _blobTool?.Results;
			}
		}

		internal override CogToolBase CogTool => BlobTool;

		#endregion

		#region Constructors
		internal CognexBlobDriver()
		{
			_blobTool = new CogBlobTool();
		}

		internal CognexBlobDriver(byte[] serializedObject)
        {
            TryCreateToolFromSerialization(serializedObject);
        }

        internal static CognexBlobDriver Create() => new();

		#endregion

		#region Private Methods

		/// <summary>
		/// On success it stores the tool and records success; on failure it records the error and
		/// leaves the field null. The constructor ignores the return value, so callers read the
		/// outcome from the recorded deserialization state.
		/// </summary>
		private bool TryCreateToolFromSerialization(byte[] bytes)
        {
            ThrowIfDisposed();
            var success = CognexSerializationHelper.TryDeserialize(bytes, out CogBlobTool? blobTool, out var error);
            if (success)
            {
                _blobTool = blobTool;
                SetDeserializationSuccess();
                return success;
            }

            SetDeserializationError(error);
            _blobTool = null;
			return success;
        }

		#endregion

		#region Wrappers
		public byte[] GetSerialization()
        {
            ThrowIfDisposed();
            return CognexSerializationHelper.Serialize(_blobTool);
        }

		internal override void SetInputImage(CognexImageInput input)
		{
			base.SetInputImage(input);
			_blobTool.InputImage = input.CogImage;
		}

		internal override void ClearInputImage()
		{
			ThrowIfDisposed();
			_blobTool.InputImage = null;
		}

		internal override bool Run()
        {
            ThrowIfDisposed();
            _blobTool.Run();
            // If Results or the ID array is null, the length is null and the lifted comparison
            // null > 0 gives false, so Run reports failure instead of throwing.
            var lengthOfIds = _blobTool.Results?.GetBlobIDs(true)?.Length;
            return lengthOfIds > 0;
        }
		#endregion

		#region Score
		public override CogBlobResult? GetBestResult()
		{
			ThrowIfDisposed();
			if (BlobResults is null)
			{
				return null;
			}

			var blobArray = EnumerateResults<CogBlobResult>(BlobResults.GetBlobs(true));
			// With GetScore as the ranking function, every non-null blob ties at ScoreBlobFound.
			var highestScoreBlob = GetBestResult(blobArray, GetScore);
			return highestScoreBlob;
		}



		/// <summary>
		/// A null result gives a default-constructed transform. Otherwise only the translation is
		/// set, to the blob's center of mass, and rotation keeps its default.
		/// </summary>
		public override CogTransform2DLinear GetResultLocation(CogBlobResult? bestResult)
		{
			var result = new CogTransform2DLinear();
			if (bestResult is not null)
			{
				result.TranslationX = bestResult.CenterOfMassX;
				result.TranslationY = bestResult.CenterOfMassY;
			}
			return result;
		}

		public override ICogImage? GetInputImage()
		{
			ThrowIfDisposed();
			return BlobTool?.InputImage;
		}

		public override double GetScore(CogBlobResult? result)
        {
            return result is not null ? ScoreBlobFound : DefaultScore;
        }
		#endregion
		/// <summary>
		/// Replaces the tool reference when given a CogBlobTool; any other type throws
		/// InvalidCastException.
		/// </summary>
		internal override void UpdateCogTool<TTool>(TTool updatedTool)
		{
			ThrowIfDisposed();
			if (updatedTool is not CogBlobTool newTool)
			{
				throw new InvalidCastException($"Expected CogTool of type {typeof(CogBlobTool).Name}");
			}
			_blobTool = newTool;
		}
		/// <summary>
		/// The expected location's rotation, in radians, becomes a unit direction; for example, a
		/// rotation of π/2 gives (0, 1).
		/// </summary>
		public override Point2d GetUnitVector(Xform_3d_type inputLocation)
		{
			ThrowIfDisposed();
			var transformResult = GetExpectedLocation(inputLocation);
			return new Point2d(Math.Cos(transformResult.Rotation), Math.Sin(transformResult.Rotation));
		}

		/// <summary>
		/// Without a region, the input's X and Y are used with zero rotation and Z is dropped; with
		/// a region, the result comes from CognexMathConverter.
		/// </summary>
		public override CogTransform2DLinear GetSearchRegionCenter(Point3d inputLocation)
		{
			ThrowIfDisposed();
			if (BlobTool?.Region == null)
			{
				return new CogTransform2DLinear
				{
					TranslationX = inputLocation.X,
					TranslationY = inputLocation.Y,
					Rotation = 0
				};
			}
			return CognexMathConverter.CogRegionToTransform(BlobTool.Region);
		}

		protected override void Dispose(bool disposing)
		{
			PerformDispose(disposing,
				actManaged: () => this.DisposeAndNull(ref _blobTool),
				actCallBase: () => base.Dispose(disposing));
		}

		/// <summary>
		/// The current tool is disposed and cleared first, then the helper writes straight into the
		/// field, so the old tool is gone whether or not deserialization succeeds.
		/// </summary>
		public bool TryDeserializeTool(byte[] bytes, out string? errorMessage)
		{
			this.DisposeAndNull(ref _blobTool);
			return CognexSerializationHelper.TryDeserialize(bytes, out _blobTool!,
				out errorMessage);
		}

		/// <summary>
		/// Only clears the field; Dispose is not called on the tool.
		/// </summary>
		public void ClearTool() => _blobTool = null;
	}
}
