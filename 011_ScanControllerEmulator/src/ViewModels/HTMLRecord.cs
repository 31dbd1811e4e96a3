/*
 * Base for one listing table row. ToString emits the name, modified, size and type cells, in that
 * order, inside a tr tag.
 */
namespace ScanControllerEmulator.ViewModels
{
	public abstract class HTMLRecord
	{
		protected HTMLDatumLink Name { get; set; }
		protected HTMLDatumTime LastModified { get; set; }
		protected HTMLDatumSize Size { get; set; }
		protected HTMLDatumType Type { get; set; }
		protected string FullPath { get; private set; }

		public HTMLRecord(string fullPath)
		{
			FullPath = fullPath;
		}
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// ClassSignifierRecord is placed right after "<tr", so it must be empty or start with
			// a space. The subclass constructor must set all four cells, or this throws.
			sb.Append("<tr"+ClassSignifierRecord+">");
			sb.Append(Name.ToString());
			sb.Append(LastModified.ToString());
			sb.Append(Size.ToString());
			sb.Append(Type.ToString());
			sb.Append("</tr>\n");
			return sb.ToString();
		}
		protected abstract string ClassSignifierRecord { get; }
	}
}
