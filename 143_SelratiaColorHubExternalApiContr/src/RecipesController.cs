/*
 * Serves recipe search, listing and SKU updates over versioned HTTP routes that carry a platform
 * segment. Each action first writes that segment into the injected platform provider and only then
 * calls the recipe service, so every service call happens after the provider holds the request's
 * platform. Read results come back as domain recipes with ingredients and are turned into DTOs by
 * RecipeMapper. Search and listing use different mapper methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

/// <summary>
/// Public API for external consumption
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class RecipesController(ILogger<RecipesController> logger, IColibriPlatformProvider platformProvider,
      IRecipeService recipeService) : ControllerBase
{
   private readonly ILogger<RecipesController> logger = logger;
   private readonly IColibriPlatformProvider platformProvider = platformProvider;
   private readonly IRecipeService recipeService = recipeService;

   [HttpPost("{platform}/search")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
#pragma warning disable S6967
   public async Task<List<PosRecipeDto>> SearchRecipes(string platform, PosRecipeSearchDto searchDto)
   {
      // The null check runs before logging and before the platform is set, so a missing body fails
      // without touching provider state.
      Check.ArgumentNullCheck(searchDto, nameof(searchDto), nameof(SearchRecipes));

      // The IsEnabled guard skips the log call entirely when Debug logging is off.
      if (logger.IsEnabled(LogLevel.Debug))
      {
         logger.LogDebug("search recipes");
      }

      // This must stay ahead of the service call so that the search is issued only after the
      // provider holds this request's platform.
      this.platformProvider.SetPlatformId(platform);

      // The filter is built positionally as SKUs, product ids, recipe ids; swapping arguments of
      // the same type would still compile.
      IList<Domain.RecipeAggregate.PoolRecipeWithIngredients> recipes =
         await this.recipeService.SearchRecipes(
            new RecipeSearchFilter(searchDto.Skus, searchDto.ProductIds, searchDto.RecipeIds));

      // Each recipe is mapped with its own ingredient list and SKU. An empty service result gives
      // an empty JSON array, not a 404.
      return recipes.Select(i => RecipeMapper.MapPoolRecipeToDto(i, i.Ingredients, i.Sku)).ToList();
   }

   [HttpGet("{platform}")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicRetrieve")]
#pragma warning disable S6967
   public async Task<List<PosRecipeDto>> GetAllRecipesWithIngredients(string platform)
   {
      if (this.logger.IsEnabled(LogLevel.Debug))
      {
         this.logger.LogDebug("Get all recipes");
      }

      this.platformProvider.SetPlatformId(platform);

      IList<Domain.RecipeAggregate.PoolRecipeWithIngredients> recipes =
         await this.recipeService.GetAllRecipesWithIngredients();

      // This uses MapWithProperties with only the recipe and its SKU, unlike search, which passes
      // the ingredients explicitly to MapPoolRecipeToDto.
      return recipes.Select(r => RecipeMapper.MapWithProperties(r, r.Sku)).ToList();
   }

   [HttpPatch("{platform}")]
   [ProducesResponseType(200)]
   [ProducesResponseType(401)]
   [ProducesResponseType(500)]
   [ApiExplorerSettings(GroupName = "publicPush")]
#pragma warning disable S6967
   public async Task UpdateRecipe(string platform, PosRecipeUpdateDto recipeUpdateDto)
   {
      Check.ArgumentNullCheck(recipeUpdateDto, nameof(recipeUpdateDto), nameof(UpdateRecipe));

      if (this.logger.IsEnabled(LogLevel.Debug))
      {
         this.logger.LogDebug("update recipe {id}", recipeUpdateDto.Id);
      }

      this.platformProvider.SetPlatformId(platform);

      // Only Id and NewSku are read from the body. The action returns no value, so a successful
      // update yields an empty 200 response.
      await this.recipeService.UpdateRecipe(recipeUpdateDto.Id, recipeUpdateDto.NewSku);
   }
}
