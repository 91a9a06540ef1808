/*
 * Sends HTTP requests built from factory delegates rather than finished messages, since an
 * HttpRequestMessage instance cannot be sent twice. checkStatusCode selects whether the response
 * status is verified, and tryRefreshTokenAsync supplies token refreshing.
 */
using System.Net.Http;

namespace Selratia.Domain.Interfaces.Services;

public interface IHttpClientService
{
    Task<HttpResponseMessage> SendWithUtf8JsonHttpContentAsync(Func<HttpRequestMessage> requestMessageCreator, string content, bool checkStatusCode, Func<CancellationToken, Task> tryRefreshTokenAsync, CancellationToken ct);
    Task<HttpResponseMessage> SendWithHttpContentAsync(Func<HttpRequestMessage> requestMessageCreator, Func<HttpContent> httpContentCreator, bool checkStatusCode, Func<CancellationToken, Task> tryRefreshTokenAsync, CancellationToken ct);
    Task<HttpResponseMessage> SendAsync(Func<HttpRequestMessage> requestMessageCreator, bool checkStatusCode, Func<CancellationToken, Task> tryRefreshTokenAsync, CancellationToken ct);
}
