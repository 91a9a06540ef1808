/*
 * Reads custom property definitions, custom property values and user groups from the platform
 * services API. Each public method builds a URL from the configured platform base URL, takes the
 * current bearer token and sends a bodiless request through SendAuthorizedRequest. That method
 * hands the work to the concern accessor with a callback that adds the auth and platform headers.
 * A missing token throws InvalidOperationException before any request is sent. Non-success replies
 * and unreadable bodies surface as the accessor's HttpRequestException or
 * InvalidOperationException.
 */
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.ExternalServices.Interfaces;
using Selvera.Evaluation.Domain.Interfaces.Providers;
using System.Net.Http.Headers;

namespace Selvera.Evaluation.Application.ExternalServices;

public class ExternalPlatformService : IExternalPlatformService
{
    private readonly HttpClient _httpClient;
    private readonly ISettingsServiceProvider _settingsServiceProvider;
    private readonly ITokenProviderService _tokenProviderService;
    private readonly IConcernAccessorService _concernAccessorService;

    public ExternalPlatformService(
        HttpClient httpClient,
        ISettingsServiceProvider settingsServiceProvider,
        ITokenProviderService tokenProviderService,
        IConcernAccessorService concernAccessorService)
    {
        _httpClient = httpClient;
        _settingsServiceProvider = settingsServiceProvider;
        this._tokenProviderService = tokenProviderService;
        _concernAccessorService = concernAccessorService;
    }

    public async Task<IReadOnlyList<PropertyTypeDto>> GetCustomPropertiesDefinitionsAsync(CancellationToken ct)
    {
        var url = $"{_settingsServiceProvider.GetPlatformServicesUrl()}/api/v2/custom-properties/types";
        var token = _tokenProviderService.Token ?? throw new InvalidOperationException("Token is null");
        // List<Guid> only fills the request type parameter. The body passed is null, so no JSON is
        // serialized.
        return await SendAuthorizedRequest<List<Guid>, List<PropertyTypeDto>>(HttpMethod.Get,url, null, token, nameof(ExternalPlatformService), ct);
    }

    public async Task<CustomPropertyValuesResponseDto> GetCustomPropertyValuesAsync(
        string propertyTypeId,
        string? searchTerm,
        int pageSize,
        int page,
        CancellationToken ct)
    {
        // Each value is escaped. For propertyTypeId "a b", pageSize 20 and page 1, the query
        // starts PropertyTypeId=a%20b&Pagination.Size=20&Pagination.Page=1.
        var parameters = new List<string>
        {
            $"PropertyTypeId={Uri.EscapeDataString(propertyTypeId)}",
            $"Pagination.Size={pageSize}",
            $"Pagination.Page={page}"
        };

        // A null, empty or whitespace-only search term is left out of the query rather than being
        // sent blank.
        if (!string.IsNullOrWhiteSpace(searchTerm))
            parameters.Add($"SearchTerm={Uri.EscapeDataString(searchTerm)}");

        var url = $"{_settingsServiceProvider.GetPlatformServicesUrl()}/api/ProductionAssessment/Bff/CustomPropertyValues?{string.Join("&", parameters)}";

        var token = _tokenProviderService.Token ?? throw new InvalidOperationException("Token is null");
        return await SendAuthorizedRequest<object, CustomPropertyValuesResponseDto>(HttpMethod.Get, url, null, token, nameof(ExternalPlatformService), ct);
    }

    public async Task<IEnumerable<UserGroupDto>> GetUserGroupsAsync(CancellationToken ct)
    {
        var url = $"{_settingsServiceProvider.GetPlatformServicesUrl()}/api/UserGroups/UserGroups";
        var token = _tokenProviderService.Token ?? throw new InvalidOperationException("Token is null");
        return await SendAuthorizedRequest<object, IEnumerable<UserGroupDto>>(HttpMethod.Get, url, null, token, nameof(ExternalPlatformService), ct);
    }

    /// <summary>
    /// Fixed label passed as the label query value in GetUserGroupsByLabelAsync.
    /// </summary>
    private const string EvaluationGroupLabel = "evaluation";

    public async Task<IEnumerable<ColibriUserGroupDto>> GetUserGroupsByLabelAsync(CancellationToken ct)
    {
        var url = $"{_settingsServiceProvider.GetPlatformServicesUrl()}/api/v1/user-groups/current?label={Uri.EscapeDataString(EvaluationGroupLabel)}";
        var token = _tokenProviderService.Token ?? throw new InvalidOperationException("Token is null");
        return await SendAuthorizedRequest<object, IEnumerable<ColibriUserGroupDto>>(HttpMethod.Get, url, null, token, nameof(ExternalPlatformService), ct);
    }

    private async Task<TResponse> SendAuthorizedRequest<TRequest, TResponse>(
        HttpMethod method,
        string url,
        TRequest? body,
        string token,
        string logContext,
        CancellationToken ct) where TRequest : class
    {
        // The header lambda runs inside SendAsync after the request is built and before it is
        // sent. The token is the one the caller passed, while the platform header value is read
        // from settings on each request.
        return await _concernAccessorService.SendAsync<TRequest, TResponse>(_httpClient, method, url, body,
        request =>
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            request.Headers.Add("platform", _settingsServiceProvider.GetPlatform());
        },
        logContext,
        ct);
    }
}
