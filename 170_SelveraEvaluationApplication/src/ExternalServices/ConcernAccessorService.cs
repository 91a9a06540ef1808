/*
 * Sends JSON requests over a caller-supplied HttpClient and turns the reply into a typed object.
 * SendAsync builds the message through CreateRequest and lets the caller adjust it through a
 * callback before it goes out. It then either throws with the status and body on a non-success
 * reply, or deserializes the body. Every call shares the two static option sets below.
 */
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using Selvera.Evaluation.Application.ExternalServices.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selvera.Evaluation.Application.ExternalServices;

public class ConcernAccessorService : IConcernAccessorService
{
    private readonly ILogger<ConcernAccessorService> _logger;

    private static readonly JsonSerializerOptions SerializeOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    /// <summary>
    /// Replies may carry enums as their names, and property names match regardless of case.
    /// </summary>
    private static readonly JsonSerializerOptions DeserializeOptions = new JsonSerializerOptions
    {
        Converters = { new JsonStringEnumConverter() },
        PropertyNameCaseInsensitive = true
    };

    public ConcernAccessorService(ILogger<ConcernAccessorService> logger)
    {
        _logger = logger;
    }

    public HttpRequestMessage CreateRequest<TRequest>(
        HttpMethod method,
        string url,
        TRequest requestObject
    ) where TRequest : class
    {
        // The Post given here is replaced by the Method initializer, so the request goes out with
        // the caller's method. A body is attached even for GET, and a null object yields empty
        // JSON-typed content.
        return new HttpRequestMessage(HttpMethod.Post, url)
        {
            Content = new StringContent(GetJson(requestObject), Encoding.UTF8, "application/json"),
            Method = method
        };
    }

    public async Task<TResponse> SendAsync<TRequest, TResponse>(
        HttpClient httpClient,
        HttpMethod method,
        string url,
        TRequest requestObject,
        Action<HttpRequestMessage>? modifyRequest = null,
        string? logContext = null,
        CancellationToken ct = default
    ) where TRequest : class
    {
        var request = CreateRequest(method, url, requestObject);
        // Runs after the request is built and before it is sent, so callers can add headers such
        // as authorization.
        modifyRequest?.Invoke(request);

        ILogger<ConcernAccessorService> logger = _logger;
        logger.LogDebug("Sending HTTP {method} to {Context} at {Url}", method, logContext ?? "Unknown", url);

        var response = await httpClient.SendAsync(request, ct);

        // The error body is read so it can go into both the log and the exception, whose
        // StatusCode lets callers branch on the status.
        if (!response.IsSuccessStatusCode)
        {
            var error = await response.Content.ReadAsStringAsync(ct);
            logger.LogError("Failed to send HTTP {method} to {url}. Context: {logContext}, status code: {statusCode}, Response: {responseBody}", 
                method, url, logContext, response.StatusCode, error);
            throw new HttpRequestException($"Request exception: HTTP {method}, URL: {url}, context: {logContext}, status code: {response.StatusCode}, response: {error}", null, response.StatusCode);
        }

        var content = await response.Content.ReadAsStringAsync(ct);

        try
        {
            var result = JsonSerializer.Deserialize<TResponse>(content, DeserializeOptions);
            // A body holding the JSON literal null deserializes to null. Raising JsonException
            // here sends that case into the same catch as malformed JSON, so both end as
            // InvalidOperationException.
            if (result == null)
            {
                throw new JsonException("Deserialized response is null.");
            }
            return result;
        }
        catch (JsonException ex)
        {
            logger.LogError(ex, "Deserialization failed when sending HTTP {method} to {url}: Context: {context}, content: {content}", method, url, logContext, content);
            throw new InvalidOperationException($"Deserialize exception: HTTP {method}, URL: {url}, context: {logContext}, content: {content}", ex);
        }
    }

    private static string GetJson<TRequest>(TRequest requestObject) where TRequest : class
    {
        return requestObject is not null
            ? JsonSerializer.Serialize(requestObject, SerializeOptions)
            : string.Empty;
    }
}
