/*
 * Names one work item by numeric Id and ProjectName for a lookup. There is no parameterless
 * constructor.
 */
using System.Runtime.Serialization;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Requests
{
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1812: Avoid uninstantiated internal classes", Justification = "<Pending>")]
    public class GetRequest
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        public GetRequest(int id, string projectName)
        {
            Id = id;
            ProjectName = projectName;
        }
    }
}
