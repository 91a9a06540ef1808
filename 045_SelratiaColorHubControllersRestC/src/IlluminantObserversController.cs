/*
 * Returns the illuminant-observer values available for a platform as DTO enum values. The route
 * platform is stored in the platform provider, and the service is then awaited for the observers.
 * Each observer's enum is mapped through the mapper, keeping the order the service returned.
 */
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Produces("application/json")]
public class IlluminantObserversController
{
    private readonly IlluminantObserverService illuminantObserverService;
    private readonly IColibriPlatformProvider platformProvider;

    public IlluminantObserversController(IlluminantObserverService illuminantObserverService,
        IColibriPlatformProvider platformProvider)
    {
        this.illuminantObserverService = illuminantObserverService;
        this.platformProvider = platformProvider;
    }

    [ApiExplorerSettings(GroupName = "bff")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [HttpGet("{platform}/illuminantObservers")]
    public async Task<ActionResult<IList<IlluminantObserverDtoEnum>>> GetAllIlluminantObservers(string platform)
    {
        this.platformProvider.SetPlatformId(platform);
        var illuminantObservers = await this.illuminantObserverService.GetIlluminantObservers();
        var illuminantObserverEnums = illuminantObservers
            .Select(i => IlluminantObserverEnumMapper.ToDtoEnum(i.IlluminantObserverEnum))
            .ToList();
        // The class does not derive from ControllerBase, so the ActionResult is built explicitly
        // around the list.
        return new ActionResult<IList<IlluminantObserverDtoEnum>>(illuminantObserverEnums);
    }
}
