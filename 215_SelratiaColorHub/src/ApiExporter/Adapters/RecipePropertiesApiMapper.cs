/*
 * Copies a recipe property's id, type id and value into its API DTO.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public class RecipePropertiesApiMapper
{
    public static RecipePropertyApiDto Map(RecipeProperty property)
    {
        return new RecipePropertyApiDto(property.Id, property.PropertyTypeId, property.Value);
    }
}
