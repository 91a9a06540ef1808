/*
 * Reports backend health without requiring authentication, either for one platform or with no
 * platform. The platform variant first sets the platform on the provider. Both variants then pass
 * the metrics query and the request's full absolute URI to HealthService.
 */
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.ApplicationInsights.AspNetCore.Extensions;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

/// <summary>
/// Health endpoint. Public. Everybody is able to check the backend-health.
/// </summary>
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

    /// <summary>
    /// Gets the health status with monitoring data.
    /// </summary>
    /// <returns>200 Healthy, 404 Empty, 500 Unhealthy</returns>
    [HttpGet("{platform}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<MonitoringStatus[]>> Health(string platform, [FromQuery] string? metrics)
    {
        platformProvider.SetPlatformId(platform);

        // GetHealth is synchronous, so Task.Run moves it onto a thread-pool thread and lets the
        // action be awaited.
        return await Task.Run(() =>
        {
            // A missing metrics query becomes an empty string, so the service never receives null.
            return healthService.GetHealth(metrics ?? "", Request.GetUri().AbsoluteUri);
        });
    }

    /// <summary>
    /// Gets the health status with monitoring data.
    /// </summary>
    /// <returns>200 Healthy, 404 Empty, 500 Unhealthy</returns>
    [HttpGet]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<MonitoringStatus[]>> Health([FromQuery] string? metrics)
    {
        return await Task.Run(() =>
        {
            // No platform is set here, so this action calls the service's platform-independent
            // variant.
            return healthService.GetHealthWithoutPlatform(metrics ?? "", Request.GetUri().AbsoluteUri);
        });
    }
}
