/*
 * Answers "pong" on three GET routes to exercise routing and authentication. The class requires
 * authorization, and two actions opt out, so only api/ping/authorized needs a signed-in caller.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.PlatformServices.Startup.Controllers;

/// <summary>
/// For integration testing purposes only.
/// </summary>
[Authorize]
[ApiController]
[Produces("application/json")]
[Route("api/[controller]")]
public class PingController : ControllerBase
{
    [AllowAnonymous]
    [HttpGet]
    public ObjectResult Ping() => Ok("pong");

    [HttpGet("authorized")]
    public ObjectResult Authorized() => Ok("pong");

    [AllowAnonymous]
    [HttpGet("anonymous")]
    public ObjectResult Anonymous() => Ok("pong");
}
