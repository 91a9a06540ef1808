using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// {Oid} in the Detail route binds to oid, because route value names are matched without regard to
/// case.
/// </summary>
[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class ColorQualityTemplateController
{       
    /// <summary>
    /// Returns the details of a Template. 
    /// </summary>
    /// <param name="oid">The OID of the standard.</param>
    /// <returns>Color quality template detail</returns>
    [HttpGet("Detail/{Oid}")]
    [ProducesResponseType(200)]
    public Task<ColorQualityTemplateDto?> GetDetailsAsync(Guid oid)
    {
        return Task.FromResult<ColorQualityTemplateDto?>(null);
    }
}
