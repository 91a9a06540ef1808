/*
 * Exposes GET /stop, which ends the whole process with exit code 0.
 */
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Frontend.Controllers;

[ApiController]
[Route( "[controller]" )]
public class StopController : ControllerBase
{
	#region Public Methods

	[HttpGet]
	public string Get()
	{
		Environment.Exit( 0 );
		// Environment.Exit does not return, so this string never reaches the caller.
		return "Stopping";
	}

	#endregion Public Methods
}
