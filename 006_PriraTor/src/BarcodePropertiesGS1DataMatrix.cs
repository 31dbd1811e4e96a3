/*
 * Holds the Data Matrix settings: symbol rows and columns, plus three flags for GS1 format, GTIN
 * check-digit calculation and format selection. Values can only be read after construction. Only
 * the five-argument constructor is public. It chains through the private ones, so the static
 * defaults are assigned first and then replaced by the caller's values.
 */
namespace PriraTor
{
	public class BarcodePropertiesGS1DataMatrix
	{
		/// <summary>
		/// These defaults are set only by the private parameterless constructor. The public
		/// constructor overwrites all three flags afterwards, so the defaults never reach a public
		/// instance.
		/// </summary>
		public static readonly bool IsGS1FormatDefault = false;
		public static readonly bool IsCalculateGTINCheckDigitDefault = true;
		public static readonly bool IsEnableFormatSelectionDefault = false;

		private bool isGS1Format;
		private bool isCalculateGTINCheckDigit;
		private bool isEnableFormatSelection;

		private int barcodeSymbolRows;
		private int barcodeSymbolColumns;

		private BarcodePropertiesGS1DataMatrix()
		{
			isGS1Format = IsGS1FormatDefault;
			isCalculateGTINCheckDigit = IsCalculateGTINCheckDigitDefault;
			isEnableFormatSelection = IsEnableFormatSelectionDefault;
		}

		private BarcodePropertiesGS1DataMatrix(int barcodeSymbolRows, int barcodeSymbolColumns) : this()
		{
			this.barcodeSymbolRows = barcodeSymbolRows;
			this.barcodeSymbolColumns = barcodeSymbolColumns;
		}

		public BarcodePropertiesGS1DataMatrix(int barcodeSymbolRows, int barcodeSymbolColumns, bool isGS1Format,	bool isCalculateGTINCheckDigit, bool isEnableFormatSelection) : this(barcodeSymbolRows, barcodeSymbolColumns)
		{
			this.isGS1Format = isGS1Format;
			this.isCalculateGTINCheckDigit = isCalculateGTINCheckDigit;
			this.isEnableFormatSelection = isEnableFormatSelection;
		}

		public bool IsGS1Format
		{
			get
			{
				return isGS1Format;
			}
		}

		public bool IsCalculateGTINCheckDigit
		{
			get
			{
				return isCalculateGTINCheckDigit;
			}
		}

		public bool IsEnableFormatSelection
		{
			get
			{
				return isEnableFormatSelection;
			}
		}

		public int BarcodeSymbolRows
		{
			get
			{
				return barcodeSymbolRows;
			}
		}

		public int BarcodeSymbolColumns
		{
			get
			{
				return barcodeSymbolColumns;
			}
		}
	}
}
