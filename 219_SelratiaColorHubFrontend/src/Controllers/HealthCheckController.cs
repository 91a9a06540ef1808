/*
 * Exposes anonymous GET endpoints under /health that pass the optional metrics query, the full
 * encoded request URL and, on the /health/{platform} route, the platform segment to the injected
 * HealthCheckService, returning its MonitoringStatus array as the response body.
 */
using Selratia.Framework.Abstractions.HealthChecks;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Frontend.Controllers;

[ApiController]
[Route( "health" )]
[AllowAnonymous]
public class HealthCheckController : ControllerBase
{
	#region Fields

	private readonly HealthCheckService healthCheckService;

	#endregion Fields

	#region Constructors

	public HealthCheckController( HealthCheckService healthCheckService )
	{
		this.healthCheckService = healthCheckService;
	}

	#endregion Constructors

	#region Public Methods

	[HttpGet( "{platform}" )]
	[ProducesResponseType( 200 )]
	[ProducesResponseType( 500 )]
	public async Task<ActionResult<MonitoringStatus[]>> Health( string platform, [FromQuery]string metrics )
	{
		// A missing metrics query arrives as null and is passed on as an empty string.
		var i = await healthCheckService.GetHealth( metrics??"", UriHelper.GetEncodedUrl( Request ), platform );
		return new ActionResult<MonitoringStatus[]>( i );
	}

	[HttpGet]
	[ProducesResponseType( 200 )]
	[ProducesResponseType( 500 )]
	public async Task<ActionResult<MonitoringStatus[]>> Health( string metrics )
	{
		// Same as the platform route, but calls the service's variant that takes no platform.
		var i = await healthCheckService.GetHealthWithoutPlatform( metrics??"", UriHelper.GetEncodedUrl( Request ) );
		return new ActionResult<MonitoringStatus[]>( i );
	}

	#endregion Public Methods
}
