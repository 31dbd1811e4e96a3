/*
 * Builds the size cell, with class "s". It shows a byte count scaled to one decimal with a unit
 * letter, or "- &nbsp;" when no size was given.
 */
using System;
using System.Globalization;

namespace ScanControllerEmulator.ViewModels
{
	public class HTMLDatumSize : HTMLDatum
	{
		private bool sizeNotSet;
		private long sizeInBytes;

		public HTMLDatumSize()
		{
			sizeNotSet = true;
		}
		public HTMLDatumSize(long sizeInBytes)
		{
			this.sizeInBytes = sizeInBytes;
		}

		private string[] prefixList = { "B", "K", "M", "G", "T", "P", "E" };
		public string DigestableSize
		{
			get
			{
				CultureInfo culture = new CultureInfo("en-US");
				// Scaling starts at K. For 3,000,000 bytes the first division gives 2929, which is
				// above 1024, so a second pass gives index 2 and 2.861, printed as "2.9M". 500
				// bytes prints as "0.5K".
				int index = 1;
				long newSizeInBytes = sizeInBytes / 1024;
				double returnSize = (double)sizeInBytes / 1024.0;
				while (newSizeInBytes > 1024)
				{
					newSizeInBytes /= 1024;
					returnSize /= 1024;
					++index;
				}
				String returnString = "Error";
				if (index < prefixList.Length)
				{
					returnString = returnSize.ToString("F1", culture) + prefixList[index];
				}
				return returnString;
			}
		}

		protected override string ClassSignifierDatum => "s";
		protected override string DatumTextProper
		{
			get
			{
				if (!sizeNotSet)
				{
					return DigestableSize;
				}
				else
				{
					return "- &nbsp;";
				}
			}
		}
	}
}
