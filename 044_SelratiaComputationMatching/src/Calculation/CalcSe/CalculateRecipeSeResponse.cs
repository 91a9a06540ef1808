using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Response DTO for scientific engine recipe calculation.
/// </summary>
/// <param name="Result">The result payload from the scientific engine.</param>
public record CalculateRecipeSeResponse(
    ResultDto<RecipeCalculationResultDto, ErrorDto, DiagnosticsDto> Result);
