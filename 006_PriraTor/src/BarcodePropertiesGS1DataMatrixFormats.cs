/*
 * Builds the list of Data Matrix symbol sizes that ZXing's SymbolInfo table offers, once, through
 * a lazily created singleton. The list holds all square sizes first, then all rectangular ones.
 * For each shape hint, the constructor runs lookups with a growing data capacity and adds a format
 * whenever the lookup returns a different SymbolInfo than the last one kept.
 * FormatSelectionAvailable becomes true only if the first lookup succeeds.
 */
using System.Collections.Generic;
using ZXing;
using ZXing.Datamatrix.Encoder;

namespace PriraTor
{
	public class BarcodePropertiesGS1DataMatrixFormats
	{
		SymbolShapeHint[] searchOrder = new[] { SymbolShapeHint.FORCE_SQUARE, SymbolShapeHint.FORCE_RECTANGLE };
		List<BarcodeFormat> barcodeFormatsRectangular;
		List<BarcodeFormat> barcodeFormatsSquare;
		List<List<BarcodeFormat>> listOfFormats;

		public List<BarcodeFormat> BarcodeFormats { get; private set; }
		public bool FormatSelectionAvailable { get; private set; }

		/// <summary>
		/// Lock protecting the creation of the singleton instance.
		/// </summary>
		private static readonly object syncLock = new object();

		/// <summary>
		/// Instance of the singleton pattern class.
		/// </summary>
		private static BarcodePropertiesGS1DataMatrixFormats instance;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarcodePropertiesGS1DataMatrixFormats"/> class.
		/// </summary>
		private BarcodePropertiesGS1DataMatrixFormats()
		{
			BarcodeFormats = new List<BarcodeFormat>();
			barcodeFormatsSquare = new List<BarcodeFormat>();
			barcodeFormatsRectangular = new List<BarcodeFormat>();
			listOfFormats = new List<List<BarcodeFormat>>();
			listOfFormats.Add(barcodeFormatsSquare);
			listOfFormats.Add(barcodeFormatsRectangular);

			// A lookup with capacity 0 and FORCE_SQUARE gives the smallest square symbol. If even
			// this lookup returns null, the lists stay empty and FormatSelectionAvailable stays
			// false.
			SymbolInfo symbolInfo = SymbolInfo.lookup(0, searchOrder[0], (Dimension)null, (Dimension)null, false);

			if (symbolInfo == null)
			{
				return;
			}

			IncorporateBarcodeFormat(symbolInfo);
			foreach (SymbolShapeHint shapeHint in searchOrder)
			{
				int parameter = 1;

				// Consecutive capacities return the same symbol until the data outgrows it, so
				// only changes are added. The loop ends when the lookup returns null because no
				// symbol of that shape fits.
				while (symbolInfo != null)
				{
					SymbolInfo mostRecentLookup = SymbolInfo.lookup(parameter, shapeHint, (Dimension)null, (Dimension)null, false);
					if (mostRecentLookup == null)
					{
						break;
					}
					if (mostRecentLookup != symbolInfo)
					{
						IncorporateBarcodeFormat(mostRecentLookup);
						symbolInfo = mostRecentLookup;
					}
					parameter++;
				}
			}

			ConstructUnifiedList();
			FormatSelectionAvailable = true;
		}

		/// <summary>
		/// Singleton design pattern implementation.
		/// </summary>
		public static BarcodePropertiesGS1DataMatrixFormats Instance
		{
			get
			{
				// Double-checked lock. The outer check avoids locking once the instance exists.
				// The inner check stops two racing callers from both constructing it.
				if (instance == null)
				{
					lock (syncLock)
					{
						if (instance == null)
							instance = new BarcodePropertiesGS1DataMatrixFormats();
					}
				}

				return instance;
			}
		}

		private void ConstructUnifiedList()
		{
			foreach (List<BarcodeFormat> barcodeFormatList in listOfFormats)
			{
				foreach (BarcodeFormat barcodeFormat in barcodeFormatList)
				{
					BarcodeFormats.Add(barcodeFormat);
				}
			}
		}

		private void IncorporateBarcodeFormat(SymbolInfo mostRecentLookup)
		{
			BarcodeFormat newBarcodeFormat = new BarcodeFormat(mostRecentLookup);
			if (newBarcodeFormat.IsSquare)
				barcodeFormatsSquare.Add(newBarcodeFormat);
			else
				barcodeFormatsRectangular.Add(newBarcodeFormat);
		}
	}
}
