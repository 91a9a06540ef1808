/*
 * Sends requests to the platform services backend and turns its JSON replies into DTOs for
 * standards, recipes, user groups, brand custom properties, and color quality templates and jobs.
 * Every public method builds a relative path and, for POST and the recipe lookup, a camel-case
 * JSON body. Each then goes through PostAsync or GetAsync into SendAsync. SendAsync resolves the
 * path against the backend URL, adds the JWT and platform headers on every request, and throws on
 * any non-success status after logging it. Each public method deserializes the body with default
 * settings and replaces a null result with an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Selratia.Auth.AspNetCore.Domain.Services.Interfaces;
using Selratia.Auth.AspNetCore.Infrastructure.Extensions;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi;
using Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;
using Selratia.BrandAndDesign.Backend.Infrastructure.ExternalServices.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
namespace Selratia.BrandAndDesign.Backend.Infrastructure.ColibriApi;

/// <summary>
/// Implements ISelratiaLibraryBackendProvider over HTTP; its only state is the four injected
/// services, and it never changes them.
/// </summary>
public class ColibriLibraryBackendProvider : ISelratiaLibraryBackendProvider
{
    /// <summary>
    /// Shared for every call; this class neither creates nor disposes it.
    /// </summary>
    private readonly HttpClient httpClient;
    private readonly IServiceEndpointProvider serviceEndpointProvider;
    private readonly ITokenProviderService tokenProviderService;
    private readonly ILogger<ColibriLibraryBackendProvider> logger;

    public ColibriLibraryBackendProvider(HttpClient httpClient,
        IServiceEndpointProvider serviceEndpointProvider,
        ITokenProviderService tokenProviderService, 
        ILogger<ColibriLibraryBackendProvider> logger)
    {
        this.httpClient = httpClient;
        this.serviceEndpointProvider = serviceEndpointProvider;
        this.tokenProviderService = tokenProviderService;
        this.logger = logger;
    }

    /// <summary>
    /// The content may be null, in which case SendAsync sends the request without a body.
    /// </summary>
    private Task<HttpResponseMessage> PostAsync(string methodRequestUri, HttpContent? content)
    {
        return this.SendAsync(HttpMethod.Post, methodRequestUri, content);
    }

    /// <summary>
    /// This GET overload still attaches a body; GetRecipesByIdsAsync uses it to send the id array.
    /// </summary>
    private Task<HttpResponseMessage> GetAsync(string methodRequestUri, HttpContent? content)
    {
        return this.SendAsync(HttpMethod.Get, methodRequestUri, content);
    }

    private Task<HttpResponseMessage> GetAsync(string methodRequestUri)
    {
        return this.SendAsync(HttpMethod.Get, methodRequestUri, null);
    }

    /// <summary>
    /// Any status outside 200–299 is logged at Error with the response body, and again at Debug.
    /// EnsureSuccessStatusCode then throws HttpRequestException, so callers only ever receive a
    /// successful response.
    /// </summary>
    private async Task<HttpResponseMessage> SendAsync(HttpMethod httpMethod, string methodRequestUri, HttpContent? content)
    {
        var serviceUrl = this.serviceEndpointProvider.GetPlatformServicesBackendUrl();
        // Standard URI resolution applies: if the service URL lacks a trailing slash, its last
        // path segment is replaced by the relative path, so only a slash-terminated base keeps its
        // full path. All relative paths here start without '/', which would otherwise drop the
        // base path entirely.
        var requestUri = new Uri(new Uri(serviceUrl), methodRequestUri);
        var request = new HttpRequestMessage(httpMethod, requestUri);

        // Token and platform are read again on every call, so a token that the provider refreshes
        // is used on the next request. A null token is passed to the header extension as an empty
        // string.
        var token = this.tokenProviderService.Token ?? "";
        request.Headers.AddColibriJwt(token);

        var platform = this.serviceEndpointProvider.GetPlatform();
        request.Headers.AddColibriPlatform(platform);
        request.Content = content;
        var response = await this.httpClient.SendAsync(request);
        if (!response.IsSuccessStatusCode)
        {
            this.logger.LogError("Request to '{uri}' failed with '{code}'. Content: '{content}'",
                requestUri, response.StatusCode, await response.Content.ReadAsStringAsync());
            this.logger.LogDebug("Content: '{content}'", await response.Content.ReadAsStringAsync());
        }
        response.EnsureSuccessStatusCode();
        return response;
    }

    /// <summary>
    /// Posts the oids as a bare JSON array of Guid strings. The camel-case resolver only affects
    /// property names, so it changes nothing for an array. An empty array still makes a request.
    /// </summary>
    public async Task<IList<StandardDetailDto>> GetStandardDetailsListAsync(Guid[] standardOids)
    {
        var serializer = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
        var json = JsonConvert.SerializeObject(standardOids, serializer);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        var response = await this.PostAsync($"api/v1/Standard/DetailList", content);
        response.EnsureSuccessStatusCode();

        var responseContent = await response.Content.ReadAsStringAsync();
        // A response body of JSON null deserializes to null and yields an empty list instead.
        return JsonConvert.DeserializeObject<IList<StandardDetailDto>>(responseContent) ?? new List<StandardDetailDto>();
    }

    public async Task<List<RecipeSearchResultDto>> GetRecipesByIdsAsync(Guid[] recipeOids)
    {
        var serializer = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
        var json = JsonConvert.SerializeObject(recipeOids, serializer);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        // The id array travels as the body of a GET request, not in the query string.
        var response = await this.GetAsync($"api/v1/Recipe/ByIds", content);

        var responseContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<List<RecipeSearchResultDto>>(responseContent) ?? new List<RecipeSearchResultDto>();
    }

    /// <summary>
    /// Builds the query string only from filters that have a value; null or empty text and null
    /// numbers, ids and dates are left out rather than sent empty. Each filter ends with '&amp;',
    /// and pageNumber and pageSize are always appended last without one, so the string never ends
    /// in a stray separator. Example: name "A&amp;B", every other filter null, pageSize 20,
    /// pageNumber 1 gives api/v1/Standard/Search?name=A%26B&amp;pageNumber=1&amp;pageSize=20.
    /// </summary>
    public async Task<List<StandardSearchResultDto>> SearchStandardsAsync(string? name, string? id,
        LifeCycleStatusEnum? status,
        Guid? folderOid,
        Guid? substrateOid,
        double? cieL,
        double? cieA,
        double? cieB,
        double? deltaE,
        double? deltaE00,
        DateTime? creationDateStart,
        DateTime? creationDateEnd,
        DateTime? modificationDateStart,
        DateTime? modificationDateEnd,
        string? customPropertyString,
        int pageSize,
        int pageNumber)
    {
        var queryBuilder = new StringBuilder("api/v1/Standard/Search?");
        if (!string.IsNullOrEmpty(name))
        {
            // Text values are URL encoded, so characters such as & or # in name, id or
            // customProperties stay part of the value.
            queryBuilder.Append($"name={Uri.EscapeDataString(name)}&");
        }
        if (!string.IsNullOrEmpty(id))
        {
            queryBuilder.Append($"id={Uri.EscapeDataString(id)}&");
        }
        if (status.HasValue)
        {
            // The enum is sent as its integer value, not its name.
            queryBuilder.Append($"status={(int)status.Value}&");
        }
        if (folderOid.HasValue)
        {
            // Guids use the default hyphenated format, which needs no escaping.
            queryBuilder.Append($"folderOid={folderOid.Value}&");
        }
        if (substrateOid.HasValue)
        {
            queryBuilder.Append($"substrateOid={substrateOid.Value}&");
        }
        if (cieL.HasValue)
        {
            // Numbers are formatted with the invariant culture, so 1.5 is always sent with a dot.
            queryBuilder.Append($"cieL={cieL.Value.ToString(CultureInfo.InvariantCulture)}&");
        }
        if (cieA.HasValue)
        {
            queryBuilder.Append($"cieA={cieA.Value.ToString(CultureInfo.InvariantCulture)}&");
        }
        if (cieB.HasValue)
        {
            queryBuilder.Append($"cieB={cieB.Value.ToString(CultureInfo.InvariantCulture)}&");
        }
        if (deltaE.HasValue)
        {
            queryBuilder.Append($"deltaE={deltaE.Value.ToString(CultureInfo.InvariantCulture)}&");
        }
        if (deltaE00.HasValue)
        {
            queryBuilder.Append($"deltaE00={deltaE00.Value.ToString(CultureInfo.InvariantCulture)}&");
        }
        if (creationDateStart.HasValue)
        {
            // Dates use the round-trip "O" format, which keeps fractional seconds and adds Z or an
            // offset according to the value's Kind.
            queryBuilder.Append($"creationDateStart={creationDateStart.Value:O}&");
        }
        if (creationDateEnd.HasValue)
        {
            queryBuilder.Append($"creationDateEnd={creationDateEnd.Value:O}&");
        }
        if (modificationDateStart.HasValue)
        {
            queryBuilder.Append($"modificationDateStart={modificationDateStart.Value:O}&");
        }
        if (modificationDateEnd.HasValue)
        {
            queryBuilder.Append($"modificationDateEnd={modificationDateEnd.Value:O}&");
        }
        if (!string.IsNullOrEmpty(customPropertyString))
        {
            queryBuilder.Append($"customProperties={Uri.EscapeDataString(customPropertyString)}&");
        }
        queryBuilder.Append($"pageNumber={pageNumber}&pageSize={pageSize}");

        var uri = queryBuilder.ToString();
        var response = await this.GetAsync(uri);

        var responseContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<List<StandardSearchResultDto>>(responseContent) ?? new List<StandardSearchResultDto>();
    }

    /// <summary>
    /// Wraps the ids in a request DTO and posts it. The reply's GroupsPerType maps each property
    /// type id to group Guids, and a null reply or a null map yields an empty dictionary.
    /// </summary>
    public async Task<Dictionary<string, Guid[]>> GetUserGroupsByPropertyTypesAsync(string[] propertyTypeIds)
    {
        var userRequestDto = new LibraryBackendPropertyTypeUserGroupRequestDto()
        {
            PropertyTypeIds = propertyTypeIds
        };
        var serializer = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
        var json = JsonConvert.SerializeObject(userRequestDto, serializer);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        var response = await this.PostAsync($"api/v1/UserGroup/UserGroupsById", content);

        var responseContent = await response.Content.ReadAsStringAsync();
        var userResponse = JsonConvert.DeserializeObject<LibraryBackendPropertyTypeUserGroupResponseDto>(responseContent);
        return userResponse?.GroupsPerType ?? new Dictionary<string, Guid[]>();
    }

    public async Task<List<CustomPropertyDefinitionDto>> GetBrandCustomPropertiesDefinitionsAsync()
    {
        var response = await this.GetAsync($"api/v1/Brand/CustomPropertiesDefinitions");

        var responseContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<List<CustomPropertyDefinitionDto>>(responseContent) ?? new List<CustomPropertyDefinitionDto>();
    }

    public async Task<List<CustomPropertyDefinitionDto>> GetBrandItemCustomPropertiesDefinitionsAsync()
    {
        var response = await this.GetAsync($"api/v1/BrandItem/CustomPropertiesDefinitions");

        var responseContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<List<CustomPropertyDefinitionDto>>(responseContent) ?? new List<CustomPropertyDefinitionDto>();
    }

    /// <summary>
    /// Posts the oid list as a JSON array; details come back in the order the backend returns them.
    /// </summary>
    public async Task<IList<ColorQualityTemplateDetailDto>> GetColorQualityTemplateMultipleDetailsAsync(IList<Guid> oids)
    {
        var serializer = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
        var json = JsonConvert.SerializeObject(oids, serializer);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        var response = await this.PostAsync($"api/v1/ColorQualityTemplate/MultipleDetail", content);

        var responseContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<IList<ColorQualityTemplateDetailDto>>(responseContent) ?? new List<ColorQualityTemplateDetailDto>();
    }

    public async Task<List<ColorQualityJobSearchResultDto>> SearchColorQualityJobsByBrandItemAndTemplateAsync(Guid colorQualityTemplateOid, Guid brandItemOid)
    {
        // Both Guids go straight into the query string in hyphenated form.
        var response = await this.GetAsync($"api/v1/ColorQualityJob/SearchByBrandItemAndTemplate?colorQualityTemplateOid={colorQualityTemplateOid}&brandItemOid={brandItemOid}");

        var responseContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<List<ColorQualityJobSearchResultDto>>(responseContent) ?? new List<ColorQualityJobSearchResultDto>();
    }

    /// <summary>
    /// Batch variant: one POST carries all template and brand item oids, and each returned entry
    /// holds the jobs for one template and brand item pair.
    /// </summary>
    public async Task<List<ColorQualityJobsByTemplateAndBrandItemDto>> SearchColorQualityJobsByBrandItemsAndTemplatesAsync(Guid[] colorQualityTemplateOids, Guid[] brandItemOids)
    {
        var requestDto = new ColorQualityJobsByBrandItemsAndTemplatesRequestDto()
        {
            ColorQualityTemplateOids = colorQualityTemplateOids,
            BrandItemOids = brandItemOids
        };
        var serializer = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
        var json = JsonConvert.SerializeObject(requestDto, serializer);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        var response = await this.PostAsync($"api/v1/ColorQualityJob/SearchByBrandItemsAndTemplates", content);

        var responseContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<List<ColorQualityJobsByTemplateAndBrandItemDto>>(responseContent) ?? new List<ColorQualityJobsByTemplateAndBrandItemDto>();
    }
}
