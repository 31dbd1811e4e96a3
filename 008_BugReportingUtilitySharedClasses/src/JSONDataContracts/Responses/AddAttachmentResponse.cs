/*
 * Reports an uploaded attachment as a Guid Id and a Url, on top of the status fields. When it is
 * built from an HttpResponseMessage, the Guid comes from the text after the first colon and Url
 * stays empty.
 */
using System;
using System.Net.Http;
using Microsoft.TeamFoundation.WorkItemTracking.WebApi.Models;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
	[System.Runtime.Serialization.DataContract]
	public class AddAttachmentResponse : ResponseBase
	{
		[System.Runtime.Serialization.DataMember]
		public Guid Id { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string Url { get; set; }

		public AddAttachmentResponse()
		{
		}

		public AddAttachmentResponse(System.Net.HttpStatusCode? statusCode, Guid id, string url)
		{
			// A null statusCode makes this cast throw InvalidOperationException. A value outside
			// 200–299 throws HttpRequestException on the next line.
			HttpStatusCode = (int)statusCode;
			HttpStatusCode.EnsureSuccessStatusCode();
			ResponseText = statusCode.GetReadableStatusDescription();
			Id = id;
			Url = url;
		}

		public AddAttachmentResponse(System.Net.HttpStatusCode? statusCode, AttachmentReference reference) : this(statusCode, reference.Id, reference.Url)
		{

		}

		public AddAttachmentResponse(HttpResponseMessage response)
		{
			if (response != null)
			{
				// IngestResults throws for a non-success status. Text with no colon leaves Id as
				// Guid.Empty.
				response.IngestResults(out Guid id, out int httpStatusCode, out string responseText);
				Id = id;
				HttpStatusCode = httpStatusCode;
				ResponseText = responseText;
				Url = string.Empty;
				return;
			}
			throw new HttpRequestException("AddAttachmentResponse response was null");
		}

	}
}
