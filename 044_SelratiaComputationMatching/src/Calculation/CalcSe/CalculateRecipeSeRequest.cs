using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Request DTO for scientific engine recipe calculation.
/// </summary>
/// <param name="RecipeCalculationInput">The recipe calculation input payload.</param>
public record CalculateRecipeSeRequest(ColibriRecipeCalculationInputDto RecipeCalculationInput);
