/*
 * Contract for building an HTTP request from a typed body and sending it through a supplied
 * HttpClient to get a typed response.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Selvera.Evaluation.Application.ExternalServices.Interfaces;

public interface IConcernAccessorService
{
    HttpRequestMessage CreateRequest<TRequest>(HttpMethod method, string url, TRequest requestObject)
        where TRequest : class;

    /// <summary>
    /// modifyRequest receives the HttpRequestMessage; it and logContext both default to null.
    /// </summary>
    Task<TResponse> SendAsync<TRequest, TResponse>(
        HttpClient httpClient,
        HttpMethod method,
        string url,
        TRequest requestObject,
        Action<HttpRequestMessage> modifyRequest = null,
        string logContext = null,
        CancellationToken ct = default) where TRequest : class;
}
