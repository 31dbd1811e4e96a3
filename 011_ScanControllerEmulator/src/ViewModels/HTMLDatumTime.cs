/*
 * Builds the last-modified cell, with class "m". No culture is passed, so MMM takes its month
 * abbreviation from the current culture.
 */
using System;

namespace ScanControllerEmulator.ViewModels
{
	public class HTMLDatumTime : HTMLDatum
	{
		private DateTime lastModifiedTime;

		public HTMLDatumTime(DateTime lastModifiedTime)
		{
			this.lastModifiedTime = lastModifiedTime;
		}
		protected override string ClassSignifierDatum => "m";
		protected override string DatumTextProper => lastModifiedTime.ToString("yyyy-MMM-dd HH:mm:ss");
	}
}
