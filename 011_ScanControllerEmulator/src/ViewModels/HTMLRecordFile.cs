/*
 * Builds a file row with no row class: a linked name, the UTC write time, the byte size, and a
 * type label chosen from the file name.
 */
using System.Collections.Generic;
using System.IO;
using ScanControllerEmulator.Extensions;

namespace ScanControllerEmulator.ViewModels
{
	public class HTMLRecordFile : HTMLRecord
	{
		private Dictionary<SupportedFileTypes, string> DescriptionsDictionary = new Dictionary<SupportedFileTypes, string>
		{
			{ SupportedFileTypes.shellScript, "application/octet-stream" },
			{ SupportedFileTypes.textHTML, "text/HTML" },
			{ SupportedFileTypes.textPlain, "text/plain" }
		};

		private enum SupportedFileTypes
		{
			shellScript,
			textHTML,
			textPlain
		}

		protected override string ClassSignifierRecord => string.Empty;
		public HTMLRecordFile(string fullPath) : base(fullPath)
		{
			FileInfo newFile = new FileInfo(fullPath);
			Name = new HTMLDatumLink(newFile.Name, false);
			LastModified = new HTMLDatumTime(newFile.LastWriteTimeUtc);
			Size = new HTMLDatumSize(newFile.Length);
			// The default is text/plain. The HTML test runs before the shell-script test, so a
			// name that passes both is labelled text/HTML. Shell scripts show as
			// application/octet-stream.
			SupportedFileTypes key = SupportedFileTypes.textPlain;
			if (Name.Name.IsHTML())
			{
				key = SupportedFileTypes.textHTML;
			}
			else if (Name.Name.IsUnixShellScript())
			{
				key = SupportedFileTypes.shellScript;
			}
			string desc = string.Empty;
			// "unknown" is used only when the chosen key has no dictionary entry.
			if (!DescriptionsDictionary.TryGetValue(key, out desc))
			{
				desc = "unknown";
			}
			Type = new HTMLDatumType(desc);
		}
	}
}
