/*
 * Provides one authorized, versioned GET endpoint that returns the service's list of shade
 * property types for the platform named in the route. The platform is set on the provider before
 * the service is asked.
 */
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
[Produces("application/json")]
public class ShadePropertyTypeController : ControllerBase
{
    private readonly IColibriPlatformProvider platformProvider;
    private readonly IShadePropertyTypeService shadePropertyTypeService;

    public ShadePropertyTypeController(IColibriPlatformProvider platformProvider,
        IShadePropertyTypeService shadePropertyTypeService)
    {
        this.platformProvider = platformProvider;
        this.shadePropertyTypeService = shadePropertyTypeService;
    }

    [HttpGet("{platform}/shades/properties")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ApiExplorerSettings(GroupName = "bff")]
    public async Task<IList<ShadePropertyType>> GetAllShadePropertyTypes(string platform)
    {
        // The platform must be set before the service call. The service's list is returned
        // unchanged and serialized as JSON, as the class-level Produces attribute sets.
        platformProvider.SetPlatformId(platform);
        var shadesPropertyType = await shadePropertyTypeService.GetAllShadePropertyTypes();
        return shadesPropertyType;
    }
}
