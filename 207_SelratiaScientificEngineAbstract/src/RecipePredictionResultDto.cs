using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Represents the overall set of possible recipes.
    /// </summary>
    /// <since>1.2.0</since>
    /// <param name="predicted_recipes">The predictions the predictor made.</param>
    public record RecipePredictionResultDto(
     List<PredictedRecipeDto> predicted_recipes
 ) { }
}
