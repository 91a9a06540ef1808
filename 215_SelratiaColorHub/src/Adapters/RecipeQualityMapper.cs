/*
 * Translates the recipe quality DTO enum into the domain enum, which RecipeMapper uses when
 * importing a recipe.
 */
using System.ComponentModel;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.RecipeAggregate;

namespace Selratia.ColorHub.Adapters;

public static class RecipeQualityMapper
{
    public static RecipeQualityEnum MapToRecipeQuality(RecipeQualityDtoEnum dtoEnum)
    {
        return dtoEnum switch
        {
            RecipeQualityDtoEnum.Calculated => RecipeQualityEnum.Calculated,
            RecipeQualityDtoEnum.Engineered => RecipeQualityEnum.Engineered,
            _ => throw new InvalidEnumArgumentException()
        };
    }
}
