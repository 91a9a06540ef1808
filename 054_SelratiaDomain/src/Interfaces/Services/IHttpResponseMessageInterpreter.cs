/*
 * Reads an HTTP response body either as a deserialized T or as a string, and both results may be
 * null.
 */
using System.Net.Http;

namespace Selratia.Domain.Interfaces.Services;

public interface IHttpResponseMessageInterpreter
{
    Task<T?> ReadAsTypeAsync<T>(HttpResponseMessage response, CancellationToken ct = default);
    Task<string?> ReadAsStringAsync(HttpResponseMessage response, CancellationToken ct = default);
}
