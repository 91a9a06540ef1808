/*
 * Appends the name/version product token to the User-Agent header of a single request message, not
 * to a client's defaults.
 */
using Selratia.Framework.AspNetCore.Interfaces;
using System.Net.Http;

namespace Selratia.Framework.AspNetCore.Http
{
    public static class HttpRequestMessageExtension
    {
        public static void AddUserAgentHeaders(this HttpRequestMessage requestMessage, IProductInfoHelper productInfoHelper)
        {
            requestMessage.Headers.UserAgent.Add(ProductInfoHeaderService.GetNameAndVersionProductInfoHeaderValue(productInfoHelper));
        }
    }
}
