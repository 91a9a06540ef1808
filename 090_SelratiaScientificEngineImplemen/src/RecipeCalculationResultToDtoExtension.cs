/*
 * Converts a recipe calculation result by converting each predicted recipe and collecting the
 * results into a List.
 */
using System.Linq;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RecipeCalculationResultToDtoExtension
{
    /// <summary>
    /// Reuses PredictedRecipeToDtoExtension.ToDto for each element, so its null handling of
    /// contrast_fit applies here too.
    /// </summary>
    public static Selratia.ScientificEngine.Abstractions.RecipeCalculationResultDto ToDto(this ref RecipeCalculationResult blittableValue)
    {
        return new Selratia.ScientificEngine.Abstractions.RecipeCalculationResultDto
        (
            predicted_recipes : blittableValue.predicted_recipes.ToDto(PredictedRecipeToDtoExtension.ToDto).ToList()
        );
    }
}
