/*
 * Converts each predicted recipe through PredictedRecipeToDtoExtension.ToDto and gathers the
 * results into a List, in the same shape as the recipe calculation conversion.
 */
using System.Linq;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class RecipePredictionResultToDtoExtension
{
    public static Selratia.ScientificEngine.Abstractions.RecipePredictionResultDto ToDto(this ref RecipePredictionResult blittableValue)
    {
        return new Selratia.ScientificEngine.Abstractions.RecipePredictionResultDto
        (
            predicted_recipes : blittableValue.predicted_recipes.ToDto(PredictedRecipeToDtoExtension.ToDto).ToList()
        );
    }
}
