/*
 * Holds comment text to post on the work item with the given Id in ProjectName. Its one
 * constructor copies the three arguments.
 */
namespace BugReportingUtilitySharedClasses.JSONDataContracts.Requests
{
	[System.Runtime.Serialization.DataContract]
	public class AddCommentRequest
	{
		[System.Runtime.Serialization.DataMember]
		public int Id { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string Comment { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string ProjectName { get; set; }

		public AddCommentRequest(int id, string projectName, string comment)
		{
			Id = id;
			Comment = comment;
			ProjectName = projectName;
		}
	}
}
