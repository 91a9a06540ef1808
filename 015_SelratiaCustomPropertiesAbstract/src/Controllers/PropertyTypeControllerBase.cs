/*
 * Defines authorized JSON routes for listing, filtering, upserting and deleting property types,
 * with every action abstract for a derived controller to implement. Filtering by entity types uses
 * POST, so the list of PropertyEntityTypeDtoEnum values travels in the request body. A PUT on a
 * single id both adds and updates a type.
 */
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.CustomProperties.Abstractions.Controllers;

/// <summary>
/// Shares the api/v2 prefix with the enumeration controller, and its routes differ by the
/// custom-properties/types segments that follow.
/// </summary>
[ApiController]
[Route("api/v2")]
[Authorize]
[Produces("application/json")]
public abstract class PropertyTypeControllerBase : ControllerBase
{
    // GET api/v2/custom-properties/types
    [HttpGet("custom-properties/types")]
    [ProducesResponseType(200, Type = typeof(PropertyTypeDto))]
    [ProducesResponseType(500)]
    [Consumes("application/json")]
    public abstract Task<ActionResult<IReadOnlyCollection<PropertyTypeDto>>> GetAllPropertyTypeAsync();

    // POST api/v2/custom-properties/types/by-entity-types
    [HttpPost("custom-properties/types/by-entity-types")]
    [ProducesResponseType(200, Type = typeof(PropertyTypeDto))]
    [ProducesResponseType(500)]
    [Consumes("application/json")]
    public abstract Task<ActionResult<IReadOnlyCollection<PropertyTypeDto>>> GetPropertyTypesByEntityTypesAsync(
        [FromBody] IReadOnlyCollection<PropertyEntityTypeDtoEnum> entityTypes);

    // GET api/v2/custom-properties/types/{propertyTypeId}
    [HttpGet("custom-properties/types/{propertyTypeId}")]
    [ProducesResponseType(200, Type = typeof(PropertyTypeDto))]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public abstract Task<ActionResult<PropertyTypeDto>> GetPropertyTypeByIdAsync(string propertyTypeId);

    /// <summary>
    /// The id arrives in the route and the type in the body, and both carry a PropertyTypeId, so an
    /// override has to reconcile the two when they differ.
    /// </summary>
    [HttpPut("custom-properties/types/{propertyTypeId}")]
    [ProducesResponseType(200, Type = typeof(PropertyTypeDto))]
    [ProducesResponseType(500)]
    [Consumes("application/json")]
    public abstract Task<ActionResult<PropertyTypeDto>> AddOrUpdatePropertyTypeAsync(string propertyTypeId,
        [FromBody] PropertyTypeDto propertyType);

    // DELETE
    // DELETE api/v2/custom-properties/types
    [HttpDelete("custom-properties/types")]
    [ProducesResponseType(204)]
    [ProducesResponseType(500)]
    public abstract Task<ActionResult> DeleteAllPropertyTypesAsync();

    /// <summary>
    /// Deletes one type by id: 404 for an unknown id, 204 on success.
    /// </summary>
    [HttpDelete("custom-properties/types/{propertyTypeId}")]
    [ProducesResponseType(404)]
    [ProducesResponseType(204)]
    [ProducesResponseType(500)]
    public abstract Task<ActionResult> DeletePropertyTypeAsync(string propertyTypeId);
}
