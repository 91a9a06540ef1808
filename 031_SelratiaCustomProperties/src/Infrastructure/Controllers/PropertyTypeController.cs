using Selratia.CustomProperties.Abstractions.Controllers;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.Enums;
using Selratia.CustomProperties.Adapters.Facades;
using Selratia.CustomProperties.Infrastructure.Mappers;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.CustomProperties.Infrastructure.Controllers;

/// <summary>
/// Exposes the property type endpoints over IPropertyTypeFacade and maps DTOs to entities and back
/// with PropertyTypeMapper. Lookups and deletes by id answer 404 on a null facade result, and list
/// queries answer 200 with whatever the facade returns. The upsert loads the type by id first and
/// adds or updates depending on whether it was found.
/// </summary>
public class PropertyTypeController(IPropertyTypeFacade propertyTypeFacade) : PropertyTypeControllerBase
{
    public override async Task<ActionResult<PropertyTypeDto>> GetPropertyTypeByIdAsync(string propertyTypeId)
    {
        var propertyType = await propertyTypeFacade.GetPropertyTypeByIdAsync(propertyTypeId);

        return propertyType == null ? NotFound() : PropertyTypeMapper.MapToDto(propertyType);
    }

    public override async Task<ActionResult<IReadOnlyCollection<PropertyTypeDto>>>
        GetAllPropertyTypeAsync()
    {
        var result = await propertyTypeFacade.GetAllAsync();

        return Ok(PropertyTypeMapper.MapToDto(result));
    }

    public override async Task<ActionResult<IReadOnlyCollection<PropertyTypeDto>>>
        GetPropertyTypesByEntityTypesAsync(IReadOnlyCollection<PropertyEntityTypeDtoEnum> entityTypes)
    {
        // The DTO enum values are converted to the domain's entity-type values before the facade
        // query.
        var entityTypeEntity = EntityTypeMapper.MapToEntity(entityTypes);

        var result = await propertyTypeFacade.GetByEntityTypesAsync(entityTypeEntity);

        return Ok(PropertyTypeMapper.MapToDto(result));
    }

    public override async Task<ActionResult<PropertyTypeDto>> AddOrUpdatePropertyTypeAsync(
        string propertyTypeId, PropertyTypeDto propertyType)
    {
        // The route id overwrites any id in the body before mapping, so the entity sent to the
        // facade always carries the id from the URL.
        propertyType.PropertyTypeId = propertyTypeId;

        // A null lookup selects the add branch and a found type selects update. Both branches map
        // back and return the entity the facade hands back.
        if (await propertyTypeFacade.GetPropertyTypeByIdAsync(propertyTypeId) == null)
        {
            var result = await propertyTypeFacade.AddPropertyTypeAsync(PropertyTypeMapper.MapToEntity(propertyType));

            return PropertyTypeMapper.MapToDto(result);
        }
        else
        {
            var result =
                await propertyTypeFacade.UpdatePropertyTypeAsync(PropertyTypeMapper.MapToEntity(propertyType));

            return PropertyTypeMapper.MapToDto(result);
        }
    }

    public override async Task<ActionResult> DeleteAllPropertyTypesAsync()
    {
        // Answers 204 after the facade call whether or not any types existed.
        await propertyTypeFacade.DeleteAllPropertyTypesAsync();

        return NoContent();
    }


    public override async Task<ActionResult> DeletePropertyTypeAsync(string propertyTypeId)
    {
        var result = await propertyTypeFacade.DeletePropertyTypeAsync(propertyTypeId);

        // A null delete result means the id was unknown and gives 404. Otherwise the endpoint
        // answers 204 with no body.
        return result == null ? NotFound() : NoContent();
    }
}
