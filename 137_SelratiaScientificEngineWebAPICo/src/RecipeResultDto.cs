/*
 * Recipe outcome: predicted spectrum, ingredient amounts and predicted colour difference, all
 * required at initialization.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record RecipeResultDto
{
    public required SpectralDataDto PredictedColor { get; init; }
    public required IList<IngredientAmountDto> IngredientAmounts { get; init; }
    public required double PredictedDeltaE { get; init; }
}
