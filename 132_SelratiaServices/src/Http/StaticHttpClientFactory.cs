/*
 * Hands every caller the same process-wide HttpClient, whatever name is requested, with a
 * five-minute timeout.
 */
using System;
using System.Net.Http;

namespace Selratia.Services.Http;

public class StaticHttpClientFactory : IHttpClientFactory
{
    private static readonly HttpClient SharedClient = new HttpClient { Timeout = new TimeSpan(0, 5, 0) };

    public HttpClient CreateClient(string name)
    {
        return SharedClient;
    }
}
