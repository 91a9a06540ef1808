/*
 * Searches colors for the platform named in the route. After the argument check and platform
 * setup, the body's four id and SKU lists become a ColorSearchFilter for IColorService.FindColors,
 * and each domain color is mapped to a ColorDto.
 */
using System.Runtime.CompilerServices;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Selratia.ColorHub.Adapters;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class ColorsController : ControllerBase
{
    private readonly ILogger<ColorsController> logger;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly IColorService colorService;

    public ColorsController(ILogger<ColorsController> logger,
        IColibriPlatformProvider platformProvider,
        IColorService colorService)
    {
        this.logger = logger;
        this.platformProvider = platformProvider;
        this.colorService = colorService;
    }

    #region Colors

    [HttpPost("{platform}/search")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<IList<ColorDto>> SearchColors(string platform, ColorSearchDto searchDto)
    {
        Check.ArgumentNullCheck(searchDto, nameof(searchDto), nameof(SearchColors));

        if (this.logger.IsEnabled(LogLevel.Debug)) {
            this.logger.LogDebug("search colors");
        }

        // Stored before FindColors is called.
        this.platformProvider.SetPlatformId(platform);

        // The filter constructor is positional, in the order recipe SKUs, recipe ids, shade SKUs,
        // shade ids. Keep this order if the DTO or the filter changes.
        var colors = await this.colorService.FindColors(
            new ColorSearchFilter(searchDto.RecipeSkus, searchDto.RecipeIds, searchDto.ShadeSkus, searchDto.ShadeIds)
        );

        // ToList materializes the mapping here, so every color is mapped before the response is
        // written.
        return colors.Select(ColorMapper.Map).ToList();
    }

    #endregion
}
