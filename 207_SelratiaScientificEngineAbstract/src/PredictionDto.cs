namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Normal Prediction Mode
/// </summary>
/// <param name="current_ingredient_amounts">Current recipe ingredient amounts</param>
public record PredictionDto(double[] current_ingredient_amounts) : CorrectionModeDto(current_ingredient_amounts)
{
}
