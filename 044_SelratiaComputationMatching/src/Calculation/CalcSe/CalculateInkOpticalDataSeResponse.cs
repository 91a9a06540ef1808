using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Response DTO for scientific engine ink-optical-data calculation.
/// </summary>
/// <param name="Result">The result payload from the scientific engine.</param>
public record CalculateInkOpticalDataSeResponse(
    ResultDto<InkOpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> Result);
