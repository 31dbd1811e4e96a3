/*
 * Chains image tools: the input image goes to a pixel-to-work fixture, optionally then through a
 * reference-offset fixture fed with a stored transform. The last fixture's output image goes to
 * one tool driver owned by the generic subclass. Callers set the input image, and the offset
 * transform when UseReferenceOffset is on, before Run, which runs the fixtures and then the tool.
 * PrepareForEditing runs only the fixtures, so an editor sees the tool's fixtured input without
 * running the tool.
 */
using System;
using Cognex.VisionPro.Implementation;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.CognexDrivers.Base;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using PriraTor.AlignmentObjects.CognexDrivers.Interfaces;
using PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Wrappers;
using ICogImage = Cognex.VisionPro.ICogImage;
using Xform_3d_type = ScanPackHelper.Xform_3d_type;

namespace PriraTor.AlignmentObjects.CognexDrivers.Toolsets
{
	public abstract class CognexFixturedToolset : CognexToolsetDriver
	{
		#region Fields

		private bool _useReferenceOffset;

		private CognexFixtureDriver _pixelToWorkFixture;
		private CognexFixtureDriver _referenceOffsetFixture;
		private Xform_3d_type _referenceOffsetValue;

		#endregion

		#region Public Properties
		internal abstract CognexVisionProDriver CognexDriver { get; }

		/// <summary>
		/// Output of the last fixture in the chain: the offset fixture when it is enabled, else the
		/// pixel-to-work fixture.
		/// </summary>
		protected ICogImage FixturedOutputImage
		{
			get
			{
				ThrowIfDisposed();
				return UseReferenceOffset ? _referenceOffsetFixture.OutputImage : _pixelToWorkFixture.OutputImage;
			}
		}

		internal bool UseReferenceOffset
		{
			get
			{
				ThrowIfDisposed();
				return _useReferenceOffset;
			}
			// Toggling registers or unregisters the offset fixture as a child driver, keeping the
			// child list in step with the chain that RunFixtureTools runs.
			set
			{
				ThrowIfDisposed();
				_useReferenceOffset = value;
				if (_useReferenceOffset)
				{
					AddChildDriver(_referenceOffsetFixture);
				}
				else
				{
					RemoveChildDriver(_referenceOffsetFixture);
				}
			}
		}

		#endregion

		#region Constructors

		internal CognexFixturedToolset()
		{
			Initialize();
		}

		#endregion

		/// <summary>
		/// Runs from the base constructor, before the generic subclass adds its tool driver. The
		/// flag is still false here, so at first only the pixel-to-work fixture is registered.
		/// </summary>
		private void Initialize()
		{
			_pixelToWorkFixture = new CognexFixtureDriver("pixelToWorkFixture");
			_referenceOffsetFixture = new CognexFixtureDriver("referenceOffsetFixture");
			AddChildDriver(_pixelToWorkFixture);
			if (UseReferenceOffset)
			{
				AddChildDriver(_referenceOffsetFixture);
			}
		}

		#region Wrappers
		internal sealed override bool Run()
		{
			ThrowIfDisposed();
			// The non-short-circuit & runs the tool even when fixturing fails; the result is true
			// only if both stages succeed.
			return RunFixtureTools() & RunSecondaryTool();
		}

		internal bool RunFixtureOnly()
		{
			ThrowIfDisposed();
			return RunFixtureTools();
		}

		/// <summary>
		/// Only the first fixture gets the image; the tool receives the fixtured image in
		/// RunSecondaryTool.
		/// </summary>
		internal override void SetInputImage(CognexImageInput input)
		{
			ThrowIfDisposed();
			_pixelToWorkFixture.SetInputImage(input);
		}

		internal override void ClearInputImage()
		{
			ThrowIfDisposed();
			_pixelToWorkFixture.ClearInputImage();
		}

		internal void SetReferenceOffsetTransform(Xform_3d_type inputTransform)
		{
			ThrowIfDisposed();
			_referenceOffsetValue = inputTransform;
		}
		#endregion

		/// <summary>
		/// With the offset enabled, the second fixture takes the first fixture's output combined
		/// with the stored offset. Its run result replaces the first one's, so the return value
		/// reflects only the offset fixture.
		/// </summary>
		private bool RunFixtureTools()
		{
			ThrowIfDisposed();
			var result = _pixelToWorkFixture.Run();
			if (UseReferenceOffset)
			{
				_referenceOffsetFixture.SetInputImage(CognexImageInput.FromICogImageAndTransform(
					_pixelToWorkFixture.OutputImage,
					_referenceOffsetValue));
				result = _referenceOffsetFixture.Run();
			}
			return result;
		}

		protected abstract bool RunSecondaryTool();

		internal virtual void PrepareForEditing(BitmapInfo inputBitmapInfo)
		{
			ThrowIfDisposed();
			SetInputImage(CognexImageInput.FromBitmapInfo(inputBitmapInfo));
		}

		protected override void Dispose(bool disposing)
		{
			PerformDispose(disposing,
				actManaged: () => this.DisposeAndNull(ref _pixelToWorkFixture),
				actCallBase: () => base.Dispose(disposing));
		}
		internal abstract void UpdateCogTool(CogToolBase updatedTool);
	}

	public abstract class CognexFixturedToolset<T> : CognexFixturedToolset, ICognexSerializable
		where T : CognexVisionProDriver, ICognexSerializable
	{
		#region Fields

		private T _toolDriver;

		#endregion

		#region Public Properties

		internal T CogDriver
		{
			get
			{
				ThrowIfDisposed();
				return _toolDriver;
			}
			private set
			{
				ThrowIfDisposed();
				_toolDriver = value;
			}
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Creates T through CognexDriverFactory, so T needs a parameterless constructor.
		/// </summary>
		protected CognexFixturedToolset()
		{
			_toolDriver = Factory.CognexDriverFactory.Create<T>();
			AddChildDriver(_toolDriver);
		}

		/// <summary>
		/// Passing null throws ArgumentNullException; otherwise the driver is registered as a
		/// child.
		/// </summary>
		protected CognexFixturedToolset(T toolDriver)
		{
			_toolDriver = toolDriver ?? throw new ArgumentNullException(nameof(toolDriver));
			AddChildDriver(_toolDriver);
		}

		#endregion

		#region Wrappers
		/// <summary>
		/// With no fixtured image, the tool's input is cleared so it does not run on an image left
		/// from an earlier call.
		/// </summary>
		protected override bool RunSecondaryTool()
		{
			ThrowIfDisposed();
			if (FixturedOutputImage is null)
			{
				_toolDriver.ClearInputImage();
			}
			else
			{
				_toolDriver.SetInputImage(CognexImageInput.FromICogImage(FixturedOutputImage));
			}
			return _toolDriver.Run();
		}

		/// <summary>
		/// After loading the bitmap, runs only the fixtures. On success the tool gets the fixtured
		/// image, otherwise its input is cleared; the tool itself is not run.
		/// </summary>
		internal override void PrepareForEditing(BitmapInfo inputBitmapInfo)
		{
			base.PrepareForEditing(inputBitmapInfo);
			if (RunFixtureOnly())
			{
				_toolDriver.SetInputImage(CognexImageInput.FromICogImage(FixturedOutputImage));
			}
			else
			{
				_toolDriver.ClearInputImage();
			}
		}

		/// <summary>
		/// Clears both the first fixture's input and the tool's, whereas SetInputImage only feeds
		/// the fixture.
		/// </summary>
		internal override void ClearInputImage()
		{
			ThrowIfDisposed();
			base.ClearInputImage();
			_toolDriver.ClearInputImage();
		}
		#endregion

		#region Public Methods

		internal bool TryDeserialize(byte[] data) => CogDriver.TryDeserialize(data);

		internal override void UpdateCogTool(CogToolBase updatedTool)
		{
			_toolDriver.UpdateCogTool(updatedTool);
		}
		

		public byte[] GetSerialization() => CogDriver.GetSerialization();

		#endregion
		/// <summary>
		/// Disposes the tool driver first, then the base disposes the pixel-to-work fixture.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			PerformDispose(disposing,
				actManaged: () => this.DisposeAndNull(ref _toolDriver),
				actCallBase: () => base.Dispose(disposing));
		}
	}
}
