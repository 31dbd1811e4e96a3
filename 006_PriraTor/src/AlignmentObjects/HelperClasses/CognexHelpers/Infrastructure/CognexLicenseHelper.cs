using Cognex.VisionPro;
using PriraTor.Properties;

using System;
using System.Windows.Forms;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure
{
	/// <summary>
	/// Helper object for determining Cognex Licensing states.
	/// <remarks>Otherwise a missing/unlicensed Cognex library will fail to load</remarks> 
	/// </summary>
	public static class CognexLicenseHelper
	{
		private static CogLicenseConstants[] GetRequiredFeatures()
		{
			return new CogLicenseConstants[]
			{
			CogLicenseConstants.CoreSDK,
			CogLicenseConstants.PatMax,
			CogLicenseConstants.PatQuick
			};
		}

		private static bool IsLicensed(CogLicenseConstants featureEnum)
		{
			return CogLicense.IsLicenseEnabled(featureEnum);
		}

		private static bool? fullyLicensed;

		// Legacy overload
		public static bool FullyLicensed()
		{
			return FullyLicensed(out _);
		}
		
		/// <summary>
		/// Indicates whether the required VisionPro core/tool licenses are available.
		/// Returns false immediately if VisionPro is not installed on this machine.
		/// </summary>
		public static bool FullyLicensed(out string errorMessage)
		{
			if (!CognexInstallationChecker.IsCognexInstalled())
			{
				fullyLicensed = false;
				errorMessage = GetUnlicesnedErrorString();
				return false;
			}

			try
			{
				return FullyLicensedCore(out errorMessage);
			}
			catch (Exception ex)
			{
				errorMessage = $"Exception Caught when checking the Cognex Core License: {ex.Message}";
				return false;
			}
		}

		private static bool FullyLicensedCore(out string errorMessage)
		{
			errorMessage = string.Empty;

			if (fullyLicensed == null)            // Re-evaluate if we're recently changed our licensing configuration
			{
				try             // Can throw typeInitializationException here
				{
					CogLicenseConstants[] features = GetRequiredFeatures();
					fullyLicensed = true;

					foreach (var feature in features)
					{
						if (!IsLicensed(feature))
						{
							fullyLicensed = false;
							break;
						}
					}
				}
				catch (TypeInitializationException)
				{
					fullyLicensed = false;
				}
			}

			if (fullyLicensed == false)
			{
				errorMessage = GetUnlicesnedErrorString();
			}

			return fullyLicensed.Value;
		}

		/// <summary>
		/// Licensing entry point for developers.
		/// Use this method to get a fail-fast result instead of exception catching.
		/// </summary>
		public static void ThrowIfUnlicensed()
		{
			if (!FullyLicensed(out string errorMessage))
			{
				throw new LibraryException(errorMessage);
			}
		}

		/// <summary>
		/// Launch a message box to the user.
		/// </summary>
		/// <returns></returns>
		internal static bool ShowMessageBoxIfNotLicensed()
		{
			if (!FullyLicensed(out string errorMessage))
			{
				System.Windows.Forms.MessageBox.Show(errorMessage, Resources.MissingCognexLicensesTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		private static string GetUnlicesnedErrorString()
		{
			return Resources.MissingCognexLicenses;
		}
	}
}
