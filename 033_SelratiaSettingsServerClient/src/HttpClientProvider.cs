/*
 * Hands out one static HttpClient shared by every provider instance, so all requests reuse it.
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace Selratia.SettingsServer.Client
{
    public class HttpClientProvider : IHttpClientProvider
    {
        private static readonly HttpClient HttpClient = new HttpClient();
        public HttpClient GetHttpClient() => HttpClient;
    }
}
