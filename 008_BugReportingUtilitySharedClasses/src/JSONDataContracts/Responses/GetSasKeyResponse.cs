using System;
using System.Net.Http;

namespace BugReportingUtilitySharedClasses.JSONDataContracts.Responses
{
  /// <summary>
  /// Holds a SAS key string along with a status.
  /// </summary>
  public class GetSasKeyResponse : ResponseBase
  {
    public string SasKey { get; private set; } = string.Empty;

    /// <summary>
    /// Takes AbsoluteUri and records 200 and "OK" without any HTTP check.
    /// </summary>
    public GetSasKeyResponse(Uri sasKey) : base()
    {
      SasKey = sasKey.AbsoluteUri;
      HttpStatusCode = 200;
      ResponseText = "OK";
    }

    public GetSasKeyResponse(HttpResponseMessage response) : base()
    {
      string sasKey = string.Empty;
      // IngestResults rejects non-success codes, then puts the whole body into both SasKey and
      // ResponseText.
      response.IngestResults(out sasKey, out var httpStatusCode, out var responseText);
      SasKey = sasKey;
      this.HttpStatusCode = httpStatusCode;
      this.ResponseText = responseText;
    }


  }
}
