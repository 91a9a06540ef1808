/*
 * Serves the HTTP endpoints for a property type's enumeration values. It turns facade results into
 * DTOs through PropertyEnumerationMapper and answers facade misses with 404. Reads and deletes go
 * straight to the enumeration facade with the route's property type id. The bulk replace first
 * asks the type facade whether the property type exists, so a write for an unknown type never
 * reaches the enumeration facade.
 */
using Selratia.CustomProperties.Abstractions.Controllers;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Adapters.Facades;
using Selratia.CustomProperties.Infrastructure.Mappers;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.CustomProperties.Infrastructure.Controllers;

public class PropertyEnumerationController(
    IPropertyEnumerationFacade propertyEnumerationFacade,
    IPropertyTypeFacade propertyTypeFacade) : PropertyEnumerationControllerBase
{
    public override async Task<ActionResult<PropertyEnumerationDto>> GetPropertyEnumerationAsync(
        string propertyTypeId, string propertyValue)
    {
        var propertyType =
            await propertyEnumerationFacade.GetPropertyEnumerationAsync(propertyTypeId, propertyValue);

        // A null from the facade means there is no enumeration for this type id and value pair, so
        // the endpoint answers 404.
        if (propertyType == null)
        {
            return NotFound();
        }

        return PropertyEnumerationMapper.MapToDto(propertyType);
    }

    public override async Task<ActionResult<IReadOnlyCollection<PropertyEnumerationDto>>>
        GetPropertyEnumerationsAsync(string propertyTypeId)
    {
        // There is no existence check here. Whatever the facade returns, even an empty collection,
        // goes out as 200.
        var result = await propertyEnumerationFacade.GetAllByPropertyTypeIdAsync(propertyTypeId);

        return Ok(PropertyEnumerationMapper.MapToDto(result));
    }

    public override async Task<ActionResult<IReadOnlyCollection<PropertyEnumerationDto>>>
        PutPropertyEnumerationsAsync(
            string propertyTypeId,
            [FromBody] IReadOnlyCollection<PropertyEnumerationDto> propertyEnumerations)
    {
        var propertyTypeEntity = await propertyTypeFacade.GetPropertyTypeByIdAsync(propertyTypeId);

        if (propertyTypeEntity == null)
        {
            return NotFound();
        }

        // The id passed on comes from the loaded entity rather than the raw route string.
        var result = await propertyEnumerationFacade.UpdatePropertyEnumerationsAsync(
            propertyTypeEntity.PropertyTypeId,
            PropertyEnumerationMapper.MapToEntity(propertyEnumerations));

        // ToArray turns the mapped sequence into an array, a concrete collection that converts to
        // the declared read-only collection result.
        return PropertyEnumerationMapper.MapToDto(result).ToArray();
    }

    public override async Task<ActionResult> DeleteAllPropertyEnumerationAsync(string propertyTypeId)
    {
        var result = await propertyEnumerationFacade.DeleteAllPropertyEnumerationsAsync(propertyTypeId);

        // An empty result from the bulk delete counts as nothing found, so deleting from a type
        // with no values answers 404 rather than 204.
        if (result.Any() == false)
        {
            return NotFound();
        }

        return NoContent();
    }

    public override async Task<ActionResult> DeletePropertyEnumerationAsync(string propertyTypeId,
        string propertyValue)
    {
        var result = await propertyEnumerationFacade.DeletePropertyEnumerationAsync(propertyTypeId, propertyValue);

        if (result == null)
        {
            return NotFound();
        }

        return NoContent();
    }
}
