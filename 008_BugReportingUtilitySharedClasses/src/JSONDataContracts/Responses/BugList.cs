/*
 * A serializable pair holding a bug's numeric id and whether it is open.
 */
namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
	[System.Runtime.Serialization.DataContract]
	public struct BugList
	{
		[System.Runtime.Serialization.DataMember]
		public int id;
		[System.Runtime.Serialization.DataMember]
		public bool is_open;
	}
}
