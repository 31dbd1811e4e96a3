/*
 * Holds a looked-up work item ID, which defaults to -1. Only the text between the first and second
 * colons is parsed, so "Id:42" and "Id:42:x" both give 42.
 */
using System.Net.Http;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
	[System.Runtime.Serialization.DataContract]
	public class GetResponse : ResponseBase
	{
		[System.Runtime.Serialization.DataMember]
		public int Id { get; set; } = -1;

		public GetResponse(HttpResponseMessage response)
		{
			response.IngestResults(out int id, out int httpStatusCode, out string responseText);
			Id = id;
			HttpStatusCode = httpStatusCode;
			ResponseText = responseText;
		}
		/// <summary>
		/// HttpStatusCode stays 0.
		/// </summary>
		public GetResponse(int id)
		{
			ResponseText = string.Empty;
			Id = id;
		}
	}
}
