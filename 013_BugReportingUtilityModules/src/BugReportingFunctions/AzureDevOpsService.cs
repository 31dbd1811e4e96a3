using System;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using BugReportingUtilityModules.Model;
using BugReportingUtilitySharedClasses.JSONDataContracts.Requests;
using BugReportingUtilitySharedClasses.JSONDataContracts.Responses;

namespace BugReportingFunctions
{
	/// <summary>
	/// The client of the work-item service: each call goes to the address made from the functions API URI format
	/// of the settings and the call's name. Requests go as JSON; an attachment goes as the file's bytes, its
	/// details in the query.
	/// </summary>
	public class AzureDevOpsService : IAzureDevOpsService
	{
		private readonly AzureDevOps azureDevOps;

		public AzureDevOpsService(AzureDevOps azureDevOps)
		{
			this.azureDevOps = azureDevOps;
		}

		private string Uri(string function, string query = null)
		{
			return string.Format(azureDevOps.FunctionsAPIURIFormat, function) + (string.IsNullOrEmpty(query) ? string.Empty : "?" + query);
		}

		private HttpResponseMessage PostJson<T>(string function, T request, CancellationToken cancellationToken)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new DataContractJsonSerializer(typeof(T)).WriteObject(ms, request);
				StringContent content = new StringContent(Encoding.UTF8.GetString(ms.ToArray()), Encoding.UTF8, "application/json");
				return azureDevOps.HttpClient.PostAsync(Uri(function), content, cancellationToken).Result;
			}
		}

		public int Create(CreateRequest createRequest, CancellationToken cancellationToken)
		{
			return new CreateResponse(PostJson("Create", createRequest, cancellationToken)).Id;
		}

		public AddCommentResponse AddComment(AddCommentRequest addCommentRequest, CancellationToken cancellationToken)
		{
			return new AddCommentResponse(PostJson("AddComment", addCommentRequest, cancellationToken));
		}

		public AddAttachmentResponse AddAttachment(AddAttachmentRequest addAttachmentRequest, CancellationToken cancellationToken)
		{
			string query = $"id={addAttachmentRequest.Id}&project={System.Uri.EscapeDataString(addAttachmentRequest.ProjectName ?? string.Empty)}"
				+ $"&fileName={System.Uri.EscapeDataString(addAttachmentRequest.FileName)}&comment={System.Uri.EscapeDataString(addAttachmentRequest.Comment ?? string.Empty)}"
				+ $"&hyperlinkDisplayName={System.Uri.EscapeDataString(addAttachmentRequest.HyperlinkDisplayName ?? string.Empty)}";
			ByteArrayContent content = new ByteArrayContent(File.ReadAllBytes(addAttachmentRequest.FilePath));
			content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(addAttachmentRequest.ContentType);
			return new AddAttachmentResponse(azureDevOps.HttpClient.PostAsync(Uri("AddAttachment", query), content, cancellationToken).Result);
		}

		public int GetBugId(GetRequest getRequest, CancellationToken cancellationToken)
		{
			string query = $"id={getRequest.Id}&project={System.Uri.EscapeDataString(getRequest.ProjectName ?? string.Empty)}";
			return new GetResponse(azureDevOps.HttpClient.GetAsync(Uri("Get", query), cancellationToken).Result).Id;
		}

		public GetSasKeyResponse GetSasKey(GetSasKeyRequest getRequest, CancellationToken cancellationToken)
		{
			return new GetSasKeyResponse(PostJson("GetSasKey", getRequest, cancellationToken));
		}

		public bool CheckAvailability()
		{
			using (HttpResponseMessage response = azureDevOps.HttpClient.GetAsync(Uri("Availability")).Result)
			{
				return response.IsSuccessStatusCode;
			}
		}
	}
}
