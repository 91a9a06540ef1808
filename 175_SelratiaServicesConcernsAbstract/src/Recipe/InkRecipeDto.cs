/*
 * Immutable recipe result that pairs predicted and measured spectral colors and ingredient
 * amounts, and adds constraints and leftovers; every required member must be set in the object
 * initializer.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record InkRecipeDto
{
  public required string Name { get; init; }
  public required string StandardName { get; init; }
  /// <summary>
  /// Both standard fields are optional, so a recipe can carry only StandardName with no linked
  /// standard id or spectra.
  /// </summary>
  public Guid? StandardOid { get; init; }
  public InkSpectralDataDto? StandardSpectra { get; init; }
  public required InkSpectralDataDto PredictedColor { get; init; }
  public required double PredictedColorRelativeThickness { get; init; }
  public required InkSpectralDataDto MeasuredColor { get; init; }
  public required IList<InkIngredientAmountDto> PredictedIngredientAmounts { get; init; }
  public required IList<InkIngredientAmountDto> MeasuredIngredientAmounts { get; init; }
  public required double PredictedDeltaE { get; init; }
  public required IList<RelativeIngredientConstraintDto> RelativeIngredientConstraints { get; init; }
  public required IList<InkLeftoverDto> Leftovers { get; init; }
}
