/*
 * Declares the anonymous ping endpoints under api/v2/ping, leaving both actions for a derived
 * controller to implement.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.CustomProperties.Abstractions.Controllers;

[ApiController]
[Route("api/v2/ping")]
[AllowAnonymous]
public abstract class PingControllerBase : ControllerBase
{
    // GET api/v2/ping
    [HttpGet]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public abstract OkObjectResult Ping();

    /// <summary>
    /// Platform returns ObjectResult rather than OkObjectResult, so an override may answer with any
    /// status code.
    /// </summary>
    [HttpGet("platform")] // api/v2/ping/platform
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public abstract ObjectResult Platform();
}
