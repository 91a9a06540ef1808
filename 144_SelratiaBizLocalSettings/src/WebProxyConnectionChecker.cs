using System.Net;
using System.Net.Http;

namespace Selratia.Biz.LocalSettings;

/// <summary>
/// Provides functionality to check the connection status using a specified web proxy.
/// </summary>
public static class WebProxyConnectionChecker
{
   /// <summary>
   /// Asynchronously checks the connection to a set of predefined web addresses using the specified web proxy.
   /// </summary>
   /// <param name="webProxy">The web proxy to use for the connection check.</param>
   /// <returns>A task that represents the asynchronous operation. The task result contains a tuple where the first item is
   /// true if the first address that answers returns a success status code; otherwise, false. The second item is a read-only
   /// collection of error messages encountered during the connection attempts, or an empty collection if an address answered.</returns>
   public static async Task<Tuple<bool, IReadOnlyCollection<string>>> CheckConnectionAsync(IWebProxy webProxy)
   {
      var addressess = new List<string> { "https://www.google.com/", "https://www.vendor-site.example/", "https://github.com/", "https://www.admin.ch/" };

      var httpClientHandler = new HttpClientHandler
      {
         Proxy = webProxy
      };

      using var client = new HttpClient(httpClientHandler);
      var errorMessages = new List<string>();

      // Addresses are tried in list order until one answers.
      foreach (var address in addressess)
      {
         try
         {
            var response = await client.GetAsync(address);

            // Returns on the first address that answers at all, so a non-success status stops the
            // loop and is reported as false with no error messages.
            return Tuple.Create(response.IsSuccessStatusCode, (IReadOnlyCollection<string>)Array.Empty<string>());
         }
         catch (HttpRequestException ex)
         {
            // Only HttpRequestException is caught; other failures such as a timeout propagate to
            // the caller.
            // netstandard2.0's HttpRequestException carries no status code, so only the message is logged.
            errorMessages.Add($"HttpException occured in CheckConnectionSettings. Message: {ex.Message}");
         }
      }

      // Reached only when every address threw, so there is one message per address.
      return Tuple.Create(false, (IReadOnlyCollection<string>)errorMessages);
   }
}
