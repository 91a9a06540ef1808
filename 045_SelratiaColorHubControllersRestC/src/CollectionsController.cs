/*
 * Exposes REST endpoints under api/{platform}/ for creating, renaming, deleting, listing and
 * inspecting color collections. Every action passes the route's platform to the injected platform
 * provider before it calls any collection, alias, dealer-package, shade or summary service.
 * Service results are turned into API DTOs, by explicit casts or by CollectionMapper, before they
 * are returned. Deleting is the one action that uses several services: it refuses while any alias
 * links the collection to a dealer package, and otherwise removes the collection's shades before
 * the collection itself.
 */
using System.Diagnostics.CodeAnalysis;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.StandardPush;
using Selratia.ColorHub.Controllers.RestControllers;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Controllers.RestControllers;

/// <summary>
/// [Authorize] requires an authenticated caller for every action here. [ApiController] returns 400
/// by itself on invalid model state and binds complex parameters from the body.
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Transactional]
public class CollectionsController : ControllerBase
{
    private readonly ICollectionAliasService collectionAliasService;
    private readonly ICollectionService collectionService;
    private readonly ICollectionSummaryService collectionSummaryService;
    private readonly IDealerPackageService dealerPackageService;
    private readonly ILogger<CollectionsController> logger;
    /// <summary>
    /// Every action sets this provider to the route's platform before calling a service.
    /// </summary>
    private readonly IColibriPlatformProvider platformProvider;
    private readonly IShadeService shadeService;

    /// <summary>
    /// The services come from dependency injection. The parameter order differs from the field
    /// order, which does no harm because each field is assigned by name.
    /// </summary>
    public CollectionsController(
        ICollectionService collectionService,
        ICollectionAliasService collectionAliasService,
        IShadeService shadeService,
        IColibriPlatformProvider platformProvider,
        ILogger<CollectionsController> logger,
        IDealerPackageService dealerPackageService,
        ICollectionSummaryService collectionSummaryService
    )
    {
        this.collectionService = collectionService;
        this.platformProvider = platformProvider;
        this.shadeService = shadeService;
        this.logger = logger;
        this.dealerPackageService = dealerPackageService;
        this.collectionSummaryService = collectionSummaryService;
        this.collectionAliasService = collectionAliasService;
    }
    
    /// <summary>
    /// Creates a collection. A missing name returns 400, and a name that already exists makes the
    /// action throw. The duplicate check and the create both run with the route's platform set.
    /// </summary>
    [HttpPost("{platform}/collections")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<Dtos.CollectionDto>> CreateCollection(string platform, [FromBody] CreateCollectionDto dto)
    {
        
            // This runs before the platform is set, so a null name returns 400 without calling any
            // service.
            if (dto.Name == null)
            {
                logger.LogError("dto.Name is null");
                return BadRequest();
            }
            
            // The duplicate check runs after SetPlatformId, so it runs under the platform in
            // the route.
            platformProvider.SetPlatformId(platform);
            var alreadyExists = await collectionService.CollectionNameExists(dto.Name);
            if(alreadyExists){
                // This throws instead of returning an ActionResult, so the response for a
                // duplicate is decided outside this action rather than by BadRequest.
                throw new DuplicatedKeyException();
            }

            logger.LogDebug("CreateCollection() {Platform}", platform);
            // Sets the same platform id a second time, with the value unchanged from the earlier
            // call, before the create.
            platformProvider.SetPlatformId(platform);
            var collection = await collectionService.CreateCollection(dto.Name);
            // An explicit conversion turns the service's collection into the API CollectionDto.
            return (Dtos.CollectionDto)collection;
        
    }

    /// <summary>
    /// Deletes a collection only when no collection alias refers to it. Otherwise it returns 400
    /// with a message naming the collection and every dealer package that uses it.
    /// </summary>
    [HttpDelete]
    [Route("{platform}/collections/{id}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<Dtos.CollectionDto>> DeleteCollection(string platform, string id)
    {
        // A non-GUID id returns 400 before the platform is set or any service is called.
        var parseResult = Guid.TryParse(id, out var oid);

        if (!parseResult)
        {
            logger.LogError("id {Id} not valid", id);
            return BadRequest();
        }

        logger.LogDebug("DeleteCollection({Id}) platform: {Platform}", id, platform);
        platformProvider.SetPlatformId(platform);
        
        var aliases = await collectionAliasService.GetCollectionAliasByCollectionId(oid);
        
        if (aliases.Count > 0)
        {
            var collectionName = await collectionService.GetName(oid);
            // Duplicate package ids are collapsed so each package is named once. For example,
            // aliases with dealer package ids A, A and B give [A, B], and the message joins their
            // names with ", ".
            var uniqueIds = aliases.Select(al => al.DealerPackageId).Distinct().ToList();
            var dealerPackages = await dealerPackageService.GetDealerPackageNames(uniqueIds);

            var dealerPackagesString = dealerPackages;
            var message = $"Cannot remove collection {collectionName}, it is included in the following dealerPackages ({string.Join(", ", dealerPackagesString)})";
            logger.LogError("{ErrorMessage}", message);
            return BadRequest(message);
        }

        // Shades are removed before the collection they belong to, and only once the alias check
        // has passed.
        await shadeService.RemoveShadesByCollectionId(oid);

        var removedCollection = await collectionService.RemoveCollection(oid);

        // A null result from RemoveCollection becomes 400 with the GUID in the message. By this
        // point the shades have already been removed.
        if (removedCollection == null)
        {
            return BadRequest($"collection with Oid= {oid} could not be deleted");
        }

        return (Dtos.CollectionDto)removedCollection;
    }

    [HttpPatch]
    [Route("{platform}/collections/{id}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<Dtos.CollectionDto>> UpdateCollection(string platform, string id,
        [FromBody] CreateCollectionDto dto)
    {
        // Unlike Delete, each 400 here carries its error text in the response body.
        var parseResult = Guid.TryParse(id, out var oid);

        if (!parseResult)
        {
            var errorMessage = "id " + id + " not valid";
            logger.LogError("{Message}", errorMessage);
            return BadRequest(errorMessage);
        }

        if (dto.Name == null)
        {
            logger.LogError("dto.Name is null");
            return BadRequest("dto.Name is null");
        }

        logger.LogDebug("UpdateCollection() platform: {Platform}", platform);
        
        platformProvider.SetPlatformId(platform);
        // Guid.Parse cannot throw here because TryParse has already accepted id, and it gives the
        // same value as oid.
        var collection = await collectionService.UpdateCollection(Guid.Parse(id), dto.Name);

        // A null result from UpdateCollection becomes 400 naming the GUID.
        if (collection == null)
        {
            return BadRequest($"collection with Oid= {oid} could not be updated");
        }

        return (Dtos.CollectionDto)collection;
    }

    /// <summary>
    /// A POST, so the search criteria arrive in the body. The dto goes to the service unchanged,
    /// and each result is cast to CollectionDto.
    /// </summary>
    [HttpPost("{platform}/filteredCollections")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<Dtos.CollectionDto>> GetFilteredCollections(string platform,
        [FromBody] CollectionSearchRequestDto dto)
    {
        logger.LogDebug("GetFilteredCollections() platform: {Platform}", platform);
        platformProvider.SetPlatformId(platform);
        var collections = await collectionService.GetFilteredCollections(dto);
        return collections.Select(col => (Dtos.CollectionDto)col).ToList();
    }

    [HttpGet("{platform}/collections")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<Dtos.CollectionDto>>> GetAllCollections(string platform)
    {
        logger.LogDebug("GetAllCollections() platform: {Platform}", platform);
        platformProvider.SetPlatformId(platform);
        var collectionsWithColorCount = await collectionService.GetAllCollections();
        var mappedCollections = collectionsWithColorCount.Select(col => (Dtos.CollectionDto)col).ToList();
        return mappedCollections;
    }

    [HttpGet("{platform}/collections/closedAssignment")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<Dtos.CollectionDto?>> GetClosedAssignmentCollection(string platform)
    {
        logger.LogDebug("GetMainCollection() platform: {Platform}", platform);
        platformProvider.SetPlatformId(platform);
        // When no closed-assignment collection exists, the action returns a null value. ASP.NET
        // Core's default output formatters write that as 204 No Content.
        var collection = await collectionService.GetClosedAssignmentCollection();
        if (collection != null)
        {
            return (Dtos.CollectionDto)collection;
        }

        return null;
    }

    [HttpGet("{platform}/collections/openAssignment")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<IList<HubCollectionDto>>> GetOpenAssignmentCollections(string platform)
    {
        logger.LogDebug("GetRegularCollections() platform: {Platform}", platform);
        platformProvider.SetPlatformId(platform);
        // Runs the same GetAllCollections query as GetAllCollections, but maps each entry to
        // HubCollectionDto with CollectionMapper.Map instead of casting.
        var collections = await collectionService.GetAllCollections();
        var hubCollections = collections.Select(col => CollectionMapper.Map(col)).ToList();
        return hubCollections;
    }
    
    [HttpGet("{platform}/collections/{id}/shades/secret")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<OneTimeLink>> GetCollectionShadesCSVUrl(string platform, string id)
    {
        platformProvider.SetPlatformId(platform);
        // Guid.Parse throws a FormatException on a malformed id. The OneTimeLink from the shade
        // service is returned as the 200 body.
        var hash = await shadeService.CreateSecretForCollection(Guid.Parse(id));
        return hash;
    }

    [HttpGet]
    [Route("{platform}/collections/{collectionId}/CollectionSummary")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<CollectionSummaryDto>> GetCollectionSummary(string platform, string collectionId)
    {
        logger.LogDebug("GetCollectionSummary() platform: {Platform} collectionId: {CollectionId} ", platform, collectionId);
        platformProvider.SetPlatformId(platform);
        // collectionId goes to the service as the raw route string, not parsed to a Guid. A null
        // summary becomes 400 with an empty body.
        var summary = await collectionSummaryService.GetCollectionSummary(collectionId);

        if (summary != null)
        {
            return summary;
        }

        return BadRequest();
    }
    
    [HttpPost("{platform}/collections/name-exists")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<bool>> NameExists(string platform, HubCollectionCheckNameDto dto)
    {
        logger.LogDebug("CreateCollection() {Platform}", platform);
        platformProvider.SetPlatformId(platform);
        // With [ApiController], dto is bound from the JSON body even without [FromBody]. This is
        // the same name check CreateCollection runs, under the route's platform, and it returns
        // only true or false.
        var alreadyExists = await collectionService.CollectionNameExists(dto.Name);
        return alreadyExists;
    }
    
}
