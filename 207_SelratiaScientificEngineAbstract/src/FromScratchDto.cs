namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Correction mode that does not add any initial recipe amounts
/// </summary>
/// <param name="current_ingredient_amounts">Current recipe ingredient amounts</param>
/// <param name="target_ingredient_amount">Ingredient Target Amount</param>
public record FromScratchDto(double[] current_ingredient_amounts, AbsoluteValueConstraintDto target_ingredient_amount) : CorrectionModeDto(current_ingredient_amounts)
{
}
