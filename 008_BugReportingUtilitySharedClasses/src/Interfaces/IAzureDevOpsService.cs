/*
 * Declares the synchronous calls a bug-tracking service offers: create an item, add comments and
 * attachments, look up an ID, fetch a SAS key and check availability. All but CheckAvailability
 * take a cancellation token.
 */
using BugReportingUtilitySharedClasses.JSONDataContracts.Requests;
using BugReportingUtilitySharedClasses.JSONDataContracts.Responses;
using System.Threading; // CancellationToken

namespace BugReportingUtilitySharedClasses.Interfaces
{
	public interface IAzureDevOpsService
	{
		int Create(CreateRequest createRequest, CancellationToken cancellationToken);
		AddCommentResponse AddComment(AddCommentRequest addCommentRequest, CancellationToken cancellationToken);
		AddAttachmentResponse AddAttachment(AddAttachmentRequest addAttachmentRequest, CancellationToken cancellationToken);
		int GetBugId(GetRequest getRequest, CancellationToken cancellationToken);
		GetSasKeyResponse GetSasKey(GetSasKeyRequest getRequest, CancellationToken cancellationToken);
		bool CheckAvailability();
	}
}
