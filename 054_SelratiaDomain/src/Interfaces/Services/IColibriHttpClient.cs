/*
 * Declares an HTTP client with GET, POST, PUT, PATCH and DELETE calls. Each takes a Uri and
 * returns the raw HttpResponseMessage, and the body-carrying calls take their content as a string.
 * Separate login and token-refresh operations sit beside them.
 */
using System.Net.Http;

using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;

namespace Selratia.Domain.Interfaces.Services;

public interface IColibriHttpClient
{
    Task<HttpResponseMessage> GetAsync(
        Uri uri,
        CancellationToken ct = default);

    /// <summary>
    /// This overload also takes a read-only dictionary of request headers, keyed by header name.
    /// </summary>
    Task<HttpResponseMessage> GetAsync(
        Uri uri,
        IReadOnlyDictionary<string, string> requestHeaders,
        CancellationToken ct = default);

    Task<HttpResponseMessage> PostAsync(
        Uri uri,
        string content,
        CancellationToken ct = default);

    Task<HttpResponseMessage> PutAsync(
        Uri uri,
        string content,
        CancellationToken ct = default);

    Task<HttpResponseMessage> PatchAsync(
        Uri uri,
        string content,
        CancellationToken ct = default);

    Task<HttpResponseMessage> DeleteAsync(
        Uri uri,
        CancellationToken ct = default);

    Task LoginAsync(
        CancellationToken ct = default);

    Task TryRefreshTokenAsync(
        CancellationToken ct = default);
}
