/*
 * Copies an HttpResponseMessage onto the ASP.NET Core response in order: the status code, then the
 * message and content headers, then the body stream, which is flushed at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

namespace ObriLin.Web.ContentResults
{
    public class HttpResponseMessageResult : IActionResult
    {
        private readonly HttpResponseMessage responseMessage;

        public HttpResponseMessageResult(HttpResponseMessage responseMessage)
        {
            this.responseMessage = responseMessage;
        }

        public async Task ExecuteResultAsync(ActionContext context)
        {
            // Status and headers have to be set before the body is written, because the response
            // starts once body bytes are sent.
            context.HttpContext.Response.StatusCode = (int)responseMessage.StatusCode;
            foreach (var kvp in responseMessage.Headers)
            {
                // TryAdd leaves a header that is already on the response unchanged, so when two
                // names clash the first value wins.
                context.HttpContext.Response.Headers.TryAdd(kvp.Key, new Microsoft.Extensions.Primitives.StringValues(kvp.Value.ToArray()));
            }

            foreach (var kvp in responseMessage.Content.Headers)
            {
                context.HttpContext.Response.Headers.TryAdd(kvp.Key, new Microsoft.Extensions.Primitives.StringValues(kvp.Value.ToArray()));
            }

            using (var dataStream = await responseMessage.Content.ReadAsStreamAsync())
            {
                await dataStream.CopyToAsync(context.HttpContext.Response.Body);
                await context.HttpContext.Response.Body.FlushAsync();
            }

        }
    }
}
