using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Response DTO for scientific engine correction calculation.
/// </summary>
/// <param name="Result">The result payload from the scientific engine.</param>
public record CalculateCorrectionSeResponse(
    ResultDto<CorrectionResultDto, ErrorDto, DiagnosticsDto> Result);
