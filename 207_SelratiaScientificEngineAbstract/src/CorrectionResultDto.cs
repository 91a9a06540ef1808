namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Represents the result of a ChromaticCorrection operation
/// </summary>
/// <param name="predicted_recipe">Corrected recipe</param>
public record CorrectionResultDto(PredictedRecipeDto predicted_recipe)
{
}
