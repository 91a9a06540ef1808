/*
 * Exposes one endpoint that sets the platform from the route, runs the maintenance service's
 * database optimization, and returns 200 once it finishes. Only authenticated callers can reach
 * it, because of the class-level Authorize attribute.
 */
using System.Threading;
using System.Threading.Tasks;

using Asp.Versioning;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Services;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
public class MaintenanceController : ControllerBase
{
	private readonly ILogger<MaintenanceController> logger;
	private readonly MaintenanceService maintenanceService;
	private readonly IColibriPlatformProvider platformProvider;

	public MaintenanceController(MaintenanceService maintenanceService, IColibriPlatformProvider platformProvider, ILogger<MaintenanceController> logger)
	{
		this.maintenanceService = maintenanceService;
		this.platformProvider = platformProvider;
		this.logger = logger;
	}

	/// <summary>
	/// ASP.NET Core binds cancellationToken to the request's abort token, so a client that
	/// disconnects can cancel the optimization. SetPlatformId is called first so the platform is in
	/// place before the service runs.
	/// </summary>
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "privateServices")]
	[HttpGet("{platform}/maintenance/optimizedatabase")]
	public async Task<IActionResult> OptimizeDatabase(string platform, CancellationToken cancellationToken = default)
	{
		this.logger.LogDebug("OptimizeDatabase() platform: {0}", platform);
		this.platformProvider.SetPlatformId(platform);
		
		await this.maintenanceService.OptimizeDatabaseAsync(cancellationToken);

		return new OkResult();
	}
}
