using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// Route values match parameters case-insensitively, so {Oid} in the template binds to the oid
/// parameter.
/// </summary>
[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class ColorantSetController
{
    /// <summary>
    /// Returns the details of a colorant set. 
    /// </summary>
    /// <param name="oid">The OID of the colorant set.</param>
    /// <returns>Colorant set detail</returns>
    [HttpGet("detail/{Oid}")]
    [ProducesResponseType(200)]
    public Task<ColorantSetDetailDto?> GetDetailsAsync(Guid oid)
    {
        return null;
    }
}
