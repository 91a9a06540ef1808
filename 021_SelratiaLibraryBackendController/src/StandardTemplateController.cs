using Selratia.Library.Backend.Abstractions.Dto;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// The route resolves to api/v1/StandardTemplate. Unlike Standard, Detail takes the OID from the
/// query rather than the path.
/// </summary>
[Authorize]
[Produces("application/json")]
[Route("api/v1/[controller]")]
[ApiController]
public class StandardTemplateController
{       
    /// <summary>
    /// Returns the details of a standard. 
    /// </summary>
    /// <param name="oid">The OID of the standard.</param>
    /// <returns>Standard detail</returns>
    [HttpGet("Detail")]
    [ProducesResponseType(200)]
    public Task<StandardTemplateDto> GetDetailsAsync(Guid oid)
    {
        return Task.FromResult<StandardTemplateDto>(null);
    }
}
