using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Frontend.Service;
using Selratia.Framework.Abstractions.HealthChecks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.ApplicationInsights.AspNetCore.Extensions;


namespace Selratia.BrandAndDesign.Frontend.Controller;

/// <summary>
/// Health endpoints are anonymous so monitoring can call them without credentials.
/// </summary>
[Produces("application/json")]
[ApiController]
[AllowAnonymous]
[Route("health")]
public class HealthController : ControllerBase
{
    private readonly HealthService healthService;

    public HealthController(HealthService healthService)
    {
        this.healthService = healthService;
    }

    /// <summary>
    /// Request the specified metrics.  This supplies the platform required
    /// to evaluate BdBackendAvailable.
    /// </summary>
    /// <param name="platform">Backend Platform</param>
    /// <param name="metrics">semicolon separated of metrics to obtain</param>
    /// <returns>List of metrics with status</returns>
    [HttpGet("{platform}")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<ActionResult<MonitoringStatus[]>> Health(string platform,[FromQuery] string metrics)
    {
        // Runs on the thread pool because the service blocks on task results.
        var result = await Task.Run(() =>
            healthService.GetHealth(metrics ?? "", Request.GetUri().AbsoluteUri,platform));
        return new ActionResult<MonitoringStatus[]>(result);
    }

    /// <summary>
    /// Request the specified metrics
    /// </summary>
    /// <param name="metrics">semicolon separated of metrics to obtain</param>
    /// <returns>List of metrics with status</returns>
    [HttpGet]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<ActionResult<IList<MonitoringStatus>>> Health([FromQuery] string metrics)
    {
        var monitoringStati = await Task.Run(() => healthService.GetHealth(metrics ?? "", Request.GetUri().AbsoluteUri));
        return new ActionResult<IList<MonitoringStatus>>(monitoringStati);
    }
}
