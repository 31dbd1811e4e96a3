/*
 * Specializes the fixtured toolset for a PatMax driver, which is created empty or from serialized
 * PatMax bytes. The toolset exposes the driver's training state and training bitmap.
 */
using System.Drawing;
using System.Windows.Forms;
using PriraTor.AlignmentObjects.CognexDrivers.Drivers;

namespace PriraTor.AlignmentObjects.CognexDrivers.Toolsets
{
	public class CognexFixturedPatMaxToolset : CognexFixturedToolset<CognexPatMaxDriver>
	{
		#region Constructors

		internal CognexFixturedPatMaxToolset() : base(new CognexPatMaxDriver())
		{
		}

		internal CognexFixturedPatMaxToolset(byte[] serializedPatMaxObject) : base(new CognexPatMaxDriver(serializedPatMaxObject))
		{
		}
		#endregion

		#region Public Properties

		internal bool IsTrained
		{
			get
			{
				ThrowIfDisposed();
				// Reports false when no driver is present instead of throwing.
				return CogDriver?.IsTrained ?? false;
			}
		}

		internal CognexPatMaxDriver PMDriver
		{
			get
			{
				ThrowIfDisposed();
				return CogDriver;
			}
		}

		internal override Base.CognexVisionProDriver CognexDriver
		{
			get { return PMDriver; }
		}

		#endregion

		#region Public Methods

		internal Bitmap GetTrainingBitmap(Form parentForm)
		{
			ThrowIfDisposed();
			return CogDriver.GetTrainingBitmap(parentForm);
		}

		#endregion
	}
}
