namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
    ///<summary>Base class for an object containing details of the status of a request to a RESTful API. There are members to track the Http Status Code, and a response text.
    ///<para>Sub classes should flesh out the responses as applicable.
    ///</para>
    ///</summary>
    [System.Runtime.Serialization.DataContract]
    public abstract class ResponseBase
    {
        ///<summary>The Http Status Code of the call to the RESTfully API.</summary>
        [System.Runtime.Serialization.DataMember]
        public int HttpStatusCode { get; set; }

        ///<summary>A string that corresponds with the http status code returned from the Rest API call</summary>
        [System.Runtime.Serialization.DataMember]
        public string ResponseText { get; set; } = string.Empty;

        ///<summary>Basic application constructor that does nothing.</summary>
        protected ResponseBase()
        {
        }
    }
}
