using PriraTor.AlignmentObjects.CognexDrivers.Drivers;
using PriraTor.AlignmentObjects.CognexDrivers.Toolsets;
using Cognex.VisionPro.PMAlign;
using System;

namespace PriraTor.AlignmentObjects.HelperClasses.CognexHelpers.Infrastructure
{
	/// <summary>
	/// Provides helper methods for extracting Cognex PatMax (CogPMAlignTool) instances
	/// from various driver or toolset wrapper types.
	/// </summary>
	internal static class CognexToolResolver
	{
		/// <summary>
		/// Attempts to extract a CogPMAlignTool from a supported wrapper type.
		/// </summary>
		internal static bool TryGetCogPMAlignTool(object value, out CogPMAlignTool outputCogPMAlignTool)
		{
			outputCogPMAlignTool = null;

			switch (value)
			{
				case CognexFixturedPatMaxToolset cognexToolset:
					outputCogPMAlignTool = cognexToolset. PMDriver.PMTool;
					break;

				case CognexPatMaxDriver patMaxDriver:
					outputCogPMAlignTool = patMaxDriver.PMTool;
					break;

				case CogPMAlignTool patMaxTool:
					outputCogPMAlignTool = patMaxTool;
					break;

				default:
					// No valid tool found
					break;
			}

			return outputCogPMAlignTool != null;
		}

		internal static CogPMAlignTool GetCogPMAlignTool(object value)
		{
			if (TryGetCogPMAlignTool(value, out var tool))
			{
				return tool;
			}

			throw new ArgumentException("Unsupported type for extracting CogPMAlignTool.", nameof(value));
		}
	}
}
