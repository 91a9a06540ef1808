namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Addition Correction Mode that tries to minimize the differences in expected colour
/// </summary>
/// <param name="current_ingredient_amounts">Current recipe ingredient amounts</param>
/// <param name="limit_delta_e">LIMIT DELTA E</param>
public record MinimalAdditionDto(double[] current_ingredient_amounts, double limit_delta_e = 0.0) : CorrectionModeDto(current_ingredient_amounts)
{
}
