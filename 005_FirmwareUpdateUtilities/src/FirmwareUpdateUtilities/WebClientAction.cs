/*
 * Sends one HTTP GET to a device by IP address on a thread-pool task and passes the outcome to a
 * callback. The constructor returns at once. When the request ends, HttpResponseMessage holds the
 * reply, or a 406 NotAcceptable response if the request threw, and then the callback runs on the
 * pool thread. An empty address sends nothing and never calls the callback.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace FirmwareUpdateUtilities
{
  public class WebClientAction
  {
    public System.Net.Http.HttpResponseMessage HttpResponseMessage { get; private set; }
    public WebClientAction( System.Net.Http.HttpClient httpClient, string ipAddressAsString, string requestUri, Action<WebClientAction> action )
    {
      if (!string.IsNullOrEmpty(ipAddressAsString))
      {
        System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(ipAddressAsString);
        UriBuilder builder = new UriBuilder("http", ipAddress.ToString(), -1, requestUri);
        Task.Run(() =>
        {
          try
          {
            var task = httpClient.GetAsync(builder.Uri);
            task.Wait();
            HttpResponseMessage = task.Result;
          }
          catch (Exception)
          {
            HttpResponseMessage = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.NotAcceptable);
          }

          action?.Invoke(this);
        });

      }
    }
  }
}
