/*
 * Answers liveness checks. Ping always returns 200 with the text "pong", and Platform returns 200
 * with whatever platform id the injected provider reports.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.CustomProperties.Abstractions.Controllers;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.CustomProperties.Infrastructure.Controllers;

public class PingController(IColibriPlatformProvider platformProvider) : PingControllerBase
{
    public override OkObjectResult Ping()
    {
        return Ok("pong");
    }

    public override ObjectResult Platform()
    {
        var platform = platformProvider.GetPlatformId();

        return Ok(platform);
    }
}
