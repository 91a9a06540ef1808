/*
 * Exposes one authorized, versioned JSON endpoint for shade search. The posted
 * CcPluginShadeSearchDto is passed unchanged to CreativeCloudPluginService, and the CcPluginDto it
 * returns becomes the response body.
 */
using System.Runtime.CompilerServices;
using Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;
using Selratia.ColorHub.Services;
using Selratia.Framework.Architecture;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class AdobePluginController : ControllerBase
{
    private readonly ILogger<BrandController> logger;

    private readonly CreativeCloudPluginService cloudPluginService;

    public AdobePluginController(CreativeCloudPluginService cloudPluginService,
        ILogger<BrandController> logger)
    {
        this.logger = logger;
        this.cloudPluginService = cloudPluginService;
    }

    #region Shades

    /// <summary>
    /// The {platform} route segment is matched but not bound to any parameter. Unlike the sibling
    /// controllers, nothing here sets a platform id before the service call.
    /// </summary>
    [HttpPost("{platform}/search")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicRetrieve")]
    public async Task<CcPluginDto> SearchShades(CcPluginShadeSearchDto searchDto)
    {
        // Runs before the logging and the service call, so a missing body is handled first.
        Check.ArgumentNullCheck(searchDto, nameof(searchDto), nameof(SearchShades));

        if (this.logger.IsEnabled(LogLevel.Debug)) {
            this.logger.LogDebug("search shades");
        }
        
        return await cloudPluginService.SearchShades(searchDto);
    }

    #endregion
}
