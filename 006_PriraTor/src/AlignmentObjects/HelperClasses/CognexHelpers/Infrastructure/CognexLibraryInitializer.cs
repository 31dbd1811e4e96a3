using System;
using Cognex.VisionPro;
using Cognex.VisionPro.CalibFix;
using Cognex.VisionPro.PMAlign;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure
{
	/// <summary>
	/// Checks for and, if found, initializes the appropriate Cognex libraries.
	/// </summary>
	public static class CognexLibraryInitializer
	{
		public static bool TryInitializeCognexLibraries(out string errorMessage)
		{
			errorMessage = string.Empty;

			try
			{
				if (!CognexLicenseHelper.FullyLicensed(out errorMessage))
				{
					return false;
				}

				InitializeCognexLibraries();
				return true;
			}
			catch (Exception)             // Catch all, if there are any problems licensing Cognex
			{
				return false;
			}
		}

		/// <summary>
		/// Cognex libraries need to be initialized on startup to allow roundabouts a little time to register implementation changes.
		/// This catches compile/referencing/licensing issues early, and initiailzing the libraries means it only takes a millisecond when we request
		/// this object later on
		/// </summary>
		private static void InitializeCognexLibraries()
		{
			// The PMAlign using statement and class is important, as it allows us to check for the PMAlign libraries
			// Without this line, it will throw an exception and disable our PatMax ability

			// Touch the minimal set of Cognex tool types we actually use (fast, per-type static init)
			using (new CogTransform2DLinear())
			using (new CogFixture())
			using (new CogFixtureTool())
			using (new CogImage8Grey())
			using (new CogPMAlignTool())
			{
			}
		}
	}
}
