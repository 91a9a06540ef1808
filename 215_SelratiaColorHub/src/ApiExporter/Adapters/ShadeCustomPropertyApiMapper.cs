/*
 * Copies a custom property's type id and value into the API shade custom property.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class ShadeCustomPropertyApiMapper
{
    public static ShadeCustomPropertyApiDto Map(CustomPropertyDto customProperty)
    {
        return new ShadeCustomPropertyApiDto(customProperty.PropertyTypeId, customProperty.Value);
    }
}
