/*
 * Accepts brand pushes. The posted BrandPushDto is logged with the current platform id and handed
 * to IBrandService.CreateOrUpdateBrand. Any exception becomes a plain 500, so callers see only a
 * fixed message while the details go to the log.
 */
using System.Runtime.CompilerServices;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Dtos;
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
public class BrandController : ControllerBase
{
    private readonly ILogger<BrandController> logger;
    private readonly IBrandService brandService;
    private readonly IColibriPlatformProvider platformProvider;

    public BrandController(
        ILogger<BrandController> logger,
        IBrandService brandService,
        IColibriPlatformProvider platformProvider)
    {
        this.logger = logger;
        this.brandService = brandService;
        this.platformProvider = platformProvider;
    }

    #region Push

    [HttpPost("push")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "publicPush")]
    public async Task<IActionResult> PushBrand(BrandPushDto dto)
    {
        try {
            // The platform id is only read here. This route has no platform segment, so the id is
            // whatever the provider already holds. A null dto fails on dto.Name inside the try, so
            // it also becomes a 500.
            logger.LogInformation("Brand push: name '{name}', platform: {platform}", dto.Name,
                platformProvider.GetPlatformId());

            await brandService.CreateOrUpdateBrand(dto);

            return Ok();
        }
        catch (Exception e) {
            logger.LogError(e, "Error creating brand.");
            // The exception text is never sent back to the caller.
            return StatusCode(500,
                "An error occurred while creating the brand/brand items.");
        }
    }

    #endregion
}
