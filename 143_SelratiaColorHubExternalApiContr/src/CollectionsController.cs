/*
 * Serves collections to external callers. A GET lists slim collections for the platform named in
 * the route through CollectionFacade. A push POST creates a collection through ICollectionService
 * after checking that the name is present and not already used. Both actions share the platform
 * provider: the GET sets it and the POST only reads it.
 */
using System.Runtime.CompilerServices;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Facades;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class CollectionsController : ControllerBase
{
    private readonly CollectionFacade collectionFacade;
    private readonly ILogger<CollectionsController> logger;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly ICollectionService collectionService;

    public CollectionsController(
        ILogger<CollectionsController> logger,
        IColibriPlatformProvider platformProvider,
        CollectionFacade collectionFacade,
        ICollectionService collectionService)
    {
        this.logger = logger;
        this.platformProvider = platformProvider;
        this.collectionFacade = collectionFacade;
        this.collectionService = collectionService;
    }

    #region Get

    [HttpGet("{platform}/slim-collections")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<List<HubCollectionDto>> GetCollections(string platform)
    {
        logger.LogDebug("get collections slim");

        // Stores the route value on the shared provider before the facade is queried.
        platformProvider.SetPlatformId(platform);

        var result = await collectionFacade.GetAllCollectionsSlim();

        return result;
    }

    #endregion
    
    #region Push

    [HttpPost("push")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "publicPush")]
    public async Task<ActionResult<CollectionDto>> CreateCollection(CreateCollectionDto dto)
    {
        // A missing name gets a 400 before any service call.
        if (dto.Name == null) {
            this.logger.LogError("dto.Name is null");
            return BadRequest();
        }

        var collectionExists = await this.collectionService.CollectionNameExists(dto.Name);

        // An existing name throws instead of returning a result, so the response is decided by
        // whatever handles the exception outside this action, and nothing is created.
        if (collectionExists) {
            throw new DuplicatedKeyException();
        }
        
        // The platform id is used only for the debug line below; it is not passed to
        // CreateCollection.
        var platformId = this.platformProvider.GetPlatformId();
        this.logger.LogDebug("CreateCollection() {}", platformId);
        var collection = await this.collectionService.CreateCollection(dto.Name);

        // An explicit cast turns the domain collection into the response DTO.
        return (CollectionDto)collection;
    }

    #endregion
}
