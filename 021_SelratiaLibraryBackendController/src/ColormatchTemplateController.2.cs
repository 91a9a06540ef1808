using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// {Oid} in the route binds to oid case-insensitively. The include flags bind from the query and
/// default to false when omitted.
/// </summary>
[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class ColormatchTemplateController
{       
    /// <summary>
    /// Returns the details of a Colormatch Template. 
    /// </summary>
    /// <param name="oid">The OID of the standard.</param>
    /// <returns>ColormatchTemplateDetailsDto</returns>
    [HttpGet("Detail/{Oid}")]
    [ProducesResponseType(200)]
    public Task<ColormatchTemplateDto?> GetDetailsAsync(Guid oid, bool includeSpecifications, bool includeCreationCondition, bool includeMeasurementCondition, bool includeFormula, bool includeFolder)
    {
        return Task.FromResult<ColormatchTemplateDto?>(null);
    }
}
