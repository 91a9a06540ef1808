/*
 * Holds the list of predicted recipes that a recipe calculation returns.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    public record RecipeCalculationResultDto(List<PredictedRecipeDto> predicted_recipes)
    {
        public List<PredictedRecipeDto> predicted_recipes { get; init; } = predicted_recipes;
    }
}
