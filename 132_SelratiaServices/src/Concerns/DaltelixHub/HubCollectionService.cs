/*
 * Queries the colour hub backend over HTTP to list open-assignment collections, to search
 * collections by text and to check whether a collection name is taken. Each method builds its URL
 * from the hub base URL in the user's settings and the platform id, then sends the request through
 * the shared concern HTTP client. On success the body is deserialized with one shared set of
 * serializer settings. Any non-success status is logged with its code and raised as an exception
 * that carries the localized standard push failure message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.StandardPush;
using Selratia.Domain.Abstractions.Constants;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Concerns.DaltelixHub;

public class HubCollectionService : IHubCollectionService
{
    private readonly IUserState                userState;
    private readonly ISerializationService     serializationService;
    private readonly IColibriLoggerSingleton   logger;
    private readonly IConcernHttpClient        concernHttpClient;
    private readonly IColibriPlatformProvider  selratiaPlatformProvider;
    /// <summary>
    /// Shared by request and response bodies: property names are camel-cased but dictionary keys
    /// are left as they are, no type names are embedded, and default values are written out, so
    /// includeEmptyCollections = false still appears in the search payload.
    /// </summary>
    private readonly SerializerSettings        serializerSettings = new()
    {
        ContractResolverType = SelratiaSerializationContractResolverType.NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver,
        SelratiaTypeNameHandling = SelratiaTypeNameHandling.None,
        DefaultValueHandling = SelratiaDefaultValueHandling.Include
    };

    public HubCollectionService(IUserState userState, ISerializationService serializationService, IColibriLoggerSingleton logger, IConcernHttpClient concernHttpClient, IColibriPlatformProvider selratiaPlatformProvider)
    {
        this.userState = userState;
        this.serializationService = serializationService;
        this.logger = logger;
        this.concernHttpClient = concernHttpClient;
        this.selratiaPlatformProvider = selratiaPlatformProvider;
    }
    
    /// <summary>
    /// Read again on every access, so a settings change applies to the next call; when the settings
    /// or the URL are null it yields an empty string, and the request URL then starts with "/api/".
    /// </summary>
    private string ExternalUrlPosBackend => userState.GetSettingsDto()?.ExternalUrlColorHubBackend ?? "";

    public async Task<IReadOnlyCollection<CollectionPreview>> GetCollections(CancellationToken ct = default)
    {
        var url = $"{ExternalUrlPosBackend}/api/{selratiaPlatformProvider.GetPlatformId()}/collections/openAssignment";
        var response = await concernHttpClient.GetAsync(new Uri(url), ct);
        if (response.IsSuccessStatusCode)
        {
            var value = await response.Content.ReadAsStringAsync(ct);
            // Only the Id and Name of each hub collection are kept, and ToList materializes them,
            // so the caller gets a fixed snapshot rather than a lazy projection.
            return serializationService.Deserialize<IList<HubCollectionDto>>(value, serializerSettings).Select(c => new CollectionPreview(c.Id, c.Name)).ToList();
        }
        // The HTTP status code goes only to the log; the caller receives a plain Exception with
        // the localized message and no status code.
        logger.ErrorFormat("There was an error when trying fetch the collection from the hub. Error code: {0}", response.StatusCode);
        throw new Exception(LiteralsResx.StandardPushFailedMessage);
    }
    
    public async Task<IReadOnlyCollection<CollectionPreview>> SearchCollectionAsync(string searchText, bool includeEmptyCollections, CancellationToken ct)
    {
        var url = $"{ExternalUrlPosBackend}/api/{selratiaPlatformProvider.GetPlatformId()}/filteredCollections";
        // The second constructor argument is fixed at 10 here rather than taken from the caller,
        // while the search text is passed through unchanged.
        var searchRequestDto = new CollectionSearchRequestDto(searchText, 10, includeEmptyCollections);
        var response = await concernHttpClient.PostAsync(new Uri(url), serializationService.Serialize(searchRequestDto, serializerSettings), ct) ;
        
        if (response.IsSuccessStatusCode)
        {
            var value = await response.Content.ReadAsStringAsync(ct);
            // Parsed the same way as in GetCollections, so both methods return previews of the
            // same shape.
            return serializationService.Deserialize<IList<HubCollectionDto>>(value, serializerSettings).Select(c => new CollectionPreview(c.Id, c.Name)).ToList();
        }
        logger.ErrorFormat("There was an error when trying fetch the collection from the hub. Error code: {0}", response.StatusCode);
        throw new Exception(LiteralsResx.StandardPushFailedMessage);
    }

    public async Task<bool> CollectionNameExistsAsync(string name, CancellationToken ct)
    {
        var url = $"{ExternalUrlPosBackend}/api/{selratiaPlatformProvider.GetPlatformId()}/collections/name-exists";
        var payload = new HubCollectionCheckNameDto(name);
        var response = await concernHttpClient.PostAsync(new Uri(url), serializationService.Serialize(payload, serializerSettings), ct) ;
        // Any non-success status is logged and surfaces as the standard push failure message.
        if (!response.IsSuccessStatusCode)
        {
            logger.ErrorFormat("There was an error when trying to check the collection name on the hub. Error code: {0}", response.StatusCode);
            throw new Exception(LiteralsResx.StandardPushFailedMessage);
        }
        var value = await response.Content.ReadAsStringAsync(ct);
        // The body is expected to be a bare JSON boolean.
        return serializationService.Deserialize<bool>(value, serializerSettings);
    }

}
