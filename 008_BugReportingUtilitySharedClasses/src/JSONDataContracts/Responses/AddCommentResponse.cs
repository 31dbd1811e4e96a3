/*
 * Wraps the result of adding a comment: the comment Id, the work item Id and the text, plus the
 * status. One constructor copies a Comment object after checking the status, and the other keeps
 * an HTTP response body as CommentText.
 */
using System.Net.Http;
using Microsoft.TeamFoundation.WorkItemTracking.WebApi.Models;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
	[System.Runtime.Serialization.DataContract]
	public class AddCommentResponse : ResponseBase
	{
		[System.Runtime.Serialization.DataMember]
		public int CommentId { get; set; }

		[System.Runtime.Serialization.DataMember]
		public int WorkItemId { get; set; }

		[System.Runtime.Serialization.DataMember]
		public string CommentText { get; set; }

		public AddCommentResponse()
		{

		}
		public AddCommentResponse(System.Net.HttpStatusCode? statusCode, Comment comment)
		{
			// Checking first replaces the InvalidOperationException that the cast below would
			// raise with an HttpRequestException.
			if (statusCode == null)
			{
				throw new HttpRequestException("In Add Comment Response, the HttpStatusCode did not have a value.");
			}

			HttpStatusCode = (int)statusCode;
			// Codes outside 200–299 throw before any comment field is set.
			HttpStatusCode.EnsureSuccessStatusCode();
			ResponseText = statusCode.GetReadableStatusDescription();
			CommentId = comment.Id;
			CommentText = comment.Text;
			WorkItemId = comment.WorkItemId;
		}

		public AddCommentResponse(HttpResponseMessage message)
		{
			HttpStatusCode = (int)message.StatusCode;
			HttpStatusCode.EnsureSuccessStatusCode();
			ResponseText = message.StatusCode.GetReadableStatusDescription();
			CommentId = 1234;
			// Result blocks until the whole body has been read.
			CommentText = message.Content.ReadAsStringAsync().Result;
			WorkItemId = 4567;
		}
	}
}
