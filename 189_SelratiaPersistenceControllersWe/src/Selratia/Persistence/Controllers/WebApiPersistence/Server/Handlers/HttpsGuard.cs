/*
 * Blocks any request in this HTTP message-handler chain that is not sent over HTTPS, answering 400
 * with a text body instead of passing it to the inner handler.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Handlers
{
    public class HttpsGuard : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var uri = request.RequestUri;
            // A request without a URI throws rather than getting a 400.
            if (uri == null)
            {
                throw new Exception("Could not get URI");
            }
            if (!uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.BadRequest)
                {
                    Content = new StringContent("HTTPS is required for security reason.")
                });
            }
            // Only HTTPS requests reach the inner handler.
            return base.SendAsync(request, cancellationToken);
        }
    }
}
