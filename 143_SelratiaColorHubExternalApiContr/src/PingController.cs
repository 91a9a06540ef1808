/*
 * Liveness checks that answer with the constant "Pong": one can be reached without credentials,
 * the other only by authorized callers.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.ExternalApi.Controllers.RestControllers;

[ApiController]
[Authorize]
[Asp.Versioning.ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
[Produces("application/json")]
public class PingController : ControllerBase
{
    [HttpGet("anonymous")]
    [AllowAnonymous]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicServices")]
    public string Anonymous()
    {
        return "Pong";
    }

    [HttpGet("authorized")]
    [Authorize]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    [ApiExplorerSettings(GroupName = "publicServices")]
    public string Authorized()
    {
        return "Pong";
    }
}
