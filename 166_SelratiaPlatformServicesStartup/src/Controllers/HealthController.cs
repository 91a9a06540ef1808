/*
 * Serves JSON health reports at api/v1/health to anonymous callers. Both actions pass the metrics
 * query and the full request URL to HealthService, and a null metrics value becomes an empty
 * string. The platform route first records the platform id on the provider.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.PlatformServices.Startup.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.PlatformServices.Startup.Controllers;

[AllowAnonymous]
[Produces("application/json")]
[ApiController]
[Route("api/v1/health")]
public class HealthController : ControllerBase
{
    private readonly IColibriPlatformProvider platformProvider;
    private readonly HealthService healthService;

    public HealthController(IColibriPlatformProvider platformProvider, HealthService healthService)
    {
        this.platformProvider = platformProvider;
        this.healthService = healthService;
    }

    [HttpGet("{platform}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<MonitoringStatus[]>> Health(string platform, [FromQuery] string metrics)
    {
        // This runs before the health call is queued, so the platform id is already set when
        // GetHealth runs.
        platformProvider.SetPlatformId(platform);
        // Task.Run moves the synchronous health call onto the thread pool. GetDisplayUrl supplies
        // scheme, host, path and query.
        return await Task.Run(() => healthService.GetHealth(metrics ?? "", Request.GetDisplayUrl()));
    }

    [HttpGet]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<MonitoringStatus[]>> Health([FromQuery] string metrics)
    {
        return await Task.Run(() => healthService.GetHealthWithoutPlatform(metrics ?? "", Request.GetDisplayUrl()));
    }
}
