namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Correction Mode that tries to reach a given ingredient amount
/// </summary>
/// <param name="current_ingredient_amounts">Current recipe ingredient amounts</param>
/// <param name="target_ingredient_amount">Ingredient Target Amount</param>
public record AdditionWithTargetAmountDto(double[] current_ingredient_amounts, AbsoluteValueConstraintDto target_ingredient_amount) : CorrectionModeDto(current_ingredient_amounts)
{
}
