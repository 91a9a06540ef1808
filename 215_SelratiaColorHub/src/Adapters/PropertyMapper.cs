/*
 * Converts recipe properties in three ways: from a key and value pair, from an incoming import
 * DTO, and to a POS DTO. Each conversion passes the type id or key and the value straight through.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.Adapters;

public static class PropertyMapper
{
    public static RecipeProperty Map(string key, string value)
    {
        return new RecipeProperty(key, value);
    }

    public static PosRecipePropertyDto ToDto(RecipeProperty recipeProperty)
    {
        return new PosRecipePropertyDto(recipeProperty.PropertyTypeId, recipeProperty.Value);
    }

    public static RecipeProperty Map(FromColibriRecipePropertyDto dto)
    {
        return new RecipeProperty(dto.PropertyTypeId, dto.Value);
    }
}
