/*
 * Serves two anonymous health endpoints that return an array of monitoring statuses from the
 * health service. The platform variant first stores the route value on the platform provider and
 * then runs the same health query as the plain variant. Both pass the metrics filter, or an empty
 * string when it is absent, together with the full encoded request URL. AllowAnonymous lets
 * callers through without authentication even though the base controller requires authorization.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Framework.Abstractions.HealthChecks;
using Selvera.Evaluation.API.Internal.Attributes;
using Selvera.Evaluation.API.Internal.Controllers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Controllers;

[Produces("application/json")]
[ApiController]
[AllowAnonymous]
[SkipUserGroupScope]
[Route("api/v1/health")]
public class HealthController : BaseEvaluationController
{
    private readonly IColibriPlatformProvider _platformProvider;
    private readonly IHealthService _healthService;

    public HealthController(
        IColibriPlatformProvider platformProvider,
        IHealthService healthService)
    {
        _platformProvider = platformProvider;
        _healthService = healthService;
    }

    [HttpGet("{platform}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<MonitoringStatus[]>> HealthAsync([FromRoute] String platform, [FromQuery] String? metrics)
    {
        // The platform id is stored before the health query starts.
        _platformProvider.SetPlatformId(platform);

        // Task.Run starts the query on a thread-pool thread and unwraps its inner task, so
        // awaiting it yields the status array.
        var monitoringStatus = await Task.Run(() => _healthService.GetHealthAsync(
            metrics ?? String.Empty,
            this.Request.GetEncodedUrl()));

        // The array converts implicitly to ActionResult and is returned as 200.
        return monitoringStatus;
    }

    [HttpGet]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<MonitoringStatus[]>> HealthAsync([FromQuery] String? metrics)
    {
        // No platform is set here, so the provider keeps whatever state it already holds.
        var monitoringStatus = await _healthService.GetHealthAsync(
            metrics ?? String.Empty,
            this.Request.GetEncodedUrl());

        return monitoringStatus;
    }
}
