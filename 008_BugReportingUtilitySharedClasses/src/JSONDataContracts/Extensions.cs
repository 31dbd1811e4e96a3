using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using BugReportingUtilitySharedClasses.JSONDataContracts.Responses;
using Microsoft.TeamFoundation.WorkItemTracking.WebApi.Models;

namespace BugReportingUtilitySharedClasses.JSONDataContracts
{
    public static class Extensions
    {
        public static void IngestResults(this HttpResponseMessage response, out int id, out int httpStatusCode, out string responseText)
        {
            id = -1;
            responseText = string.Empty;
            httpStatusCode = 0;
            response.EnsureSuccessStatusCode();
            httpStatusCode = (int)response.StatusCode;
            responseText = response.Content.ReadAsStringAsync().Result;
            string[] splitStrings = responseText.Split(':');
            if (splitStrings.Length > 1)
            {
                if (int.TryParse(splitStrings[1], out int result))
                {
                    id = result;
                }
            }
        }

        public static void IngestResults(this HttpResponseMessage response, out string sasKey, out int httpStatusCode, out string responseText)
        {
            sasKey = string.Empty;
            responseText = string.Empty;
            httpStatusCode = 0;
            response.EnsureSuccessStatusCode();
            httpStatusCode = (int)response.StatusCode;
            responseText = response.Content.ReadAsStringAsync().Result;
            sasKey = responseText;
        }

        public static void IngestResults(this HttpResponseMessage response, out Guid id, out int httpStatusCode, out string responseText)
        {
            id = Guid.Empty;
            responseText = string.Empty;
            httpStatusCode = 0;
            response.EnsureSuccessStatusCode();
            httpStatusCode = (int)response.StatusCode;
            responseText = response.Content.ReadAsStringAsync().Result;
            string[] splitStrings = responseText.Split(':');
            if (splitStrings.Length > 1)
            {
                if (Guid.TryParse(splitStrings[1], out Guid result))
                {
                    id = result;
                }
            }
        }

        ///<summary>Receives a HttpStatusCode and attempts to convert that status code into a human readable form. The current readability enhancement is to add spaces between camel cased words.
        ///<para>Anticipated use would be when setting ResponseText in an override of ResponseBase for a JSON Contract API Response.</para></summary>
        ///<param name="statusCode">HttpStatusCode - The Http Status Code.</param>
        ///<returns>A string containing a more human readable version of the HttpStatusCode.</returns>
        public static string GetReadableStatusDescription(this System.Net.HttpStatusCode statusCode)
        {
            string statusString = statusCode.ToString();
            string output = Regex.Replace(statusString, "(?<=[a-z])([A-Z])", " $1");
            return output;
        }

        ///<summary>Receives a nullable HttpStatusCode and attempts to convert that status code into a human readable form. The current readability enhancement is to add spaces between camel cased words.
        ///<para>Anticipated use would be when setting ResponseText in an override of ResponseBase for a JSON Contract API Response.</para></summary>
        ///<param name="statusCode">nullable HttpStatusCode - The Http Status Code.</param>
        ///<returns>A string containing a more human readable version of the HttpStatusCode.</returns>
        public static string GetReadableStatusDescription(this System.Net.HttpStatusCode? statusCode)
        {
            return (statusCode ?? System.Net.HttpStatusCode.NoContent).GetReadableStatusDescription();
        }

        ///<summary>This extension method on ResponseBase will throw an exception if the HttpStatusCode is not one of the "Success:" letting the client know that the call to the API  failed.
        ///<para>Returns the response so that a call might look like SomeResponse.EnsureSuccessStatusCode().Id; // returns the ID but throws if there isn't one.</para></summary>
        ///<typeparam name="T">A Response that inherits from <see cref="ResponseBase"/>.</typeparam>
        ///<param name="response">The generic response being extended.</param>
        ///<returns>It returns the same response but with a successfully executed status code check.</returns>
        public static T EnsureSuccessStatusCode<T>(this T response) where T : ResponseBase
        {
            response.HttpStatusCode.EnsureSuccessStatusCode();
            return response;
        }

        ///<summary>This extension method on a nullable HttpStatusCode that will call EnsureSuccessStatusCode if an exception isn't thrown because its value isn't null.
        ///<para>If the value is null, it throws an exception, otherwise it goes on to call the other Definition of the EnsureSuccessStatusCode.</para></summary>
        ///<param name="statusCode">The nullable HttpStatusCode to check.</param>
        public static void EnsureSuccessStatusCode(this System.Net.HttpStatusCode? statusCode)
        {
            if (statusCode == null)
            {
                throw new System.Net.Http.HttpRequestException("Ensure Success Status Code does not have a value.");
            }
            statusCode.Value.EnsureSuccessStatusCode();
        }

        ///<summary>This extension method on an HttpStatusCode will throw an exception if the HttpStatusCode is not one of the "Success:" letting the client know that the call to the API failed.</summary>
        ///<param name="statusCode">The HttpStatusCode that is being extended.</param>
        public static void EnsureSuccessStatusCode(this System.Net.HttpStatusCode statusCode)
        {
            ((int)statusCode).EnsureSuccessStatusCode();
        }

        ///<summary>This extension method on an Integer Http Status Code will throw an exception if the HttpStatusCode is not one of the "Success:" letting the client know that the call to the API failed.</summary>
        ///<param name="statusCode">The integer Http Status Code that is being extended.</param>
        public static void EnsureSuccessStatusCode(this int statusCode)
        {
            if (statusCode < 200 || statusCode > 299)
            {
                throw new System.Net.Http.HttpRequestException($"The Http Status Code was not successful: {(System.Net.HttpStatusCode)statusCode}");
            }
        }
    }
}
