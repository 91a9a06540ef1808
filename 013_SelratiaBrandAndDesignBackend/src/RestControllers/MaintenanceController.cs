/*
 * Offers one authorized GET endpoint that runs database optimization through MaintenanceFacade and
 * answers 200 with no body once it finishes.
 */
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

[Authorize]
[ApiController]
[Route("api/v1")]
public class MaintenanceController : ControllerBase
{
    private readonly MaintenanceFacade maintenanceFacade;
    private readonly ILogger<MaintenanceController> logger;

    public MaintenanceController(MaintenanceFacade maintenanceFacade, ILogger<MaintenanceController> logger)
    {
        this.maintenanceFacade = maintenanceFacade;
        this.logger = logger;
    }

    [HttpGet("{platform}/maintenance/optimizedatabase")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> OptimizeDatabase(string platform, CancellationToken cancellationToken=default)
    {
        logger.LogDebug("OptimizeDatabase()");
      
        // The cancellation token is passed through, so an aborted request can stop the
        // optimization if the facade honours the token.
        await maintenanceFacade.OptimizeDatabaseAsync(cancellationToken);
        return new OkResult();
    }
}
