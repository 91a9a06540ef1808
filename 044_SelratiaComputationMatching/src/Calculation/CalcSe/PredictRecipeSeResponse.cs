/*
 * Wraps one ResultDto typed over recipe prediction result, error and diagnostics DTOs, with value
 * equality.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record PredictRecipeSeResponse(ResultDto<RecipePredictionResultDto, ErrorDto, DiagnosticsDto> Result);
