/*
 * Provides versioned, authorized REST endpoints under api/{platform}/pool-recipes. They push
 * recipes in and forward them, page, list and search pool recipes, read assignment details, delete
 * recipes and find recipes close to a color or shade. Each action first passes the route's
 * platform segment to the platform provider, and only then calls the recipe facade or recipe
 * service. String ids from routes, queries and bodies are turned into Guids here with Guid.Parse,
 * and paged results are mapped to DTOs in the controller before they are returned.
 */
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Facades;
using Selratia.ColorHub.Services;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using ColorRecipe = Selratia.ColorHub.Services.ColorRecipe;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Transactional]
public class RecipeController : ControllerBase
{
    private readonly ILogger<RecipeController> logger;
    /// <summary>
    /// Receives the route's platform value at the start of each action, before any facade or
    /// service call in that action is made.
    /// </summary>
    private readonly IColibriPlatformProvider platformProvider;
    /// <summary>
    /// Handles the push, push-and-forward, production search and production lookup actions; the
    /// other actions go through recipeService.
    /// </summary>
    private readonly RecipeFacade recipeFacade;
    private readonly IRecipeService recipeService;

    public RecipeController(
        IColibriPlatformProvider platformProvider,
        ILogger<RecipeController> logger,
        IRecipeService recipeService,
        RecipeFacade recipeFacade)
    {
        this.recipeService = recipeService;
        this.recipeFacade = recipeFacade;
        this.platformProvider = platformProvider;
        this.logger = logger;
    }

    [HttpPost]
    [Route("{platform}/pool-recipes/push")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privatePush")]
    public async Task<ActionResult<PosRecipeCreationResponseDto>> PushRecipes(
        string platform,
        IList<FromColibriRecipeDto> recipes)
    {
        // The platform is set before the facade call, and the facade's result is wrapped unchanged
        // as the response body.
        platformProvider.SetPlatformId(platform);
        return new ActionResult<PosRecipeCreationResponseDto>(
            await recipeFacade.PushRecipesRejectingUnidentifiable(recipes));
    }

    [HttpPost]
    [Route("{platform}/pool-recipes/push-and-forward")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privatePush")]
    public async Task<ActionResult<PosRecipeCreationAndForwardResponseDto>> PushAndForwardRecipes(
        string platform,
        List<FromColibriRecipeDto>? recipes)
    {
        // recipes is nullable from body binding and reaches the facade without any check here.
        platformProvider.SetPlatformId(platform);
        return new ActionResult<PosRecipeCreationAndForwardResponseDto>(
            await recipeFacade.PushAndForwardRecipes(recipes));
    }

    [HttpPost]
    [Route("{platform}/pool-recipes/products/{productId}/collection/{collectionId}/colors")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IActionResult> GetClosestRecipesSelratiaRedirect(string platform, Guid productId,
        Guid collectionId)
    {
        // productId and collectionId bind as Guid, so a non-Guid route segment fails model
        // validation and this method does not run.
        platformProvider.SetPlatformId(platform);
        var closestRecipes = await recipeService.GetClosestRecipesOfCollectionByProductId(productId, collectionId);
        // ToList materializes the service's sequence before Ok wraps it, so the response is built
        // from a fixed list.
        return Ok(closestRecipes.ToList());
    }

    [HttpPost("{platform}/pool-recipes/page")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<PoolRecipeManagerResponseDto> GetPoolRecipesPaginated(
        string platform,
        RecipeByPageDTO dto)
    {
        platformProvider.SetPlatformId(platform);
        // All filter, sort and paging values from the body go straight to the service, with no
        // defaults or range checks applied here.
        var paginatedRecipes = await recipeService.GetPagedPoolRecipes(dto.NameFilter, dto.AssignedFilter,
            dto.SortField,
            dto.SortOrder, dto.PageNumber, dto.PageSize);

        // Assigned and unassigned recipes go through the same mapper into two separate lists, and
        // the service's TotalCount is returned alongside them unchanged.
        var paginatedRecipeDtos = paginatedRecipes.AssignedRecipes.Select(RecipeMapper.ToPoolRecipeWithIngredientsDto)
            .ToList();
        var unassignedRecipesDtos = paginatedRecipes.UnassignedRecipes.Select(RecipeMapper.ToPoolRecipeWithIngredientsDto)
            .ToList();


        return new PoolRecipeManagerResponseDto(paginatedRecipeDtos, unassignedRecipesDtos, paginatedRecipes.TotalCount);
    }

    [HttpGet("{platform}/pool-recipes/assignment-details")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<RecipeCollectionShade>> GetPoolRecipeAssignmentDetails(
        string platform,
        [FromQuery] string recipeId)
    {
        platformProvider.SetPlatformId(platform);
        // A malformed recipeId makes Guid.Parse throw FormatException before the service is
        // called.
        var details = await recipeService.GetPoolRecipeAssignmentDetails(Guid.Parse(recipeId));
        return details;
    }

    [HttpPost("{platform}/pool-recipes/delete")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<DeleteRecipeResponse> DeletePoolRecipe(
        string platform,
        DeleteRecipeDto dto)
    {
        platformProvider.SetPlatformId(platform);
        // Every id is parsed and the list is materialized before the call. A single malformed id
        // throws FormatException, so DeletePoolRecipe receives nothing.
        var response = await recipeService.DeletePoolRecipe(dto.RecipeIds
            .Select(id => Guid.Parse(id.Id)).ToList());
        return response;
    }

    [HttpPost("{platform}/pool-recipes/deleteAll")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<DeleteRecipeResponse> DeleteAllUnassignedPoolRecipes(
        string platform)
    {
        platformProvider.SetPlatformId(platform);
        // No ids are taken; which recipes count as unassigned is left to the service.
        var response = await recipeService.DeleteAllUnassignedPoolRecipes();
        return response;
    }

    /// <summary>
    ///     Get all recipes of an product and sorted the closest recipes
    /// </summary>
    [HttpGet("{platform}/pool-recipes/products/{productId}/color/{colorId}/deltaE/{deltaE?}")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<PoolRecipeWithDelta>> GetAllRecipesCandidatesForColor(
        string platform,
        string productId,
        string colorId,
        double? deltaE)
    {
        platformProvider.SetPlatformId(platform);
        var closestRecipes = await recipeService.GetAllRecipesCandidatesForColor(Guid.Parse(productId),
            Guid.Parse(colorId), Convert.ToDouble(deltaE ?? 5));
        return closestRecipes;
    }

    [HttpGet("{platform}/pool-recipes/")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<PoolRecipeManagerResponse> GetPoolRecipes(string platform)
    {
        platformProvider.SetPlatformId(platform);
        // The service result is returned as-is, with no paging or DTO mapping, unlike
        // GetPoolRecipesPaginated.
        var recipes = await recipeService.GetAssignedAndUnassignedPoolRecipes();

        return recipes;
    }

    [HttpPost("{platform}/pool-recipes/products/{productId}/colors")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<ColorRecipe>> GetClosestRecipes(
        string platform,
        string productId,
        IList<ShadeDto> dtos)
    {
        platformProvider.SetPlatformId(platform);
        // Each ShadeDto's ShadeId is parsed into a Guid and the list is built before the call,
        // keeping the body's order.
        var closestRecipes = await recipeService.GetClosestRecipesForCollectionByProductId(
            Guid.Parse(productId), dtos.Select(dto => Guid.Parse(dto.ShadeId)).ToList());
        return closestRecipes;
    }

    [HttpPost("{platform}/pool-recipes/production/search")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<PosProductionRecipeSearchDto>>
        GetProductionRecipeNamesByNameOrSku(string platform, ProductionRecipeSearchDto dto)
    {
        // The IsEnabled guard skips building the debug log entry when Debug logging is off.
        if (logger.IsEnabled(LogLevel.Debug))
            logger.LogDebug("Get recipes by name or sku '{SearchQuery}'", dto.SearchQuery);

        // Non-positive counts are replaced, not rejected: NumResults 0 or -3 becomes 20, while 1
        // stays 1. The bound dto is changed in place, and this happens before the platform is set.
        if (dto.NumResults < 1)
        {
            logger.LogWarning("0 or less recipes requested, returning default amount of 20");
            dto.NumResults = 20;
        }

        platformProvider.SetPlatformId(platform);
        var recipes = await recipeFacade.FindRecipesBySourceNameOrSku(dto.SearchQuery, dto.NumResults);
        return recipes;
    }

    [HttpGet("{platform}/pool-recipes/production/recipe")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<ActionResult<PosProductionRecipeDto>>
        GetProductionRecipe(string platform, [FromQuery] Guid id)
    {
        if (logger.IsEnabled(LogLevel.Debug)) logger.LogDebug("Get recipes by name or sku '{Id}'", id);

        platformProvider.SetPlatformId(platform);

        // The result may be null, which the check below turns into a 404.
        var recipe = await recipeFacade.GetAllRecipesWithIngredientsForProduction(id);

        // A non-null recipe converts implicitly to ActionResult and is sent with status 200. Null
        // falls through to a bare 404 status with no body.
        if (recipe is not null) return recipe;

        return StatusCode(404);
    }
}
