/*
 * Defines authorized JSON routes for reading, replacing and deleting the enumeration values of one
 * property type, with every action abstract for a derived controller to implement. Each route
 * nests under custom-properties/types/{propertyTypeId}, so each call is scoped to a single
 * property type. Routes that address a single value add the enumeration value as a second route
 * segment.
 */
using Selratia.CustomProperties.Abstractions.Dtos;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.CustomProperties.Abstractions.Controllers;

/// <summary>
/// Authorize at class level makes every action here require an authenticated caller, and Produces
/// fixes responses to JSON.
/// </summary>
[ApiController]
[Route("api/v2")]
[Authorize]
[Produces("application/json")]
public abstract class PropertyEnumerationControllerBase : ControllerBase
{
    // GET api/v2/custom-properties/types/{propertyTypeId}/enumerations/{propertyEnumerationValue}
    [HttpGet("custom-properties/types/{propertyTypeId}/enumerations/{propertyEnumerationValue}")]
    [ProducesResponseType(200, Type = typeof(PropertyEnumerationDto))]
    [ProducesResponseType(500)]
    public abstract Task<ActionResult<PropertyEnumerationDto>> GetPropertyEnumerationAsync([FromRoute(Name = "propertyTypeId")] string propertyTypeId,
        [FromRoute(Name = "propertyEnumerationValue")] string propertyEnumerationValue);

    // GET api/v2/custom-properties/types/{propertyTypeId}/enumerations
    [HttpGet("custom-properties/types/{propertyTypeId}/enumerations")]
    [ProducesResponseType(200, Type = typeof(PropertyEnumerationDto))]
    [ProducesResponseType(500)]
    public abstract Task<ActionResult<IReadOnlyCollection<PropertyEnumerationDto>>> GetPropertyEnumerationsAsync(string propertyTypeId);

    /// <summary>
    /// PUT reads the whole enumeration collection from the JSON body and takes the property type
    /// from the route, returning a collection.
    /// </summary>
    [HttpPut("custom-properties/types/{propertyTypeId}/enumerations")]
    [ProducesResponseType(200, Type = typeof(PropertyEnumerationDto))]
    [ProducesResponseType(500)]
    [Consumes("application/json")]
    public abstract Task<ActionResult<IReadOnlyCollection<PropertyEnumerationDto>>> PutPropertyEnumerationsAsync(
        string propertyTypeId, [FromBody] IReadOnlyCollection<PropertyEnumerationDto> propertyEnumerations);

    /// <summary>
    /// Removes all enumerations of the property type: 204 on success, 404 declared for a missing
    /// one.
    /// </summary>
    [HttpDelete("custom-properties/types/{propertyTypeId}/enumerations")]
    [ProducesResponseType(204)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public abstract Task<ActionResult> DeleteAllPropertyEnumerationAsync(string propertyTypeId);

    /// <summary>
    /// Both route parameters are bound by explicit names, so they must match the placeholders in
    /// the template.
    /// </summary>
    [HttpDelete("custom-properties/types/{propertyTypeId}/enumerations/{propertyEnumerationValue}")]
    [ProducesResponseType(204)]
    [ProducesResponseType(404)]
    [ProducesResponseType(500)]
    public abstract Task<ActionResult> DeletePropertyEnumerationAsync([FromRoute(Name = "propertyTypeId")] string propertyTypeId,
        [FromRoute(Name = "propertyEnumerationValue")] string propertyEnumerationValue);
}
