/*
 * Builds the name cell of a listing row, with class "n", whose text links to the entry.
 */
namespace ScanControllerEmulator.ViewModels
{
	public class HTMLDatumLink : HTMLDatum
	{
		public string Name { get; private set; }
		public string Link { get; private set; }
		public bool IsDirectory { get; private set; }

		protected override string ClassSignifierDatum => "n";
		public HTMLDatumLink(string name, bool isDirectory)
		{
			Name = name;
			IsDirectory = isDirectory;
			// Only the href of a directory gets a trailing slash, so "docs" becomes <a
			// href="docs/">docs</a>. An empty or null name gives bare text with no anchor.
			Link = isDirectory ? name + "/" : name;
		}

		protected override string DatumTextProper
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (!System.String.IsNullOrEmpty(Link))
				{
					sb.Append("<a href=\"" + Link + "\">");
				}
				sb.Append(Name);
				if (!System.String.IsNullOrEmpty(Link))
				{
					sb.Append("</a>");
				}
				return sb.ToString();
			}
		}
	}
}
