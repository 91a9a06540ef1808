/*
 * Serves versioned, authorized HTTP endpoints that read, edit, clone and push shades within
 * collections, each scoped to a platform taken from the route. Every action stores that platform
 * value in the platform provider before it calls any service. Read actions turn string ids into
 * GUIDs and wrap the service's tuples or lists in PaginationResultDto. Push actions first check
 * names and SKUs. They then create shades in one call, or split the input into batches through the
 * batching service and the facade and merge each batch's added shades, forwarded shades and errors
 * into one response. A DuplicateShadeNamesInCollection exception becomes a 400 response that
 * carries the exception message.
 */
using Asp.Versioning;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Dtos.Pagination;
using Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Facades;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Enum;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Controllers.RestControllers;

/// <summary>
/// Class-level Authorize rejects callers before any action runs, which is why every action lists
/// 401. All routes share the api prefix and begin with a {platform} segment.
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Transactional]
public class ShadesController : ControllerBase
{
	/// <summary>
	/// Handles most reads and edits. The push endpoints use the create service, the facade and the
	/// batching service instead.
	/// </summary>
	private readonly IShadeService shadeService;
	private readonly ILogger<ShadesController> logger;
	/// <summary>
	/// Holds per-request platform state. Each action writes it with SetPlatformId as its first
	/// step.
	/// </summary>
	private readonly IColibriPlatformProvider platformProvider;

	/// <summary>
	/// Injected as a concrete class rather than an interface. The batched push actions call it once
	/// per batch.
	/// </summary>
	private readonly ShadeFacade shadeFacade;
	/// <summary>
	/// Splits a color list into batches and returns one response per batch. The caller must merge
	/// those responses.
	/// </summary>
	private readonly IBatchingService batchingService;
	private readonly ICollectionService collectionService;
	/// <summary>
	/// Runs before any shade is created. A duplicate name surfaces as
	/// DuplicateShadeNamesInCollection, which the push actions catch.
	/// </summary>
	private readonly ISelratiaColorValidatorService selratiaColorValidatorService;


	private readonly IShadeCreateService shadeCreateService;

    /// <summary>
    /// All dependencies come from dependency injection and are stored as given, with no null
    /// checks.
    /// </summary>
    public ShadesController(ILogger<ShadesController> logger, IShadeService shadeService, IColibriPlatformProvider platformProvider, ShadeFacade shadeFacade, IBatchingService batchingService, ICollectionService collectionService, ISelratiaColorValidatorService selratiaColorValidatorService, IShadeCreateService shadeCreateService)
    {
        this.logger = logger;
        this.shadeService = shadeService;
        this.platformProvider = platformProvider;
		this.shadeFacade = shadeFacade;
		this.batchingService = batchingService;
        this.collectionService = collectionService;
        this.selratiaColorValidatorService = selratiaColorValidatorService;
        this.shadeCreateService = shadeCreateService;
    }

    /// <summary>
    /// Checks a collection for shades with the same name. Returns a boolean value indicating if the collection has duplicate shade names.
    /// </summary>
    /// <param name="id">The ID of the collection.</param>
    /// 
    [HttpGet]
    [Route("{platform}/collections/{id}/shades/duplicateNames/check")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<bool> CheckCollectionForDuplicateShadeNames(string platform, string id)
    {
        // The platform must be set before the service call. Guid.Parse throws FormatException for
        // an id that is not a GUID, and nothing here catches it.
        this.platformProvider.SetPlatformId(platform);
        return await this.shadeService.HasDuplicateShadeNames(Guid.Parse(id));
    }

    /// <summary>
    /// Gets shades with the same name in that collection.
    /// </summary>
    /// <param name="id">The ID of the collection.</param>
    /// 
    [HttpPost]
    [Route("{platform}/collections/{id}/shades/duplicateNames")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<PaginationResultDto<ShadeRgbDto>> GetDuplicateShadeNames(string platform, string id, PaginationFilteringDto pageFiltering)
    {
        this.platformProvider.SetPlatformId(platform);

        // The service returns one page of duplicate-name shades plus the total count. Page and
        // page size in the response are echoed from the request, not derived from the items.
        var (duplicateShadeNames, totalCount) = await this.shadeService.GetDuplicateShadeNamesByCollectionPaginated(Guid.Parse(id), pageFiltering);
        // For example, page 2, page size 10 and 35 matches give a response reporting 2, 10 and 35,
        // with whatever items the service returned for that page.
        return new PaginationResultDto<ShadeRgbDto>(pageFiltering.Page, pageFiltering.PageSize, totalCount, duplicateShadeNames);
    }

    /// <summary>
    /// Gets a list of shades from the collection with the specified id.
    /// </summary>
    /// <param name="id">The unique identifier of the collection.</param>
    /// <returns>A list of shades from the collection.</returns>
    /// <response code="200">If the list of shades is successfully retrieved.</response>
    /// <response code="401">If the request is unauthorized.</response>
    /// <response code="500">If an internal server error occurs.</response>
    /// 
    [HttpGet]
    [Route("{platform}/collections/{id}/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<ShadeRgbDto>> GetListOfShadesForCollection(string platform, string id)
    {
        this.platformProvider.SetPlatformId(platform);
        // Returns the full list with no paging, so the response grows with the collection.
        return await this.shadeService.GetAllShadesByCollectionId(Guid.Parse(id));
    }

    /// <summary>
    /// Returns search and pagination filtered list of shades for a specific collection
    /// </summary>
    [HttpPost]
    [Route("{platform}/collections/{id}/filteredshades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<PaginationResultDto<ShadeRgbDto>> GetListOfShadesForCollectionWithFiltering(string platform, string id, PaginationFilteringDto pageFiltering)
    {
        this.platformProvider.SetPlatformId(platform);
        // Search term, page and page size all travel inside pageFiltering. The service applies
        // them and also reports the unpaged total.
        var (shades, totalCount) = await this.shadeService.GetShadesByCollectionWithFiltering(Guid.Parse(id), pageFiltering);

        // Same wrapping as the duplicate-name endpoint: paging values come from the request and
        // the count comes from the service.
        return new PaginationResultDto<ShadeRgbDto>(pageFiltering.Page, pageFiltering.PageSize, totalCount, shades);
    }

    /// <summary>
    /// Returns the shade list for a given set of shade ids
    /// </summary>
    [HttpPost]
    [Route("{platform}/collections/{id}/shadesById")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<PaginationResultDto<ShadeRgbDto>> GetListOfShadesByShadeId(string platform, string id, IList<Guid> shadeIds)
    {
        this.platformProvider.SetPlatformId(platform);

        // Shades are fetched by their ids alone. The collection id in the route is not passed to
        // the service.
        var shades = await this.shadeService.GetShadesByIds(shadeIds);

        // The result is reported as a single page holding everything. With 4 shades found the
        // response reads page 1, page size 4, total 4, and an empty id list gives 1, 0, 0.
        return new PaginationResultDto<ShadeRgbDto>(1, shades.Count, shades.Count, shades);
    }

    /// <summary>
    /// Returns search and pagination filtered list of all shades
    /// </summary>
    [HttpPost]
    [Route("{platform}/shades/all")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<PaginationResultDto<ShadeRgbDto>> GetAllShadesPaginated(string platform, AllShadePaginationFilteringDto pageFiltering)
    {
        this.platformProvider.SetPlatformId(platform);
        // Reads back the platform just stored, only so it can be logged at debug level.
        var platformId = this.platformProvider.GetPlatformId();
        this.logger.LogDebug("GetAllShadesPaginated() {}", platformId);

        // Uses AllShadePaginationFilteringDto rather than PaginationFilteringDto, and is not
        // restricted to one collection.
        var (shades, totalCount) = await this.shadeService.GetAllShadesWithFiltering(pageFiltering);

        return new PaginationResultDto<ShadeRgbDto>(pageFiltering.Page, pageFiltering.PageSize, totalCount, shades);
    }

    /// <summary>
    /// Returns filtered list of shades for a given collection that are not assigned to a target collection. 
    /// </summary>
    [HttpGet]
    [Route("{platform}/collections/{sourceId}/shades/available-for-transfer/{targetId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<CollectionShadePaginationDto<ShadeRgbDto>> GetShadesAvailableForTransfer(string platform, string sourceId, string targetId, [FromQuery] string search = "", [FromQuery] int page = 1, [FromQuery] int pageSize = 10)
    {
        this.platformProvider.SetPlatformId(platform);
        var sourceCollectionId = Guid.Parse(sourceId);
        var targetCollectionId = Guid.Parse(targetId);
        // A null or empty query value becomes an empty string, so the filter object never carries
        // a null search term.
        var searchTerm = string.IsNullOrEmpty(search) ? "" : search;
        // Page and page size come straight from the query (defaults 1 and 10) and are not
        // range-checked, so 0 or negative values reach the service unchanged.
        var paginationFilteringDto = new PaginationFilteringDto
        {
            SearchTerm = searchTerm,
            Page = page,
            PageSize = pageSize
        };

        // The service builds the pagination DTO itself, so this action returns it without
        // wrapping.
        return await this.shadeService.GetShadesAvailableForTransfer(sourceCollectionId, targetCollectionId, paginationFilteringDto);
    }

    /// <summary>
    /// Returns the count of all shades in a collection regardless of what is set by the user primaros.
    /// </summary>
    [HttpGet]
    [Route("{platform}/collections/{id}/shades/count")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<int> GetTotalShadesCount(string platform, string id)
    {
        this.platformProvider.SetPlatformId(platform);
        var collectionId = Guid.Parse(id);
        // The second argument is always an empty string, so the count never depends on anything in
        // the request beyond the collection id.
        return await this.shadeService.GetTotalShadesCount(collectionId, "");
    }

    /// <summary>
    /// Applies the edits (rename and delete) to the collection specified
    /// </summary>
    [HttpPost]
    [Route("{platform}/collections/{collectionId}/edit/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<UpdatedShades>> EditShades(string platform, string collectionId, ShadeEditDto dto)
    {
        this.platformProvider.SetPlatformId(platform);

        // Builds a map from shade id to new name. A repeated id in Edit makes ToDictionary throw
        // ArgumentException, and an unparsable id makes Guid.Parse throw. Either way the request
        // fails before any change is made.
        var rename = dto.Edit.ToDictionary(entry => Guid.Parse(entry.Id), entry => entry.Name);
        // The delete list keeps duplicates and input order as sent. Renames and deletes reach the
        // service together in one call.
        var delete = dto.Delete.Select(entry => Guid.Parse(entry.Id)).ToList();

        // The UpdatedShades result converts implicitly to ActionResult, so a successful edit
        // always answers 200 with that body.
        return await this.shadeService.UpdateShadesInCollection(Guid.Parse(collectionId), rename, delete);
    }

    /// <summary>
    /// Gets a list of shades from the collection and the shade color assignments of the linked products with the specified id.
    /// </summary>
    /// <param name="collectionId">The unique identifier of the collection.</param>
    /// <param name="productId">The unique identifier of the product.</param>
    /// <returns>A list of shades from the collection and the shade color assignments of the linked products.</returns>
    /// <response code="200">If the list of shades is successfully retrieved.</response>
    /// <response code="401">If the request is unauthorized.</response>
    /// <response code="500">If an internal server error occurs.</response>
    /// 
    [HttpGet]
    [Route("{platform}/collections/{collectionId}/{productId}/shadesWithAssignments")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<ShadeRgbDto>> GetListOfShadesWithAssignmentsForCollection(string platform, string collectionId, string productId)
    {
        this.platformProvider.SetPlatformId(platform);
        // Both route values must be GUIDs. The product id selects which linked product's color
        // assignments come back with the shades.
        return await this.shadeService.GetAllShadesWithColorAssignments(Guid.Parse(collectionId), Guid.Parse(productId));
    }
    
    /// <summary>
    /// Clones a list of color shades to the specified collection.
    /// </summary>
    /// <param name="platform">The platform identifier.</param>
    /// <param name="collectionId">The identifier of the collection where the shades will be cloned.</param>
    /// <param name="shadeIds">A list of shade IDs to be cloned.</param>
    /// <returns>A list of cloned shade objects.</returns>
    /// <response code="200">The cloned shades were successfully created.</response>
    /// <response code="401">The request is unauthorized.</response>
    /// <response code="500">An internal server error occurred while processing the request.</response>
    /// 
    [HttpPost]
    [Route("{platform}/collections/{collectionId}/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<ShadeRgbDto>> CloneShades(string platform, string collectionId, IList<Guid> shadeIds, CancellationToken ct)
    {
        this.platformProvider.SetPlatformId(platform);
        // The cancellation token is forwarded, so an aborted request can stop the clone. Note that
        // the shade ids come first and the target collection second, the reverse of the route
        // order.
        return await this.shadeService.CloneShades(shadeIds, Guid.Parse(collectionId), ct);
    }
    
    /// <summary>
    /// Propose shades to a specific collection.
    /// </summary>
    /// <returns>Returns the added shades and errors.</returns>
    /// <response code="200">Returns a list of added shades and errors.</response>
    /// <response code="400">If duplicate shade names are detected.</response>
    /// <response code="401">If the user is not authorized to access the resource.</response> 
    /// 
    [HttpPost]
    [Route("{platform}/collections/{collectionId}/push/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privatePush")]
    public async Task<ActionResult<PosShadeCreationResponseDto>> PushShades(string platform, Guid collectionId, IList<FromColibriColorDto> colorDtos)
    {
        // collectionId is bound as a Guid. Under ApiController a malformed id is rejected with 400
        // during model binding, before this body runs.
        try
        {
            this.platformProvider.SetPlatformId(platform);
            // Names are checked first and SKUs second, both before anything is created. A
            // duplicate in either list therefore stops the push with no shades written.
            this.selratiaColorValidatorService.EnsureUniqueNames(colorDtos);
            this.selratiaColorValidatorService.EnsureUniqueSkus(colorDtos);

            // Unlike the other push actions, this one creates all shades in a single call with no
            // batching.
            var result = await this.shadeCreateService.CreateShades(collectionId, colorDtos);
            return new ActionResult<PosShadeCreationResponseDto>(result);
        }
        catch (DuplicateShadeNamesInCollection ex)
        {
            // Only DuplicateShadeNamesInCollection is caught. Any other exception, including one
            // from the SKU check, leaves the action unhandled.
            return BadRequest("Error: Duplicate Shade Names Detected. Each shade must have a unique name. Please rename the following shades to resolve this issue: " + ex.Message + ".");
        }

    }
    
    /// <summary>
    /// Propose shades in a new collection. 
    /// </summary>
    /// <returns>Returns the added shades and errors.</returns>
    /// <response code="200">Returns a list of added shades and errors.</response>
    /// <response code="400">If duplicate shade names are detected or there are no shades to push.</response>
    /// <response code="401">If the user is not authorized to access the resource.</response> 
    /// 
    [HttpPost]
    [Route("{platform}/collections/push/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privatePush")]
    public async Task<ActionResult<PosShadeCreationResponseDto>> PushShadesToNewCollection(string platform, FromColibriColorNewCollectionDto colorDtos)
    {
        try
        {
            this.platformProvider.SetPlatformId(platform);
            // Validate the colors in colorDto before proceeding with the push.
            this.selratiaColorValidatorService.EnsureUniqueNames(colorDtos.Colors);
            // Both checks run before the emptiness check, so they see the Colors list exactly as
            // it was received.
            this.selratiaColorValidatorService.EnsureUniqueSkus(colorDtos.Colors);

            // The empty check comes before CreateCollection, so an empty push returns 400 without
            // creating a collection.
            if (colorDtos.Colors.IsNullOrEmpty())
            {
                this.logger.LogError("No shades to push. Collection was not created");
                return this.BadRequest("Error: Invalid Geometry for selected shades. No shades were pushed.");
            }
            
            // The collection is created once, and the same instance is handed to every batch so
            // all batches land in it. If a batch fails later, the collection already exists at
            // that point.
            var collection = await this.collectionService.CreateCollection(colorDtos.CollectionName);
            // The lambda runs once per batch. ToList gives the facade a concrete list of that
            // batch's colors.
            var result = await this.batchingService.ProcessInBatches(
                colorDtos.Colors,
                async batch => await this.shadeFacade.PushShadesToNewCollection(collection, batch.ToList()));
            
            var addedShades = new List<PosShadeDto>();
            var errorMessages = new List<string>();
            // Merges the batches in the order the batching service returns them. For example,
            // batches yielding 3 added with 1 error and 2 added with 0 errors produce 5 added
            // shades and 1 error.
            foreach (var posShadeCreationResponseDto in result)
            {
                addedShades.AddRange(posShadeCreationResponseDto.AddedShades);
                errorMessages.AddRange(posShadeCreationResponseDto.ErrorMessages);
            }

            // Errors from failed shades do not change the status code. Partial success still
            // returns 200, with the messages in the body.
            return new ActionResult<PosShadeCreationResponseDto>(new PosShadeCreationResponseDto(addedShades, errorMessages));
        }
        catch (DuplicateShadeNamesInCollection ex)
        {
            return BadRequest("Error: Duplicate Shade Names Detected. Each shade must have a unique name. Please rename the following shades to resolve this issue: " + ex.Message + ".");
        }

    }

    /// <summary>
    /// Propose shades in existing collection and forward to PoS. 
    /// </summary>
    /// <returns>Returns the added and forwarded shades and errors.</returns>
    /// <response code="200">Returns a list of added shades and errors.</response>
    /// <response code="400">If duplicate shade names are detected.</response>
    /// <response code="401">If the user is not authorized to access the resource.</response> 
    /// 
    [HttpPost]
    [Route("{platform}/collections/{collectionId}/push-and-forward/shades")]
    [ProducesResponseType(typeof(PosShadeCreationAndForwardResponseDto), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privatePush")]
    public async Task<ActionResult<PosShadeCreationAndForwardResponseDto>> PushAndForwardShades(string platform, Guid collectionId, List<FromColibriColorDto> colorDtos)
    {
        try
        {
            // The three lists collect results across batches. They are filled only after
            // validation passes.
            this.platformProvider.SetPlatformId(platform);
            var aggregatedAddedShades = new List<PosShadeDto>();
            var aggregatedForwardedShades = new List<PosShadeDto>();
            var aggregatedErrors = new List<string>();

            // Validation comes before batching, so a duplicate name or SKU anywhere in the whole
            // request is found before any batch is pushed.
            this.selratiaColorValidatorService.EnsureUniqueNames(colorDtos);
            this.selratiaColorValidatorService.EnsureUniqueSkus(colorDtos);
            // process in batch
            var result = await this.batchingService.ProcessInBatches(
                colorDtos,
                async batch => await this.shadeFacade.PushAndForwardShades(collectionId, batch.ToList()));

            // Each batch contributes its added, forwarded and error entries, appended in batch
            // order without removing duplicates.
            foreach (var posShadeCreationAndForwardResponseDto in result)
            {
                // aggregate result from each batch
                aggregatedAddedShades.AddRange(posShadeCreationAndForwardResponseDto.AddedShades);
                aggregatedForwardedShades.AddRange(posShadeCreationAndForwardResponseDto.ForwardedShades);
                aggregatedErrors.AddRange(posShadeCreationAndForwardResponseDto.ErrorMessages);
            }

            // The constructor takes added shades, then errors, then forwarded shades. Swapping the
            // last two arguments would put the lists in the wrong fields.
            var aggregatedResponse =
                new PosShadeCreationAndForwardResponseDto(aggregatedAddedShades, aggregatedErrors,
                    aggregatedForwardedShades);
            
            return new ActionResult<PosShadeCreationAndForwardResponseDto>(aggregatedResponse);
        }
        catch (DuplicateShadeNamesInCollection ex)
        {
            // Same handling as the other push actions: only the duplicate-name exception becomes a
            // 400 response.
            return BadRequest("Error: Duplicate Shade Names Detected. Each shade must have a unique name. Please rename the following shades to resolve this issue: " + ex.Message + ".");
        }
    }

    /// <summary>
    /// Shares its route with the clone endpoint but uses PUT, so only the HTTP verb separates the
    /// two.
    /// </summary>
    [HttpPut]
    [Route("{platform}/collections/{collectionId}/shades")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<ShadeRgbDto>> UpdateShadesInCollection(string platform, string collectionId, ShadeCreationAggregateDto dto, CancellationToken ct)
    {
        // The platform is set before the dictionary is built, matching the order in every other
        // action.
        this.platformProvider.SetPlatformId(platform);
        // Maps each shade name to its parsed color id. Two shades with the same name make
        // ToDictionary throw ArgumentException, and a bad ColorId makes Guid.Parse throw, both
        // before the copy starts. The token is forwarded to the service.
        return await this.shadeService.CopyShadesToCollection(Guid.Parse(collectionId), dto.Shades.ToDictionary(shade => shade.Name, shade => Guid.Parse(shade.ColorId)), ct);
    }
}
