/*
 * Exposes two brand queries that pass straight through to IBrandService: a search driven by a
 * posted filter DTO, and a lookup of the shades of one brand item. Neither action takes a platform
 * route value or sets one. They only read the current platform id from the provider for debug
 * logging. Both route templates begin with a slash, so ASP.NET Core does not combine them with the
 * class-level "api" prefix, and they are served directly under /brands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Asp.Versioning;
using Selratia.Auth.Abstractions;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Controllers.RestControllers.Proxy;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;


namespace Selratia.ColorHub.Controllers.RestControllers;

/// <summary>
/// API controller for brand management.
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Transactional]
public class BrandController : ControllerBase
{
    private readonly ILogger<BrandController> logger;
    private readonly IBrandService brandService;
    private readonly IColibriPlatformProvider platformProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="BrandController"/> class.
    /// </summary>
    public BrandController(ILogger<BrandController> logger, IBrandService brandService, IColibriPlatformProvider platformProvider)
    {
        this.logger = logger;
        this.brandService = brandService;
        this.platformProvider = platformProvider;
    }

    /// <summary>
    /// The DTO is bound from the request body, because [ApiController] infers that for complex
    /// types, and invalid model state produces the 400 response before this method runs.
    /// </summary>
    [HttpPost("/brands/search")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<BrandDto>> SearchBrands(
        BrandItemSearchDto brandItemSearchDto)
    {
        this.logger.LogDebug("GetBrands: platform '{platform}'", this.platformProvider.GetPlatformId());

        var brands = await this.brandService.SearchBrands(brandItemSearchDto);
        return brands;
    }

    /// <summary>
    /// A route value that is not a Guid makes model binding fail, which [ApiController] turns into
    /// a 400. An unknown but well-formed id is left to the service.
    /// </summary>
    [HttpGet("/brands/branditem/{brandItemId}/shades")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<ShadeRgbDto>> GetBrandItemShades(Guid brandItemId)
    {
        this.logger.LogDebug("GetBrandItemShades: brandItemId '{brandItemId}', platform '{platform}'", brandItemId, this.platformProvider.GetPlatformId());

        var shades = await this.brandService.GetBrandItemShades(brandItemId);
        return shades;
    }
}
