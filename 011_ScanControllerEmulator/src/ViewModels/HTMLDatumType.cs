/*
 * Builds the type cell, with class "t", which prints the description given at construction
 * verbatim, without HTML escaping.
 */
namespace ScanControllerEmulator.ViewModels
{
	public class HTMLDatumType : HTMLDatum
	{
		private string typeDescription;

		public HTMLDatumType(string typeDescription)
		{
			this.typeDescription = typeDescription;
		}

		protected override string ClassSignifierDatum => "t";
		protected override string DatumTextProper => typeDescription;
	}
}
