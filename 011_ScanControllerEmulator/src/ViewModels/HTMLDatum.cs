/*
 * Base for one HTML table cell. ToString wraps the subclass's text in a td tag that carries the
 * subclass's class letter, e.g. <td class="s">2.9M</td>, and does not escape the text.
 */
namespace ScanControllerEmulator.ViewModels
{
	public abstract class HTMLDatum
	{
		protected string DatumTextStarting => "<td class=\"" + ClassSignifierDatum + "\">";
		protected string DatumTextEnding => "</td>";
		protected abstract string ClassSignifierDatum { get; }
		protected abstract string DatumTextProper { get; }

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(DatumTextStarting);
			sb.Append(DatumTextProper);
			sb.Append(DatumTextEnding);
			return sb.ToString();
		}
	}
}
