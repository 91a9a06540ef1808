/*
 * Builds outgoing JSON POST requests. The request object is serialized and attached as UTF-8
 * application/json content. A bearer token is added when one is present, and a platform header is
 * always added. The token and platform id are read from the injected providers on every call, so
 * each request carries their current values. Serialization shares one static options instance, and
 * the JSON is logged only when debug logging is enabled.
 */
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.BrandAndDesign.Backend.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.Services;

/// <inheritdoc />
public class ConcernAccessorService : IConcernAccessorService
{
    private readonly ILogger<ConcernAccessorService> logger;
    private readonly ITokenProviderService tokenProviderService;
    private readonly IColibriPlatformProvider platformProvider;

    private static readonly JsonSerializerOptions Options = new()
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="ConcernAccessorService"/> class.
    /// </summary>
    /// <param name="logger">The Logger.</param>
    /// <param name="tokenProviderService">The token provider service.</param>
    /// <param name="platformProvider">The platform provider service.</param>
    public ConcernAccessorService(
        ILogger<ConcernAccessorService> logger,
        ITokenProviderService tokenProviderService,
        IColibriPlatformProvider platformProvider)
    {
        this.logger = logger;
        this.tokenProviderService = tokenProviderService;
        this.platformProvider = platformProvider;
    }

    /// <inheritdoc/>
    public HttpRequestMessage CreatePostRequest<TRequest>(string url, TRequest requestObject)
        where TRequest : class
    {
        var request = new HttpRequestMessage(HttpMethod.Post, url);
        var json = GetJson(requestObject);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        request.Content = content;

        // With a null token the request is still built, just without an Authorization header.
        if (tokenProviderService.Token != null)
        {
            request.Headers.Authorization = new("Bearer", tokenProviderService.Token);
        }

        // This header is added whether or not a token was found.
        request.Headers.Add("platform", platformProvider.GetPlatformId());

        // The caller receives a disposable message that owns its content and is responsible for
        // sending and disposing it.
        return request;
    }

    private string GetJson<TRequest>(TRequest requestObject)
        where TRequest : class
    {
        var json = JsonSerializer.Serialize(requestObject, Options);

        // The guard skips the log call, and formatting a possibly large payload, when debug output
        // is off.
        if (logger.IsEnabled(LogLevel.Debug))
        {
            logger.LogDebug("JSON request:\n\n{json}\n", json);
        }

        return json;
    }
}
