/*
 * Exposes anonymous JSON health endpoints that pass the requested metric list to HealthService and
 * return its per-metric statuses. The route with a platform segment evaluates the requested
 * metrics for that platform, while the bare route evaluates only metrics that need no platform.
 */
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Produce.ProductionAssessment.Frontend.Service;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.Produce.ProductionAssessment.Frontend.Controller;

[AllowAnonymous]
[Produces("application/json")]
[Route("health")]
[ApiController]
public class HealthController : ControllerBase
{
    private readonly HealthService healthService;

    public HealthController(HealthService healthService)
    {
        this.healthService = healthService;
    }
    
    [HttpGet("{platform}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<MonitoringStatus[]>> Health(string platform, [FromQuery] string? metrics)
    {
        // A missing metrics query becomes an empty string, which the service reads as every known
        // metric. The service blocks on its checks, so the call runs on a pool thread.
        var health = await Task.Run(() => healthService.GetHealth(metrics ?? "", Request.GetEncodedUrl(), platform));
        return new ActionResult<MonitoringStatus[]>(health);
    }
    
    [HttpGet]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<ActionResult<IList<MonitoringStatus>>> Health([FromQuery] string? metrics)
    {
        // On this route an empty metrics string yields only the two platform-free metrics.
        var health = await Task.Run(() => healthService.GetHealth(metrics ?? "", Request.GetEncodedUrl()));
        return new ActionResult<IList<MonitoringStatus>>(health);
    }
}
