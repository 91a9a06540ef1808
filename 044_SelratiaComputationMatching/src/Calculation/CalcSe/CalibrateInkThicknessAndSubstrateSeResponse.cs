using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Response DTO for scientific engine ink thickness and substrate calibration.
/// </summary>
/// <param name="Result">The result payload from the scientific engine.</param>
public record CalibrateInkThicknessAndSubstrateSeResponse(
    ResultDto<InkOpticalDataCalculationResultDto, ErrorDto, DiagnosticsDto> Result);
