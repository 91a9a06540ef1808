/*
 * A delegating handler that buffers each response body into memory. After the inner handler
 * answers, content that is not already StreamContent is copied into a MemoryStream and rewrapped
 * as StreamContent with the original headers.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client
{
    public class InMemoryHttpContentSerializationHandler : DelegatingHandler
    {
        public InMemoryHttpContentSerializationHandler()
        {
        }

        public InMemoryHttpContentSerializationHandler(HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
        }
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return base.SendAsync(request, cancellationToken).ContinueWith(responseTask =>
            {
                // If the inner send faulted, Result throws an AggregateException and the
                // continuation task faults with it.
                HttpResponseMessage response = responseTask.Result;
                response.Content = ConvertToStreamContent(response.Content);
                return response;
            }, cancellationToken);
        }

        private StreamContent ConvertToStreamContent(HttpContent originalContent)
        {
            // A response without content keeps null, and existing StreamContent is returned
            // unchanged without copying.
            if (originalContent == null)
                return null;

            var streamContent = originalContent as StreamContent;

            if (streamContent != null) 
                return streamContent;

            var ms = new MemoryStream();

            // Blocks until the whole body is copied; rewinding to 0 lets readers start at the
            // first byte.
            originalContent.CopyToAsync(ms).Wait();
            ms.Position = 0;
            streamContent = new StreamContent(ms);

            // Copies headers such as Content-Type onto the new content, since StreamContent starts
            // without them.
            foreach (var header in originalContent.Headers)
            {
                streamContent.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return streamContent;
        }
    }
}
