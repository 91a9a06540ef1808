/*
 * Anonymous health and monitoring endpoints under the api route, each forwarding the encoded
 * request URL to the health check service and returning its monitoring status. Endpoints without a
 * platform segment query service-wide state. The database and aggregate health endpoints under a
 * platform segment store that platform in the shared platform provider before calling the service.
 * The two Health overloads are told apart only by route, one with a platform segment and one
 * without.
 */
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Selratia.Framework.Abstractions.HealthChecks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api")]
[AllowAnonymous]
public class HealthCheckController : ControllerBase
{

    private readonly IPosHealthCheckService healthCheckService;
    private readonly IColibriPlatformProvider platformProvider;

    public HealthCheckController(
        IColibriPlatformProvider platformProvider,
        IPosHealthCheckService healthCheckService)
    {
        this.platformProvider = platformProvider;
        this.healthCheckService = healthCheckService;
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [HttpGet("health/Version")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public Task<MonitoringStatus> CheckVersion()
    {
        // The full encoded URL of this request is passed on, as in every endpoint here, rather
        // than any single route value.
        return this.healthCheckService.GetPosVersion(Request.GetEncodedUrl());
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [HttpGet("health/SettingsService")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task<MonitoringStatus> PlatformSettingsServiceAvailable()
    {
        var status = await this.healthCheckService.PlatformSettingsServiceAvailable(Request.GetEncodedUrl());
        return status;
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [HttpGet("health/MigrationVersion")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public Task<MonitoringStatus> MigrationVersion()
    {
        return this.healthCheckService.MigrationVersion(Request.GetEncodedUrl());
    }

    /// <summary>
    /// Unlike the other platform-segment routes, this action binds no platform argument and does
    /// not set the provider's platform id before calling the service.
    /// </summary>
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [HttpGet("{platform}/health/Available")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task<MonitoringStatus> Available()
    {
        var status = await this.healthCheckService.Available(Request.GetEncodedUrl());
        return status;
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [HttpGet("{platform}/health/DbAvailable")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task<MonitoringStatus> DbAvailable(string platform)
    {
        // Set before the service call so the provider holds this route's platform while the
        // database check runs.
        platformProvider.SetPlatformId(platform);
        var status = await this.healthCheckService.DbAvailable(Request.GetEncodedUrl());
        return status;
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [HttpGet("{platform}/health/DbVersion")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task<MonitoringStatus> DbVersion(string platform)
    {
        platformProvider.SetPlatformId(platform);
        var status = await this.healthCheckService.DbVersion(Request.GetEncodedUrl());
        return status;
    }

    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    [HttpGet("{platform}/health")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task<ActionResult<MonitoringStatus[]>> Health(string platform,
        [FromQuery] string? metrics)
    {
        platformProvider.SetPlatformId(platform);
        // A missing metrics query becomes an empty string, so the service always receives a
        // non-null filter.
        var status = await this.healthCheckService.GetHealth(metrics??"", Request.GetEncodedUrl());
        return status;
    }
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    [HttpGet("health")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task<ActionResult<MonitoringStatus[]>> Health(string? metrics)
    {
        var status = await this.healthCheckService.GetHealthWithoutPlatform(metrics ?? "", Request.GetEncodedUrl());
        return status;
    }
}
