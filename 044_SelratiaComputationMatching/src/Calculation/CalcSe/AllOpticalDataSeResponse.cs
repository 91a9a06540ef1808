/*
 * Pairs an optical-data calculation result, error or diagnostics with a list of warnings for
 * skipped ingredients.
 */
using System.Collections.Generic;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record AllOpticalDataSeResponse(
    ResultDto<OpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> Result,
    List<ColibriSkippedIngredientWarningDto> SkippedIngredients
);
