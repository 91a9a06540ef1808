/*
 * Adds an application name/version product token to an HttpClient's default User-Agent header, so
 * every request it sends carries it.
 */
using Selratia.Framework.AspNetCore.Interfaces;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Selratia.Framework.AspNetCore.Http
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Each call appends another token, so calling twice repeats it.
        /// </summary>
        public static void AddDefaultUserAgentHeaders(this HttpClient httpClient, IProductInfoHelper productInfoHelper)
        {
            httpClient.DefaultRequestHeaders.UserAgent.Add(ProductInfoHeaderService.GetNameAndVersionProductInfoHeaderValue(productInfoHelper));
        }
    }
}
