/*
 * Health-check endpoints that both return the text Pong: Anonymous opts out of the class-wide
 * authorization, while Authorized needs an authenticated caller.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api/[controller]")]
[Produces("application/json")]
public class PingController : ControllerBase

{
	[HttpGet("Anonymous")]
	[AllowAnonymous]
	[ProducesResponseType(200)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "privateServices")]
	public string Anonymous()
	{
		return "Pong";
	}

	/// <summary>
	/// This attribute repeats the class-level requirement, so removing it alone changes nothing.
	/// </summary>
	[Authorize]
	[HttpGet("Authorized")]
	[ProducesResponseType(200)]
	[ProducesResponseType(500)]
	[ApiExplorerSettings(GroupName = "privateServices")]
	public string Authorized()
	{
		return "Pong";
	}
}
