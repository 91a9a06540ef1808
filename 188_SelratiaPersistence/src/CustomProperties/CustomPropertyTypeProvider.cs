/*
 * Reads custom property types from a platform services backend over HTTP. The base URL is read
 * from the user's settings each time a request is built and falls back to an empty string.
 * CheckAccessAsync pings the backend and reports whether the status code signals success,
 * returning false on any error. GetAllTypesReadonly fetches the type DTOs, optionally with a
 * no-cache header, and maps them into read-only models; on failure it logs the request URI and
 * rethrows. Requests go through the injected concern HTTP client, and response bodies are read by
 * the injected interpreter.
 */
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Microsoft.Net.Http.Headers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.CustomProperties;

public class CustomPropertyTypeProvider : ICustomPropertyTypeProvider
{
    private readonly IUserState _userState;
    private readonly IColibriLoggerSingleton _logger;
    private readonly IConcernHttpClient _customClient;
    private readonly IHttpResponseMessageInterpreter _httpResponseMessageInterpreter;

    public CustomPropertyTypeProvider
    ( IUserState userState
    , IColibriLoggerSingleton logger
    , IConcernHttpClient concernHttpClient
    , IHttpResponseMessageInterpreter httpResponseMessageInterpreter
    )
    {
        _userState = userState;
        _logger = logger;
        _customClient = concernHttpClient;
        _httpResponseMessageInterpreter = httpResponseMessageInterpreter;
    }

    /// <summary>
    /// The URL is looked up on every use, so a change to the settings applies to the next request.
    /// When no settings or URL exist, only the path part of the address remains.
    /// </summary>
    private string ExternalUrlPlatformServicesBackend => _userState.GetSettingsDto()?.ExternalUrlPlatformServicesBackend ?? "";

    public async Task<bool> CheckAccessAsync(CancellationToken ct = default)
    {
        try
        {
            var connectionUri = $"{ExternalUrlPlatformServicesBackend}/api/v2/ping";
            // Only the status code is checked; the response body is never read.
            var response = await GetAsync( new Uri(connectionUri), ct );
            var usable = response.IsSuccessStatusCode;
            return usable;
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return false;
        }
    }

    public async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllTypesReadonly(bool forceRefresh, CancellationToken ct = default)
    {
        var uri = $"{ExternalUrlPlatformServicesBackend}/api/v2/custom-properties/types";
        try
        {
            Uri requestUri = new Uri(uri);
            var customHeader = new Dictionary<string, string>();
            // With forceRefresh set, a Cache-Control: no-cache header is sent so that cached
            // responses must be revalidated instead of being reused as they are.
            if (forceRefresh)
            {
                customHeader.Add(
                    HeaderNames.CacheControl,
                    CacheControlHeaderValue.NoCacheString
                );
            }
            var response = await GetAsync(requestUri, customHeader, ct).ConfigureAwait(false);
            var result = await ReadAsAsync<PropertyTypeDto[]>(response, ct).ConfigureAwait(false);
            var readonlyModels = Map(result);
            return readonlyModels;
        }
        catch (Exception e)
        {
            // The failure is logged together with the full URI and then rethrown unchanged.
            _logger.ErrorFormat("Error with request URI '{0}'. Error: '{1}'.", uri, e);
            throw;
        }
    }

    private IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> Map(PropertyTypeDto[] responseDtos)
    {
        // A null or empty response gives an empty collection. Null entries are dropped, so the
        // response [a, null, b] yields two models.
        if (responseDtos == null || responseDtos.Length == 0)
        {
            return Array.Empty<CustomPropertyTypeReadOnlyModel>();
        }
        var result = responseDtos.Where(i => i != null).Select(j => j.ToReadOnlyModel()).ToList();
        return result;
    }

    private Task<HttpResponseMessage> GetAsync(Uri uri, CancellationToken ct = default)
    {
        // Passes null custom headers when the caller supplies none.
        return GetAsync(uri, null, ct);
    }

    private Task<HttpResponseMessage> GetAsync(Uri uri, IReadOnlyDictionary<string, string> customHeaders, CancellationToken ct = default)
    {
        return _customClient.GetAsync(uri, customHeaders, ct);
    }

    private Task<HttpResponseMessage> PostAsync(Uri uri, object dto, CancellationToken ct = default)
    {
        var json = Serialize(dto);
        return _customClient.PostAsync(uri, json, ct);
    }

    private Task<HttpResponseMessage> PutAsync(Uri uri, object dto, CancellationToken ct = default)
    {
        var json = Serialize(dto);
        return _customClient.PutAsync(uri, json, ct);
    }

    private Task<HttpResponseMessage> PatchAsync(Uri uri, object dto, CancellationToken ct = default)
    {
        var json = Serialize(dto);
        return _customClient.PatchAsync(uri, json, ct);
    }

    private Task<HttpResponseMessage> DeleteAsync(Uri uri, CancellationToken ct = default)
    {
        return _customClient.DeleteAsync(uri, ct);
    }

    /// <summary>
    /// Deserialization is left to the injected interpreter, and the class constraint limits T to
    /// reference types.
    /// </summary>
    private Task<T> ReadAsAsync<T>(HttpResponseMessage response, CancellationToken ct) where T : class
    {
        return _httpResponseMessageInterpreter.ReadAsTypeAsync<T>(response, ct);
    }

    private string Serialize(object dto)
    {
        // Uses the System.Text.Json defaults, so property names are written as they are declared
        // in the DTO type.
        return JsonSerializer.Serialize(dto);
    }
}
