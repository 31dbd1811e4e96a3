// Stands in for Microsoft.TeamFoundation.WorkItemTracking.WebApi.Models.Comment (a work-item comment of the
// Team Foundation Server client): the served package version (14.102.0) has no such class. Only the members
// the suite reads. Compiled into 008_BugReportingUtilitySharedClasses.
namespace Microsoft.TeamFoundation.WorkItemTracking.WebApi.Models
{
    public class Comment
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public int WorkItemId { get; set; }
    }
}
