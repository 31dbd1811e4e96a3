/*
 * Reports whether VisionPro is installed by looking for a non-blank install-directory value under
 * a local-machine registry key, trying the 64-bit and then the 32-bit registry view, and caches
 * the first answer.
 */
using Microsoft.Win32;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure
{
	internal static class CognexInstallationChecker
	{
		private const string CognexRegistrySubKeyPath = @"SOFTWARE\Cognex\VisionPro";
		private const string CognexRegistryKey = "VPROINSTDIR";

		/// <summary>
		/// Null until the first call, then the cached result, so later registry changes are not
		/// seen by this process.
		/// </summary>
		private static bool? _isCognexInstalled = null;

		/// <summary>
		/// Checks if Cognex VisionPro is installed by probing the registry.
		/// </summary>
		internal static bool IsCognexInstalled()
		{
			if (_isCognexInstalled.HasValue)
			{
				return _isCognexInstalled.Value;
			}

			// 64-bit view
			if (TryGetVproInstallDir(RegistryView.Registry64, out _))
			{
				_isCognexInstalled = true;
				return true;
			}

			// 32-bit view
			if (TryGetVproInstallDir(RegistryView.Registry32, out _))
			{
				_isCognexInstalled = true;
				return true;
			}

			_isCognexInstalled = false;
			return false;
		}

		private static bool TryGetVproInstallDir(RegistryView regView, out string installDir)
		{
			installDir = null;
			try
			{
				RegistryKey sub = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView).OpenSubKey(CognexRegistrySubKeyPath);
				if (sub == null) return false;

				var v = sub.GetValue(CognexRegistryKey) as string;
				if (!string.IsNullOrWhiteSpace(v))
				{
					installDir = v;
					return true;
				}
				return false;
			}
			catch
			{
				// Any failure opening or reading the key counts as not installed.
				return false;
			}
		}
	}
}
