/*
 * Extends the HTTP client contract with a send that takes an explicit HttpMethod and HttpContent.
 */
using System.Net.Http;

namespace Selratia.Domain.Interfaces.Services;

public interface IConcernHttpClient : IColibriHttpClient
{
    Task<HttpResponseMessage> SendAsync(
        Uri uri,
        HttpMethod httpMethod,
        HttpContent httpContent,
        CancellationToken ct = default);
}
