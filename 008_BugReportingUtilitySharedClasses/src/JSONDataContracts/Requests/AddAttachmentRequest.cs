/*
 * Carries what is needed to attach a file to a work item. The parameterised constructor resolves
 * the path through FileInfo, so FilePath holds the full path and FileName only the name. SasKey
 * starts empty and is left for the caller to set.
 */
using System.IO;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Requests
{
	[System.Runtime.Serialization.DataContract]
	public class AddAttachmentRequest
	{
		[System.Runtime.Serialization.DataMember]
		public int Id { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string FilePath { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string FileName { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string ContentType { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string Comment { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string SasKey { get; set; } = string.Empty;

		[System.Runtime.Serialization.DataMember]
		public string ProjectName { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string HyperlinkDisplayName { get; set; }

		public AddAttachmentRequest()
		{

		}
		public AddAttachmentRequest(string projectName, int id, string FullFilePath, string content_type, string comment, string hyperlinkDisplayName)
		{
			Id = id;
			// FileInfo does not require the file to exist, but a null or empty path throws here.
			// For example, "C:\logs\run.txt" gives FileName "run.txt".
			FileInfo fileInfo = new FileInfo(FullFilePath);
			ProjectName = projectName;
			FilePath = fileInfo.FullName;
			FileName = fileInfo.Name;
			ContentType = content_type;
			Comment = comment;
			HyperlinkDisplayName = hyperlinkDisplayName;
		}
	}
}
