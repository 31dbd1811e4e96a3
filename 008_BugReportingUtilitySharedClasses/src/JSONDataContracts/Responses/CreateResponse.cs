/*
 * Carries the ID returned when a work item is created. From an HTTP response, the ID is the
 * integer after the first colon, or -1 otherwise.
 */
using System.Net.Http;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
	[System.Runtime.Serialization.DataContract]
	public class CreateResponse : ResponseBase
	{
		[System.Runtime.Serialization.DataMember]
		public int Id { get; set; }

		public CreateResponse(HttpResponseMessage response)
		{
			response.IngestResults(out int id, out int httpStatusCode, out string responseText);
			Id = id;
			HttpStatusCode = httpStatusCode;
			ResponseText = responseText;
		}

		/// <summary>
		/// HttpStatusCode stays 0 and ResponseText stays empty.
		/// </summary>
		public CreateResponse(int id)
		{
			Id = id;
		}
	}
}
