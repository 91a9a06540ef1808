/*
 * Looks up ingredients by SKU for the platform named in the route. The posted body is checked and
 * the platform is stored on the provider. IIngredientService then fetches ingredients for the
 * SKUs, and each one is mapped to a PosIngredientDto.
 */
using System.Runtime.CompilerServices;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class IngredientsController : ControllerBase
{
    private readonly IIngredientService ingredientService;
    private readonly IColibriPlatformProvider platformProvider;

    public IngredientsController(IColibriPlatformProvider platformProvider,
        IIngredientService ingredientService)
    {
        this.platformProvider = platformProvider;
        this.ingredientService = ingredientService;
    }

    #region Post

    [HttpPost("{platform}/search")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<List<PosIngredientDto>> SearchIngredients(string platform, PosIngredientSearchDto searchDto)
    {
        Check.ArgumentNullCheck(searchDto, nameof(searchDto), nameof(SearchIngredients));

        // Runs after the argument check, so a rejected body leaves the provider unchanged, and
        // before the service call.
        this.platformProvider.SetPlatformId(platform);

        var ingredients = await this.ingredientService.GetIngredientsBySku(searchDto.Skus);

        // ToList builds the whole mapped list before it is returned; an empty lookup yields an
        // empty list.
        return ingredients.Select(i => IngredientMapper.Map(i)).ToList();
    } 

    #endregion
}
